// Stand-in for the sign-in service that the program's WebService calls: a small HTTP server on 127.0.0.1 that keeps
// accounts and the units' records in memory and answers log in, create account, reset password and device
// registration. Each request is a POST to /<request name> with form fields; each answer is JSON
// {"success", "code", "data"}, with the answer's text in data's "message".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public sealed class SignInServer : IDisposable
{
    public const int WrongCredentials = 401, UnknownEmail = 404, EmailTaken = 409, MissingField = 400;

    public sealed class Account
    {
        public int Id;
        public string Email, PasswordHash, FirstName, LastName;
        public Dictionary<string, string> Fields;
        public int PasswordResets;
    }

    private readonly HttpListener _listener = new HttpListener();
    private readonly List<Account> _accounts = new List<Account>();
    // The maker's record of each unit: its esn and the customer it is registered to (0: none).
    private readonly Dictionary<string, int> _units = new Dictionary<string, int>();

    public int Port { get; }
    public string Address => "http://127.0.0.1:" + Port + "/";

    private SignInServer(int port)
    {
        Port = port;
        _listener.Prefixes.Add(Address);
        _listener.Start();
        new Thread(Serve) { IsBackground = true, Name = "SignInServer" }.Start();
    }

    /// <summary>Starts the server on this port of 127.0.0.1; 0 picks a free one.</summary>
    public static SignInServer Start(int port)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        return new SignInServer(port);
    }

    /// <summary>Adds a unit to the maker's records, registered to no one or to this customer id.</summary>
    public void AddUnit(string esn, int ownerId = 0)
    {
        lock (_units) _units[esn] = ownerId;
    }

    public int UnitOwner(string esn)
    {
        lock (_units) return _units.TryGetValue(esn, out var owner) ? owner : 0;
    }

    public Account FindAccount(string emailOrUserName)
    {
        lock (_accounts)
            return _accounts.FirstOrDefault(a => string.Equals(a.Email, emailOrUserName, StringComparison.OrdinalIgnoreCase)
                                                 || string.Equals(a.Fields["username"], emailOrUserName, StringComparison.OrdinalIgnoreCase));
    }

    public void Dispose()
    {
        _listener.Close();
    }

    private void Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = _listener.GetContext(); }
            catch (Exception) { return; }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var fields = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
            var reply = Answer(context.Request.Url.AbsolutePath.Trim('/'), fields);
            var bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private string Answer(string request, Dictionary<string, string> f)
    {
        lock (_accounts)
        {
            switch (request)
            {
                case "":
                    return Reply(0, "ready");
                case "Login":
                    if (!Has(f, "username", "hashed_pw"))
                        return Reply(MissingField, "Username and password are required.");
                    var user = FindAccount(f["username"]);
                    if (user == null || user.PasswordHash != f["hashed_pw"])
                        return Reply(WrongCredentials, "Invalid username or password.");
                    return Reply(0, "", ("customerid", user.Id), ("firstname", user.FirstName), ("lastname", user.LastName), ("email", user.Email));
                case "CreateAccount":
                    if (!Has(f, "username", "hashed_pw", "email", "gender", "firstname", "lastname", "dexterity"))
                        return Reply(MissingField, "Every required field must be filled.");
                    if (FindAccount(f["email"]) != null || FindAccount(f["username"]) != null)
                        return Reply(EmailTaken, "Email " + f["email"] + " is already registered.");
                    // The program sends spaces in names and addresses as "%20".
                    var account = new Account
                    {
                        Id = _accounts.Count + 1001, Email = f["email"], PasswordHash = f["hashed_pw"],
                        FirstName = Uri.UnescapeDataString(f["firstname"]), LastName = Uri.UnescapeDataString(f["lastname"]),
                        Fields = f.ToDictionary(p => p.Key, p => p.Key.Contains("password") || p.Key == "hashed_pw" ? p.Value : Uri.UnescapeDataString(p.Value))
                    };
                    _accounts.Add(account);
                    return Reply(0, "", ("customerid", account.Id));
                case "ResetPassword":
                    var known = Has(f, "email") ? FindAccount(f["email"]) : null;
                    if (known == null)
                        return Reply(UnknownEmail, "No account is registered with " + (f.TryGetValue("email", out var e) ? e : "no e-mail") + ".");
                    known.PasswordResets++;
                    return Reply(0, "A new password was sent to " + known.Email + ".");
                case "DeviceRegisterDalvirel":
                    return RegisterUnit(f);
                default:
                    return Reply(MissingField, "Unknown request " + request + ".");
            }
        }
    }

    private string RegisterUnit(Dictionary<string, string> f)
    {
        if (!Has(f, "dev", "esn", "customerid") || f.GetValueOrDefault("sku") != "DALVIRELACTIVATE")
            return Reply(1, "This application cannot register the unit.");
        lock (_units)
        {
            if (!_units.TryGetValue(f["esn"], out var owner))
                return Reply(1019, "Unknown esn.");
            var customer = int.TryParse(f["customerid"], out var id) ? _accounts.FirstOrDefault(a => a.Id == id) : null;
            if (customer == null)
                return Reply(1023, "Unknown customer.");
            if (owner == id)
                return Reply(1060, "Already registered to this customer.");
            if (_accounts.Any(a => a.Id == owner))
                return Reply(1061, "Registered to another customer.");
            // Registered to a customer that this service does not hold.
            if (owner != 0)
                return Reply(1024, "Registered and locked.");
            _units[f["esn"]] = id;
            return Reply(0, "", ("customerid", id));
        }
    }

    private static bool Has(Dictionary<string, string> f, params string[] names)
    {
        return names.All(n => f.TryGetValue(n, out var v) && !string.IsNullOrWhiteSpace(v));
    }

    private static string Reply(int code, string message, params (string Name, object Value)[] data)
    {
        var fields = data.ToDictionary(d => d.Name, d => d.Value);
        fields["message"] = message;
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "success", code == 0 }, { "code", code }, { "data", fields } });
    }
}
