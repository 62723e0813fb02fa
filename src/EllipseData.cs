/*
 * Holds one ellipse's two axis values, rotation angle and center point, fixed at construction,
 * plus a color that starts as a shared translucent blue default and can be replaced later.
 */
using UnityEngine;

public class EllipseData
{
    private static Color defaultEllipseColor = new Color(0, 0, 1, 0.1f);

    public readonly float EllipseA;
    public readonly float EllipseB;
    public readonly float RotateAngle;
    public readonly Vector2 CenterPoint;
    public Color EllipseColor {private set; get;}

    public EllipseData(float a, float b, float angle, Vector2 center)
    {
        EllipseA = a;
        EllipseB = b;
        RotateAngle = angle;
        CenterPoint = center;
        EllipseColor = defaultEllipseColor;
    }

    public void SetEliipseColor(Color color)
    {
        EllipseColor = color;
    }
}
