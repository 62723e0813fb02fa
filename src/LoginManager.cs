/*
 * Signs users in, out and up through the web service, keeping the signed-in user in static state
 * and the remember-me choice in PlayerPrefs. AuthenticateUser hashes the password and sends it to
 * the server. On success it writes the server's user data to the local database. When the server
 * cannot be reached, it checks the hash against the local copy instead. Each outcome goes out
 * first as a static event and then to the caller's callback. Password reset and account creation
 * only relay the server's answer and leave the sign-in state alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Data;

/// <summary>
/// Signs the user in and out, keeps the signed-in user and creates accounts through the web service.
/// </summary>
public static class LoginManager
{
    public enum AuthErrorCode
    {
        UserNotInDBError,
        AuthError,
        ResetPasswordError
    }

    public static event Action<string> OnStartAuthProcess;
    public static event Action OnUserLogInComplete;
    public static event Action<AuthErrorCode, string> OnUserLogInFail;
    public static event Action OnUserLoggedOut;

    private const string RememberUserKey = "RememberUser";

    public static bool IsUserLoggedIn { get; private set; }
    public static bool IsUserSkippedLogIn { get; set; }
    public static User UserData { get; private set; }

    /// <summary>The last sign-in's remember-me choice, kept in PlayerPrefs.</summary>
    public static bool RememberUser
    {
        get { return PlayerPrefsX.GetBool(RememberUserKey); }
        private set { PlayerPrefsX.SetBool(RememberUserKey, value); }
    }

    /// <summary>Makes the user the signed-in one; null signs out. Sign-in ends here.</summary>
    internal static void SetSignedInUser(User user)
    {
        UserData = user;
        // Both properties are set here together, so IsUserLoggedIn is true exactly when UserData
        // is not null.
        IsUserLoggedIn = user != null;
    }

    /// <summary>
    /// Signs in through the server; while it cannot be reached, a user who signed in here before signs in from the
    /// local database. The result is raised as an event and handed to the callbacks.
    /// </summary>
    public static void AuthenticateUser(string username, string password, bool remember, Action onComplete, Action<AuthErrorCode, string> onFail)
    {
        OnStartAuthProcess?.Invoke(username);
        // The same hash is sent to the server, stored on the user and compared offline. The
        // offline check can only pass for a user saved by an earlier online sign-in.
        var hash = ConvertPasswordToHash(password);
        var fields = new Dictionary<string, string> { { "username", username }, { "hashed_pw", hash } };
        WebService.CallWebService(ServerRequest.Login, fields, response =>
        {
            User user;
            if (response.Success)
            {
                int id = 0;
                string firstName = "", lastName = "";
                response.Data.GetField(ref id, "customerid");
                response.Data.GetField(ref firstName, "firstname");
                response.Data.GetField(ref lastName, "lastname");
                // The record for the server's customer id takes the typed username, the hash and
                // the returned names, and is saved locally so the offline branch can find it
                // later.
                user = DataEntry.GetInstance<User>(id);
                user.UserName = username;
                user.PasswordHash = hash;
                user.FirstName = firstName;
                user.LastName = lastName;
                DatabaseManager.InsertOrUpdate(user);
            }
            else if (response.Code == WebService.NoConnectionCode)
            {
                user = DatabaseManager.FindUser(username);
                // Offline, an unknown username fails with UserNotInDBError, while a known user
                // with a different hash fails with AuthError.
                if (user == null || user.PasswordHash != hash)
                {
                    Fail(user == null ? AuthErrorCode.UserNotInDBError : AuthErrorCode.AuthError, Message(response), onFail);
                    return;
                }
            }
            else
            {
                // Any other server failure, such as a rejected password, fails with AuthError and
                // never falls back to the local database.
                Fail(AuthErrorCode.AuthError, Message(response), onFail);
                return;
            }

            // The user is set before the events fire, so handlers already see IsUserLoggedIn as
            // true.
            RememberUser = remember;
            SetSignedInUser(user);
            OnUserLogInComplete?.Invoke();
            onComplete?.Invoke();
        }, false);
    }

    public static void LogOut()
    {
        SetSignedInUser(null);
        RememberUser = false;
        OnUserLoggedOut?.Invoke();
    }

    /// <summary>Stores the signed-in user's changes in the local database.</summary>
    public static void UpdateUser()
    {
        // For a guest or after sign-out there is nothing to store.
        if (IsUserLoggedIn)
            DatabaseManager.InsertOrUpdate(UserData);
    }

    public static void ResetPassword(string email, Action onComplete, Action<AuthErrorCode, string> onFail)
    {
        Send(ServerRequest.ResetPassword, new Dictionary<string, string> { { "email", email } }, AuthErrorCode.ResetPasswordError, onComplete, onFail);
    }

    public static void CreateAccount(Dictionary<string, string> parameters, Action onComplete, Action<AuthErrorCode, string> onFail)
    {
        // A failed account creation is reported as AuthError; success does not sign the user in.
        Send(ServerRequest.CreateAccount, parameters, AuthErrorCode.AuthError, onComplete, onFail);
    }

    /// <summary>The password as the server keeps it: its SHA-256 in lower-case hex.</summary>
    public static string ConvertPasswordToHash(string password)
    {
        using (var sha = SHA256.Create())
            return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("x2")));
    }

    private static void Send(ServerRequest request, Dictionary<string, string> fields, AuthErrorCode errorCode, Action onComplete, Action<AuthErrorCode, string> onFail)
    {
        WebService.CallWebService(request, fields, response =>
        {
            if (response.Success)
                onComplete?.Invoke();
            else
                onFail?.Invoke(errorCode, Message(response));
        }, false);
    }

    private static void Fail(AuthErrorCode code, string message, Action<AuthErrorCode, string> onFail)
    {
        // Every failed sign-in clears the remember-me choice before the fail event and callback
        // run.
        RememberUser = false;
        OnUserLogInFail?.Invoke(code, message);
        onFail?.Invoke(code, message);
    }

    private static string Message(WebServiceResponse response)
    {
        // Starts empty; when the response has no Data, the lookup is skipped and the empty string
        // is returned.
        var message = "";
        response.Data?.GetField(ref message, "message");
        return message;
    }
}
