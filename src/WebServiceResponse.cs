/// <summary>
/// The account server's answer to a request.
/// </summary>
public class WebServiceResponse
{
    public bool Success;
    public int Code;
    public JSONObject Data;
}
