using iTextSharp.text;

/// <summary>
/// One bar of an export's bar graph: its corners in PDF points and its colour.
/// </summary>
public class GraphBarInfo
{
    public float X1;
    public float Y1;
    public float X2;
    public float Y2;
    public BaseColor Color;

    public GraphBarInfo(float x1, float y1, float x2, float y2, BaseColor color)
    {
        X1 = x1;
        Y1 = y1;
        X2 = x2;
        Y2 = y2;
        Color = color;
    }
}
