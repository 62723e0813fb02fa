using System;
using System.Collections.Generic;

public enum ServerRequest
{
    DeviceRegisterDalvirel
}

/// <summary>
/// Sends the program's requests to the account server.
/// </summary>
public static class WebService
{
    public static void CallWebService(ServerRequest request, Dictionary<string, string> parameters, Action<WebServiceResponse> onResponse, bool flag)
    {
        throw new NotImplementedException("[account]");
    }

    public static void Reset()
    {
        throw new NotImplementedException("[account]");
    }
}
