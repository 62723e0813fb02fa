using System;
using System.Collections.Generic;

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

    public static bool IsUserLoggedIn { get; private set; }
    public static bool IsUserSkippedLogIn { get; set; }
    public static bool RememberUser { get; private set; }
    public static User UserData { get; private set; }

    /// <summary>Makes the user the signed-in one; null signs out. Sign-in ends here.</summary>
    internal static void SetSignedInUser(User user)
    {
        UserData = user;
        IsUserLoggedIn = user != null;
    }

    public static void AuthenticateUser(string username, string password, bool remember, Action onComplete, Action<AuthErrorCode, string> onFail)
    {
        throw new NotImplementedException("[account]");
    }

    public static void LogOut()
    {
        throw new NotImplementedException("[account]");
    }

    public static void UpdateUser()
    {
        throw new NotImplementedException("[account]");
    }

    public static void ResetPassword(string email, Action onComplete, Action<AuthErrorCode, string> onFail)
    {
        throw new NotImplementedException("[account]");
    }

    public static void CreateAccount(Dictionary<string, string> parameters, Action onComplete, Action<AuthErrorCode, string> onFail)
    {
        throw new NotImplementedException("[account]");
    }

    public static string ConvertPasswordToHash(string password)
    {
        throw new NotImplementedException("[account]");
    }
}
