// Stand-in for the NGUI-style EventDelegate: only its parameterless callback delegate type is used.
public class EventDelegate
{
    public delegate void Callback();
}
