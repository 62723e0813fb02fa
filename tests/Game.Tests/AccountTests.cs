/*
 * Drives the menu scene's account screens end to end against a sign-in server that each test
 * starts for itself: signing in and out, creating accounts through the registration screens or
 * directly, resetting a password, and registering the device. Before each test the constructor
 * points the WebServiceAddress preference at that server, adds the device's ESN as a known unit,
 * loads the main menu and runs one frame. Dispose clears the static web and login state and then
 * fails the test if the engine logged exceptions. Tests act through small helpers that find
 * objects by path under MainCanvas/Account, type, click and run a frame. Replies from the server
 * arrive asynchronously, so tests poll them with WaitFor.
 */
using System.Collections.Generic;
using Data;
using DalviRelWrapper;
using Security;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Sign in and out, create an account, reset a password, register the device (JOBS #2-5), on the menu
    /// scene against the sign-in server stand-in.</summary>
    public class AccountTests : EngineTest
    {
        /// <summary>
        /// Account email shared by most tests; creating it a second time in the same test makes the
        /// server refuse it as taken.
        /// </summary>
        private const string Email = "ann@example.com";
        /// <summary>
        /// xUnit builds a new instance for every test, so every test gets a fresh server and no
        /// accounts carry over between tests.
        /// </summary>
        private readonly SignInServer _server = SignInServer.Start(0);

        public AccountTests()
        {
            // Set before the scene loads, so components that read the preference while loading
            // reach this server.
            PlayerPrefs.SetString("WebServiceAddress", _server.Address);
            // The device's own ESN must be a known unit for the device registration tests to
            // succeed.
            _server.AddUnit(SecurityWrapperService.Instance.ESN);
            EngineHost.LoadScene(Example.Scenes.MainMenu);
            // One frame lets the scene's start-up code run before the first click.
            EngineHost.RunFrame();
        }

        public override void Dispose()
        {
            // The exceptions are copied before cleanup and asserted only at the end. A failing
            // assertion therefore never skips resetting the static login and web state that the
            // next test depends on.
            var exceptions = new List<System.Exception>(EngineHost.Exceptions);
            WebService.Reset();
            // The signed-in user and the skipped-login flag are static, so they would otherwise
            // leak into the next test.
            LoginManager.SetSignedInUser(null);
            LoginManager.IsUserSkippedLogIn = false;
            _server.Dispose();
            base.Dispose();
            Assert.Empty(exceptions);
        }

        [Fact]
        public void SignInWithTheRightPasswordOnlyAndRememberTheChoice()
        {
            // Pressing Tab in the username field must move the selection to the password field.
            Click("LoginScreen/_usernameInput");
            EngineHost.PressKey(KeyCode.Tab);
            EngineHost.RunFrame();
            Assert.Same(Find<InputField>("LoginScreen/_passwordInput").gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

            CreateAccount(Email, "Ann");

            // A wrong password is sent with remember-me checked. A failed sign-in leaves the login
            // screen shown, clears the loading screen, and turns the toggle back off.
            SignIn(Email, "wrong", true);
            Assert.False(LoginManager.IsUserLoggedIn);
            Assert.Equal("Show", Animator("LoginScreen"));
            Assert.False(Active("LoginScreen/_loadingScreen"));
            Assert.Contains("Username and password were invalid.", Text("LoginScreen/_userFeedback"));
            Assert.False(Find<Toggle>("LoginScreen/_rememberMeToggle").isOn);

            // Registration data is set with the flag true and the device is marked connected
            // before the sign-in. The assertions below then expect IsLefty to be true after
            // signing in.
            ApplicationDataManager.instance.SetUserDataFromRegistration(Email, true);
            SecurityWrapperService.Instance.SetConnectionState(SecurityWrapperService.ConnectionStateType.Connected);
            SignIn(Email, "secret1", true);
            Assert.True(LoginManager.IsUserLoggedIn);
            // The first name comes from the account that CreateAccount stored on the server.
            Assert.Equal("Ann", LoginManager.UserData.FirstName);
            Assert.True(SecurityWrapperService.Instance.IsLefty);
            Assert.Equal("Hide", Animator("LoginScreen"));
            Assert.False(Active("LoginScreen/_userFeedback"));
            Assert.True(Active("UserProfileButton/_loggedInImage"));
            Assert.False(Active("UserProfileButton/_loggedOutImage"));
            // RememberUser is set only by a successful sign-in with the toggle on.
            Assert.True(LoginManager.RememberUser);
        }

        [Fact]
        public void AnAccountCreatedOnTheScreensSignsIn()
        {
            // FillScreen1 already picks the right hand. Clicking left and then right again must
            // still leave "R" as the dexterity sent to the server.
            Click("LoginScreen/CreateAccount");
            FillScreen1("Ann Marie", Email);
            Click("RegistrationView/_regScreen1/LeftHandToggle");
            Click("RegistrationView/_regScreen1/RightHandToggle");
            Click("RegistrationView/_regScreen1/Next");
            FillUsAddress();
            // Another country and back again keeps the state shown.
            EngineHost.SelectOption(Find<Dropdown>("RegistrationView/_regScreen2/Country"), "Canada");
            EngineHost.SelectOption(Find<Dropdown>("RegistrationView/_regScreen2/Country"), "United States");
            Click("RegistrationView/_regScreen2/Next");
            FillScreen3("secret1", "secret1");
            Click("RegistrationView/_regScreen3/Create");
            Assert.True(Active("RegistrationView/Loading"));
            // The Loading overlay appears at once on Create and goes away when the server replies.
            Assert.True(WaitFor(() => !Active("RegistrationView/Loading")));

            Assert.Equal("Hide", Animator("RegistrationView"));
            Assert.False(Active("RegistrationView/CreateAccountError"));
            // The server keeps the fields the screens sent: "United States" and "Texas" from the
            // dropdowns arrive as "US" and "TX".
            var account = _server.FindAccount(Email);
            Assert.Equal("Ann Marie", account.FirstName);
            Assert.Equal("US", account.Fields["country"]);
            Assert.Equal("TX", account.Fields["shipping_state"]);
            Assert.Equal("1 Main Street", account.Fields["shipping_address1"]);
            Assert.Equal("R", account.Fields["dexterity"]);

            SignIn(Email, "secret1", false);
            Assert.True(LoginManager.IsUserLoggedIn);
            Assert.Equal(account.Id, LoginManager.UserData.Id);
            Assert.Equal("Ann Marie", LoginManager.UserData.FirstName);
            // The account's dexterity is "R", so the signed-in user is not a left-hander.
            Assert.False(SecurityWrapperService.Instance.IsLefty);
        }

        [Fact]
        public void AKnownEmailGetsANewPasswordAndAnUnknownOneTheServersError()
        {
            CreateAccount(Email, "Ann");
            Click("LoginScreen/ForgotPassword");
            // An address with no account: the screen shows the server's error naming that address
            // and stays on the first page.
            Type("RegistrationView/_forgot_screen1/ResetPasswordEmail", "bob@example.com");
            Click("RegistrationView/_forgot_screen1/Reset");
            Assert.True(WaitFor(() => Active("RegistrationView/_forgot_screen1/_errorLabel")));
            Assert.Contains("bob@example.com", Text("RegistrationView/_forgot_screen1/_errorLabel"));
            Assert.False(Active("RegistrationView/_forgot_screen2"));

            // The field is cleared because Type appends to the text already there.
            Find<InputField>("RegistrationView/_forgot_screen1/ResetPasswordEmail").text = "";
            Type("RegistrationView/_forgot_screen1/ResetPasswordEmail", Email);
            Click("RegistrationView/_forgot_screen1/Reset");
            Assert.True(WaitFor(() => Active("RegistrationView/_forgot_screen2")));
            Assert.False(Active("RegistrationView/_forgot_screen1"));
            Assert.Equal(Email, Text("RegistrationView/_forgot_screen2/PasswordSentLabel"));
            // Only the reset for the known address is counted; the refused one is not.
            Assert.Equal(1, _server.FindAccount(Email).PasswordResets);
        }

        [Fact]
        public void TheEvaluationWindowsRegisterButtonMakesTheUserTheDeviceOwner()
        {
            CreateAccount(Email, "Ann");
            SignIn(Email, "secret1", false);
            var window = MonoSingleton<UIData>.Singleton.EvaluationPeriodWindowData;
            // A license with the not-registered block result opens the evaluation window with its
            // register-device button.
            window.Show(new DalviRelSW.MMSLicense { Header = "EVALUATION", Body = "Register your unit.",
                ValidationResult = STSWMMSValidationResultType.STSW_VALIDATION_DEVICE_NOT_REGISTERED_BLOCK });

            Assert.True(EngineHost.Click(window.Ui.RegisterDeviceButton));
            Assert.True(Active("DeviceRegistration/Window"));
            Assert.True(WaitFor(() => !Active("DeviceRegistration/Window/Loading")));

            Assert.Equal("Your device is now registered to you.", Text("DeviceRegistration/Window/Result"));
            // The server now records the signed-in user's Id as the owner of this ESN, and the
            // local user's status changes to match.
            Assert.Equal(LoginManager.UserData.Id, _server.UnitOwner(SecurityWrapperService.Instance.ESN));
            Assert.Equal((int)User.UserStatus.DeviceOwner, LoginManager.UserData.Status);
            // Kept in the local database.
            DataEntry.ForgetAll();
            // Cached entries are forgotten first, so FindUser has to return the status that was
            // stored in the local database.
            Assert.Equal((int)User.UserStatus.DeviceOwner, DatabaseManager.FindUser(Email).Status);
        }

        [Fact]
        public void EachRefusedRegistrationGivesItsMessage()
        {
            CreateAccount("bob@example.com", "Bob");
            CreateAccount(Email, "Ann");
            var esn = SecurityWrapperService.Instance.ESN;
            // A second unit, "LOCKED", is added with an extra argument of 999 so it can be
            // registered against.
            _server.AddUnit("LOCKED", 999);

            // The calls below run in order, and each one depends on the state left by the one
            // before. With nobody signed in, Register sends an empty customer id.
            Assert.Equal("Please, log in first", Register(esn));
            // A user Id the server doesn't know yields the application error.
            LoginManager.SetSignedInUser(new User(5));
            Assert.StartsWith("Application Error. Customer ID", Register(esn));
            SignIn("bob@example.com", "secret1", false);
            // The first registration by a real signed-in user succeeds; Register returns null on
            // success.
            Assert.Null(Register(esn));
            // Repeating it for the same user gives the already-yours message instead.
            Assert.Equal("This device is already registered to the user logged in.", Register(esn));
            Assert.Equal("Device ESN does not match our records. Please try again.", Register("UNKNOWN"));
            Assert.Equal("This device is already registered and cannot be registered again.", Register("LOCKED"));
            SignIn(Email, "secret1", false);
            // The unit now belongs to the first user, so the second user is refused.
            Assert.Equal("This device is already registered to a different user.", Register(esn));
            _server.Dispose();
            // With the server stopped, the call fails with the communication error instead of a
            // server message.
            Assert.StartsWith("Communication error", Register(esn));
        }

        [Fact]
        public void EmptyFieldsAndTheUsAddressAreRefusedUntilFilled()
        {
            // Signing in with both fields empty is refused locally, and the login screen stays
            // shown.
            Click("LoginScreen/SignIn");
            Assert.Contains("Username or password empty.", Text("LoginScreen/_userFeedback"));
            Assert.Equal("Show", Animator("LoginScreen"));

            Click("LoginScreen/CreateAccount");
            Click("RegistrationView/_regScreen1/Next");
            // Pressing Next on an empty first page shows all five field errors at once.
            foreach (var error in new[] { "_fNameError", "_lNameError", "_emailError", "_genderError", "_handsError" })
                Assert.True(Active("RegistrationView/_regScreen1/" + error));
            // An address without a domain suffix is refused, while the first name is now accepted.
            FillScreen1("Ann", "ann@example");
            Click("RegistrationView/_regScreen1/Next");
            Assert.True(Active("RegistrationView/_regScreen1/_emailError"));
            Assert.False(Active("RegistrationView/_regScreen1/_fNameError"));
            // Type appends, so this completes the earlier text into a valid address.
            Type("RegistrationView/_regScreen1/Email", ".com");
            Click("RegistrationView/_regScreen1/Next");
            Assert.True(Active("RegistrationView/_regScreen2"));

            Type("RegistrationView/_regScreen2/Address1", "1 Main Street");
            Type("RegistrationView/_regScreen2/City", "Toronto");
            // A label read from the config with a trailing carriage return.
            Find<Dropdown>("RegistrationView/_regScreen2/Country").options[1].text = "United States\r";
            EngineHost.SelectOption(Find<Dropdown>("RegistrationView/_regScreen2/Country"), "United States\r");
            // The country label ends in a carriage return but is still treated as the United
            // States, so Zip stays enabled.
            Assert.True(Find<InputField>("RegistrationView/_regScreen2/Zip").interactable);
            Click("RegistrationView/_regScreen2/Next");
            // For the United States, a missing state and zip both block the page.
            Assert.True(Active("RegistrationView/_regScreen2/StateError"));
            Assert.True(Active("RegistrationView/_regScreen2/ZipError"));
            // Choosing Canada disables State, and the page then goes on without a state or zip.
            EngineHost.SelectOption(Find<Dropdown>("RegistrationView/_regScreen2/Country"), "Canada");
            Assert.False(Find<Dropdown>("RegistrationView/_regScreen2/State").interactable);
            Click("RegistrationView/_regScreen2/Next");
            Assert.True(Active("RegistrationView/_regScreen3"));
            Assert.Equal(Email, Text("RegistrationView/_regScreen3/EmailUsernameReg"));

            FillScreen3("secret1", "secret2");
            Click("RegistrationView/_regScreen3/Create");
            // Mismatched passwords stop the form before any request is sent: no Loading overlay
            // and no account on the server.
            Assert.True(Active("RegistrationView/_regScreen3/_passwordRetypeError"));
            Assert.False(Active("RegistrationView/Loading"));
            Assert.Null(_server.FindAccount(Email));
        }

        [Fact]
        public void ATakenEmailShowsTheServersErrorOnTheUsername()
        {
            // The account already exists, so the same email entered on the screens is refused by
            // the server.
            CreateAccount(Email, "Ann");
            Click("LoginScreen/CreateAccount");
            FillScreen1("Ann", Email);
            Click("RegistrationView/_regScreen1/Next");
            FillUsAddress();
            Click("RegistrationView/_regScreen2/Next");
            FillScreen3("secret1", "secret1");
            Click("RegistrationView/_regScreen3/Create");
            Assert.True(WaitFor(() => Active("RegistrationView/CreateAccountError")));

            Assert.Contains(Email, Text("RegistrationView/CreateAccountError/Text"));
            // The server's error is also marked on the username field of the third page. The view
            // stays shown and the overlay is cleared.
            Assert.True(Active("RegistrationView/_regScreen3/_usernameEmailError"));
            Assert.False(Active("RegistrationView/Loading"));
            Assert.Equal("Show", Animator("RegistrationView"));
        }

        [Fact]
        public void OfflineOnlyAUserWhoSignedInHereBeforeSignsIn()
        {
            CreateAccount(Email, "Ann");
            SignIn(Email, "secret1", false);
            Click("LoginScreen/SignOut");
            // Stopping the server makes every later request fail, which puts the screens in
            // offline mode.
            _server.Dispose();

            Click("LoginScreen/CreateAccount");
            // Creating an account needs a connection, so the no-connection screen replaces the
            // first page.
            Assert.True(Active("RegistrationView/NoConnectionScreen"));
            Assert.False(Active("RegistrationView/_regScreen1"));

            // Offline, only a user who has already signed in on this device can sign in, and that
            // user's password is still checked.
            SignIn("bob@example.com", "secret1", false);
            Assert.Contains("did not match previously logged in users", Text("LoginScreen/_userFeedback"));
            SignIn(Email, "wrong", false);
            Assert.Contains("Username and password were invalid.", Text("LoginScreen/_userFeedback"));
            Assert.False(LoginManager.IsUserLoggedIn);
            SignIn(Email, "secret1", false);
            Assert.True(LoginManager.IsUserLoggedIn);
            Assert.Equal("Ann", LoginManager.UserData.FirstName);
        }

        [Fact]
        public void SignOutShowsTheLoginScreenAndForgetsTheUser()
        {
            CreateAccount(Email, "Ann");
            SignIn(Email, "secret1", true);
            Click("LoginScreen/SignOut");

            Assert.False(LoginManager.IsUserLoggedIn);
            Assert.Equal("Show", Animator("LoginScreen"));
            Assert.True(Active("UserProfileButton/_loggedOutImage"));
            Assert.False(Active("UserProfileButton/_loggedInImage"));
            // Signing out clears RememberUser even though the sign-in had it set.
            Assert.False(LoginManager.RememberUser);
            Assert.False(Find<Toggle>("LoginScreen/_rememberMeToggle").isOn);
        }

        private void CreateAccount(string email, string firstName)
        {
            // Creates an account directly through LoginManager, bypassing the screens. Every
            // account gets the password "secret1", so tests can sign in with it.
            var done = false;
            LoginManager.CreateAccount(new Dictionary<string, string>
            {
                { "username", email }, { "password", "secret1" }, { "hashed_pw", LoginManager.ConvertPasswordToHash("secret1") }, { "email", email },
                { "gender", "F" }, { "firstname", firstName }, { "lastname", "Lee" }, { "dexterity", "R" }
            }, () => done = true, null);
            // Only the success callback sets done, so any other outcome fails the wait and
            // therefore the test.
            Assert.True(WaitFor(() => done));
        }

        private void SignIn(string user, string password, bool remember)
        {
            // The username field may still hold an earlier user, and Type appends, so it is
            // cleared first.
            Find<InputField>("LoginScreen/_usernameInput").text = "";
            Type("LoginScreen/_usernameInput", user);
            Type("LoginScreen/_passwordInput", password);
            Find<Toggle>("LoginScreen/_rememberMeToggle").isOn = remember;
            Click("LoginScreen/SignIn");
            // Sign-in is finished once the loading screen is gone, whether it succeeded or failed.
            Assert.True(WaitFor(() => !Active("LoginScreen/_loadingScreen")));
        }

        private string Register(string esn)
        {
            // "pending" tells "no reply yet" apart from success (null) and failure (the error
            // message).
            string result = "pending";
            // When nobody is signed in, an empty customer id is sent.
            DeviceRegistration.RegisterZenneto(esn, LoginManager.IsUserLoggedIn ? LoginManager.UserData.Id.ToString() : "", () => result = null, e => result = e);
            Assert.True(WaitFor(() => result != "pending"));
            return result;
        }

        private void FillScreen1(string firstName, string email)
        {
            Type("RegistrationView/_regScreen1/FirstName", firstName);
            Type("RegistrationView/_regScreen1/LastName", "Lee");
            Type("RegistrationView/_regScreen1/Email", email);
            Click("RegistrationView/_regScreen1/Female");
            Click("RegistrationView/_regScreen1/RightHandToggle");
        }

        private void FillUsAddress()
        {
            Type("RegistrationView/_regScreen2/Address1", "1 Main Street");
            Type("RegistrationView/_regScreen2/City", "Austin");
            EngineHost.SelectOption(Find<Dropdown>("RegistrationView/_regScreen2/Country"), "United States");
            EngineHost.SelectOption(Find<Dropdown>("RegistrationView/_regScreen2/State"), "Texas");
            Type("RegistrationView/_regScreen2/Zip", "73301");
        }

        private void FillScreen3(string password, string retype)
        {
            Type("RegistrationView/_regScreen3/RegistrationPassword", password);
            Type("RegistrationView/_regScreen3/RegistrationPasswordRetype", retype);
            // The terms must be opened, paged and accepted before Create can be used.
            Click("RegistrationView/_regScreen3/ReadTerms");
            Click("RegistrationView/_regScreen3/Terms/togglePanel/Next");
            Click("RegistrationView/_regScreen3/Terms/togglePanel/Accept");
        }

        /// <summary>
        /// All paths are relative to MainCanvas/Account. If the object is missing, the GetComponent
        /// call on null throws and the test fails.
        /// </summary>
        private static T Find<T>(string path) => GameObject.Find("MainCanvas/Account/" + path).GetComponent<T>();

        /// <summary>
        /// GameObject.Find returns only active objects, so this doubles as an is-shown check.
        /// </summary>
        private static bool Active(string path) => GameObject.Find("MainCanvas/Account/" + path) != null;

        private static string Text(string path) => Find<Text>(path).text;

        /// <summary>
        /// Tests compare this state name with "Show" or "Hide" to tell whether a view is open.
        /// </summary>
        private static string Animator(string path) => Find<Animator>(path).CurrentState;

        /// <summary>
        /// Fails the test if TypeText reports that the text could not be typed.
        /// </summary>
        private static void Type(string path, string text) => Assert.True(EngineHost.TypeText(Find<InputField>(path), text));

        private static void Click(string path)
        {
            // A frame is run after the click so the handlers' effects are visible to the next
            // assertion.
            Assert.True(EngineHost.Click(GameObject.Find("MainCanvas/Account/" + path)));
            EngineHost.RunFrame();
        }
    }
}
