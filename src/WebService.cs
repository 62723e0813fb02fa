using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public enum ServerRequest
{
    Login,
    CreateAccount,
    ResetPassword,
    DeviceRegisterDalvirel
}

/// <summary>
/// Sends the program's requests to the account server: a POST of the fields to the request's name under the base
/// address that the setting WebServiceAddress holds. Answers come back on the main thread.
/// </summary>
public static class WebService
{
    public const int NoConnectionCode = -1;
    private const string AddressKey = "WebServiceAddress";
    private const string DefaultAddress = "http://127.0.0.1:5080/";

    private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
    private static CancellationTokenSource _pending = new CancellationTokenSource();

    public static string BaseAddress => PlayerPrefs.GetString(AddressKey, DefaultAddress);

    public static void CallWebService(ServerRequest request, Dictionary<string, string> parameters, Action<WebServiceResponse> onResponse, bool flag)
    {
        var dispatcher = UnityMainThreadDispatcher.Instance();
        var cancel = _pending.Token;
        var uri = new Uri(new Uri(BaseAddress), request.ToString());
        var body = string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        Task.Run(async () =>
        {
            WebServiceResponse response;
            try
            {
                var answer = await _client.PostAsync(uri, new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded"), cancel);
                var json = new JSONObject(await answer.Content.ReadAsStringAsync());
                response = new WebServiceResponse { Success = json.GetField("success").b, Code = (int)json.GetField("code").n, Data = json.GetField("data") };
            }
            catch (Exception exception)
            {
                var data = JSONObject.obj;
                data.AddField("message", exception.GetBaseException().Message);
                response = new WebServiceResponse { Success = false, Code = NoConnectionCode, Data = data };
            }
            // A reset since the call drops its answer.
            if (!cancel.IsCancellationRequested)
                dispatcher.Enqueue(() => onResponse(response));
        });
    }

    /// <summary>Drops the answers of the requests still under way.</summary>
    public static void Reset()
    {
        _pending.Cancel();
        _pending = new CancellationTokenSource();
    }
}
