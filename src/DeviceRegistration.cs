/*
 * Sends a device registration request for the logged-in user and reports the result through two
 * optional callbacks. RegisterZenneto checks login, builds the request fields and calls the web
 * service. The response handler turns failure codes into user-facing text and checks that the
 * returned customer id matches the current user. Only then does it mark the user as device owner
 * and update it. On each path at most one of onFinish or onError is invoked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;

/// <summary>
/// Registers a device with the server for the logged-in user.
/// </summary>
public static class DeviceRegistration
{
    public static void RegisterZenneto(string esn, string customerId, Action onFinish, Action<string> onError)
    {
        // No request is sent without a logged-in user; onError gets a fixed message instead.
        if(LoginManager.IsUserLoggedIn == false)
        {
            if(onError != null)
                onError("Please, log in first");
            return;
        }

        ServerRequest req = ServerRequest.DeviceRegisterDalvirel;
        Dictionary<string, string> dict = new Dictionary<string, string>
        {
            { "dev", "YOUR_DEVELOPER_KEY"},
            { "esn", esn },
            { "customerid", customerId},
            { "sku", "DALVIRELACTIVATE"}
        };

        // The lambda carries onFinish and onError into the response handler.
        WebService.CallWebService(req, dict, (response) => { ResponseRegisterDalvirel(response, onFinish, onError); }, false);
    }

    private static void ResponseRegisterDalvirel(WebServiceResponse response, Action onFinish, Action<string> onError)
    {
        if (response.Success == false)
        {
            if (onError != null)
            {
                onError(GetErrorMessage(response.Code));
            }
            return;
        }

        // Starts at 0 and is passed by ref for GetField to fill from the response's customerid
        // field.
        int customerId = 0;
        response.Data.GetField(ref customerId, "customerid");

        // A successful response is still treated as a failure when its customer id differs from
        // the logged-in user's. For example, user 42 receiving customerid 17 gets the "another
        // user" message and no status change.
        if(customerId != LoginManager.UserData.Id)
        {
            // server ERROR: 
            AppLog.LogError(string.Format("ERROR DEVICE REGISTRATION: current customerId = {0}, registered customerId = {1}", LoginManager.UserData.Id, customerId), true);
            if (onError != null)
                onError("This device is already registered to another user.");
            return;
        }

        // The status changes before UpdateUser is called, and onFinish runs only after both.
        LoginManager.UserData.SetUserStatus(User.UserStatus.DeviceOwner);
        LoginManager.UpdateUser();

        if(onFinish != null)
            onFinish();
    }

    /// <summary>
    /// Maps server result codes to messages; any code not listed, including 0, falls to the default
    /// text.
    /// </summary>
    private static string GetErrorMessage(int errorCode)
    {
        switch(errorCode)
        {
            case -1:
                return "Communication error has occurred.  Please check your connection and try again.";          
            case 1:
                return "Application Error. Device cannot be registered with this application";          
            case 1019:
                return "Device ESN does not match our records. Please try again.";
            case 1023:
                return "Application Error. Customer ID is not available for registration.";          
            case 1024:
                return "This device is already registered and cannot be registered again.";          
            case 1060:
                return "This device is already registered to the user logged in.";          
            case 1061:
                return "This device is already registered to a different user.";          
            default:
                return "Unknown error. Server response not understood.  Please try again.";
        }
    }
}
