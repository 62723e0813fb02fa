/*
 * Builds the menu's account screens from a JSON layout under the given canvas, then wires the
 * buttons, dropdowns and error markers to the login, registration, terms and device views that the
 * layout creates. The layout fixes every object path, so each Find call and each button's object
 * name depend on it, and the history example signs in by those same paths. Buttons are made after
 * the layout and hang under their views, so a button under an inactive screen stays hidden while
 * that screen is. Error markers are made last and start hidden.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        // The menu's account screens. Children named as a view's fields are taken for them; the rest are made.
        private const string AccountJson = """
        { "name": "Account", "rect": true, "children": [
          { "name": "Managers", "components": [ "NetworkInternetVerification", "ApplicationDataManager", "TabSelector",
            "UnityEngine.EventSystems.EventSystem" ] },
          { "name": "UserProfileButton", "components": [ "UserProfileButton" ], "children": [
              { "name": "_loggedInImage", "components": [ "UnityEngine.UI.Image" ], "children": [
                  { "name": "Text", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "Signed in" } } ] } ] },
              { "name": "_loggedOutImage", "components": [ "UnityEngine.UI.Image" ], "children": [
                  { "name": "Text", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "Guest" } } ] } ] } ] },
          { "name": "LoginScreen", "components": [ "UnityEngine.Animator",
              { "type": "LoginScreenView", "fields": { "_registrationView": "RegistrationView" } } ],
            "children": [
              { "name": "_usernameInput", "components": [ "UnityEngine.UI.InputField", "UnityEngine.UI.Image" ] },
              { "name": "_passwordInput", "components": [ { "type": "UnityEngine.UI.InputField", "fields": { "contentType": "Password" } },
                  "UnityEngine.UI.Image", { "type": "InputFieldFocusModifier", "fields": { "_input": "LoginScreen/_passwordInput" } } ],
                "children": [ { "name": "_placeholder", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "Password" } } ] } ] },
              { "name": "_loadingScreen", "active": false,
                "children": [ { "name": "Text", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "Signing in..." } } ] } ] }
            ] },
          { "name": "RegistrationView", "components": [ "UnityEngine.Animator",
              { "type": "RegistrationView", "fields": { "CreateAccountErrorText": "RegistrationView/CreateAccountError/Text" } } ], "children": [
              { "name": "_regScreen1", "active": false, "components": [ "RegistrationScreen1" ], "children": [
                  { "name": "WhereFindUs", "components": [ { "type": "UnityEngine.UI.Dropdown", "fields": { "m_Options": { "m_Options": [
                      { "m_Text": "Select..." }, { "m_Text": "Friend" }, { "m_Text": "Web search" } ] } } } ] },
                  { "name": "Gender", "components": [ { "type": "UnityEngine.UI.ToggleGroup", "fields": { "m_AllowSwitchOff": true } } ] },
                  { "name": "Male", "components": [ { "type": "UnityEngine.UI.Toggle", "fields": { "group": "RegistrationView/_regScreen1/Gender" } } ] },
                  { "name": "Female", "components": [ { "type": "UnityEngine.UI.Toggle", "fields": { "group": "RegistrationView/_regScreen1/Gender" } } ] },
                  { "name": "Hands", "components": [ { "type": "UnityEngine.UI.ToggleGroup", "fields": { "m_AllowSwitchOff": true } } ] },
                  { "name": "LeftHandToggle", "components": [ { "type": "UnityEngine.UI.Toggle", "fields": { "group": "RegistrationView/_regScreen1/Hands" } } ] },
                  { "name": "RightHandToggle", "components": [ { "type": "UnityEngine.UI.Toggle", "fields": { "group": "RegistrationView/_regScreen1/Hands" } } ] } ] },
              { "name": "_regScreen2", "active": false, "components": [ "RegistrationScreen2" ], "children": [
                  { "name": "Country", "components": [ "UnityEngine.UI.Dropdown" ] }, { "name": "State", "components": [ "UnityEngine.UI.Dropdown" ] } ] },
              { "name": "_regScreen3", "active": false, "components": [ "RegistrationScreen3" ], "children": [
                  { "name": "TOS", "components": [ "UnityEngine.UI.Toggle" ] },
                  { "name": "Terms", "components": [ { "type": "OnRegestrationReadLicense", "fields": {
                      "acceptToggle": "RegistrationView/_regScreen3/TOS", "pages": [ "RegistrationView/_regScreen3/Terms/togglePanel/Page1",
                      "RegistrationView/_regScreen3/Terms/togglePanel/Page2" ] } } ], "children": [ { "name": "togglePanel", "active": false, "children": [
                    { "name": "Page1", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "Terms of service, page 1" } } ] },
                    { "name": "Page2", "active": false, "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "Terms of service, page 2" } } ] }
                  ] } ] } ] },
              { "name": "Loading", "active": false,
                "children": [ { "name": "Text", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "Creating your account..." } } ] } ] },
              { "name": "CreateAccountError", "active": false, "children": [ { "name": "Text", "components": [ "UnityEngine.UI.Text" ] } ] },
              { "name": "_forgot_screen1", "active": false, "components": [ "ForgotPasswordScreen1" ] },
              { "name": "_forgot_screen2", "active": false, "components": [ "ForgotPasswordScreen2" ], "children": [
                  { "name": "Text", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "A new password was sent to" } } ] } ] },
              { "name": "NoConnectionScreen", "active": false, "children": [
                  { "name": "Text", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "No internet connection." } } ] } ] }
            ] },
          { "name": "DeviceRegistration", "components": [ { "type": "DeviceRegistrationView", "fields": {
              "_root": "DeviceRegistration/Window", "_loading": "DeviceRegistration/Window/Loading", "_resultText": "DeviceRegistration/Window/Result" } } ],
            "children": [ { "name": "Window", "active": false, "children": [
                { "name": "Loading", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "Registering your device..." } } ] },
                { "name": "Result", "components": [ "UnityEngine.UI.Text" ] } ] } ] }
        ] }
        """;

        /// <summary>Sign-in, account creation, password reset and device registration screens, with their buttons.</summary>
        private static void AccountScreens(Transform canvas)
        {
            // The returned object's transform is the root for every relative path below, such as
            // "RegistrationView/_regScreen1".
            var root = EngineHost.SpawnJson(AccountJson, canvas).transform;
            // Transform.Find returns null for a path that is not in the layout, so a misspelt path
            // fails here with a NullReferenceException rather than later at a click.
            T Find<T>(string path) => root.Find(path).GetComponent<T>();
            // Fetched first because the handlers and lambdas of all the later screens call into
            // this one view.
            var registration = Find<RegistrationView>("RegistrationView");

            var login = Find<LoginScreenView>("LoginScreen");
            // The object name becomes part of the path MainCanvas/Account/LoginScreen/SignIn that
            // the history example clicks, so renaming it breaks that run.
            Button(login, "SignIn", "Sign in", login.Submit);
            Button(login, "RegisterLater", "Register later", login.RegisterLater);
            Button(login, "SignOut", "Sign out", login.LogOut);
            Button(login, "CreateAccount", "Create account", login.CreateAccount);
            Button(login, "ForgotPassword", "Forgot password?", login.ForgotPassword);

            // Shown while a registration screen is.
            Button(registration, "ExitBtn", "Close", () => registration.TurnOffAllScreens(false)).SetActive(false);
            // The NoConnectionScreen's OK closes the screens the same way as the Close button,
            // through TurnOffAllScreens(false); the screen is inactive in the layout, so this
            // button shows only with it.
            Button(root.Find("RegistrationView/NoConnectionScreen"), "OK", "OK", () => registration.TurnOffAllScreens(false));
            var screen1 = Find<RegistrationScreen1>("RegistrationView/_regScreen1");
            // Each registration screen gets Next and Back: Next runs the view's check for that
            // step and Back calls MoveBackward, so all three screens share one view's state.
            Button(screen1, "Next", "Next", registration.Registration1_Check);
            Button(screen1, "Back", "Back", registration.MoveBackward);
            var screen2 = Find<RegistrationScreen2>("RegistrationView/_regScreen2");
            // Dropdown.onValueChanged passes the chosen option's index, so these handlers receive
            // an int, 0 for the first option.
            Find<Dropdown>("RegistrationView/_regScreen2/Country").onValueChanged.AddListener(screen2.CountryValueChange);
            Find<Dropdown>("RegistrationView/_regScreen2/State").onValueChanged.AddListener(screen2.StateValueChange);
            Button(screen2, "Next", "Next", registration.Registration2_Check);
            Button(screen2, "Back", "Back", registration.MoveBackward);
            var screen3 = Find<RegistrationScreen3>("RegistrationView/_regScreen3");
            Button(screen3, "Create", "Create account", registration.CreateAccount);
            Button(screen3, "Back", "Back", registration.MoveBackward);
            // Edit details jumps back to the first screen rather than one step.
            Button(screen3, "Edit", "Edit details", registration.UICALL_ReturnToRegistration1);
            // The layout has already filled this component's acceptToggle and pages with TOS and
            // the two pages; here it gets only its buttons.
            var terms = Find<OnRegestrationReadLicense>("RegistrationView/_regScreen3/Terms");
            Button(screen3, "ReadTerms", "Terms of service", terms.OpenTerms);
            var panel = root.Find("RegistrationView/_regScreen3/Terms/togglePanel");
            // The terms view keeps these page buttons, the GameObjects that Button returns, in its
            // fields; they sit under togglePanel, which the layout makes inactive, so they are
            // hidden while that panel is.
            EngineHost.Set(terms, "nextButton", Button(panel, "Next", "Next page", terms.NextPage));
            EngineHost.Set(terms, "backButton", Button(panel, "Back", "Previous page", terms.BackPage));
            EngineHost.Set(terms, "acceptButton", Button(panel, "Accept", "Accept", terms.AcceptTerms));
            // Close is the one panel button that the terms view does not keep in a field.
            Button(panel, "Close", "Close", terms.CloseTerms);
            // Both forgot-password buttons sit under _forgot_screen1; its Cancel and the second
            // screen's Done call the same UICALL_CancelForgotPassword.
            Button(Find<ForgotPasswordScreen1>("RegistrationView/_forgot_screen1"), "Reset", "Reset password", registration.ResetPassword);
            Button(Find<ForgotPasswordScreen1>("RegistrationView/_forgot_screen1"), "Cancel", "Cancel", registration.UICALL_CancelForgotPassword);
            Button(Find<ForgotPasswordScreen2>("RegistrationView/_forgot_screen2"), "Done", "Done", registration.UICALL_CancelForgotPassword);
            // The error markers that the screens show, each with its message.
            foreach (var (screen, marks) in new[]
            {
                ("_regScreen1", "_fNameError:First name is required|_lNameError:Last name is required|_emailError:Enter a valid e-mail" +
                                "|_genderError:Choose a gender|_handsError:Choose a hand"),
                ("_regScreen2", "Address1Error:Address is required|CityError:City is required|CountryError:Choose a country" +
                                "|StateError:Choose a state|ZipError:Zip code is required"),
                ("_regScreen3", "_usernameEmailError:Check the e-mail|_passwordError:Enter the password twice|_passwordRetypeError:The passwords must match" +
                                "|_TOSError:Accept the terms of service"),
                ("_forgot_screen1", "_resetPasswordError:Check the e-mail")
            })
                foreach (var mark in marks.Split('|'))
                {
                    // Each mark is "name:message": "_fNameError:First name is required" gives an
                    // Image object _fNameError under RegistrationView/_regScreen1 whose Text child
                    // reads "First name is required". Only the text between the first and second
                    // colon is kept, so a message must not contain a colon.
                    var error = EngineHost.Spawn(mark.Split(':')[0], root.Find("RegistrationView/" + screen), typeof(Image));
                    EngineHost.Spawn("Text", error.transform, typeof(Text)).GetComponent<Text>().text = mark.Split(':')[1];
                    // Markers start hidden, like the screens that hold them.
                    error.SetActive(false);
                }
            var device = Find<DeviceRegistrationView>("DeviceRegistration");
            // The close button lives inside Window, which the layout makes inactive, and hides the
            // device view through Show(false).
            Button(root.Find("DeviceRegistration/Window"), "Close", "Close", () => device.Show(false));
        }

        /// <summary>
        /// Spawns a child named name under the parent's transform that carries both a Button and
        /// the Text that labels it, adds onClick to the button and returns the object, so callers
        /// can hide it or hand it to a view's field. The name is what path lookups elsewhere use; a
        /// second call with the same name under the same parent makes a second object that
        /// Transform.Find cannot tell apart.
        /// </summary>
        private static GameObject Button(Component parent, string name, string label, UnityAction onClick)
        {
            var button = EngineHost.Spawn(name, parent.transform, typeof(Button), typeof(Text));
            button.GetComponent<Text>().text = label;
            button.GetComponent<Button>().onClick.AddListener(onClick);
            return button;
        }
    }
}
