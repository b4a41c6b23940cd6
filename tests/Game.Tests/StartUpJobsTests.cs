using System.IO;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The start-up jobs: loading, login, the device and session checks, the error board, sign-up and the login
    /// screen's fields, run from the app's first scene against the backend's stand-in.</summary>
    public class StartUpJobsTests
    {
        /// <summary>
        /// Reads the TextMeshPro error label, which must exist in the scene now loaded.
        /// </summary>
        static string Error => Go("errorMessage").GetComponent<TextMeshProUGUI>().text;

        [Fact] // J-A-1, J-A-3, J-A-4
        public void ANewUserGoesToLoginAndARightPasswordStoresTheTokenAndOpensTheMenu()
        {
            string user = NewUser();
            // With no saved token, the loading scene goes straight on to login.
            Start("LoadingScene");
            Assert.Equal("LoginScene", Active);
            LogInAgain(user);
            Assert.Equal("menuScene", Active);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
            // A successful login stores a non-empty token along with the user's name.
            Assert.NotEqual("", PlayerPrefs.GetString("SavedAuthToken"));
            Assert.Equal(user, PlayerPrefs.GetString("LoggedInUsername"));
            Assert.Contains(" Device verified successfully: Device registered", Player.Log);
        }

        [Fact] // J-A-1
        public void AWrongNameOrPasswordShowsTheMessageAndKeepsTheLoginScreen()
        {
            string user = NewUser();
            // Ten digits, one short of the eleven that NewUser's names have, is refused with the
            // format message rather than the backend's 400.
            LogIn("0170000000");
            Assert.Equal("Please enter a valid phone number or Gmail address", Error);
            // A well-formed name with the wrong password gets the backend's 400 response text.
            LogIn(user, "wrong");
            Assert.Equal("Error: HTTP/1.1 400 Bad Request", Error);
            Assert.True(Go("loginButton").GetComponent<Button>().interactable);
            // After a failure the button is usable again and the progress circle is hidden.
            Assert.False(((GameObject)Get(Find<Script.LoginFolder.PhysicServer>(), "progressCircle")).activeSelf);
            // A Gmail address passes the format check but is unknown to the backend.
            LogIn("nobody@gmail.com");
            Assert.Equal("Error: HTTP/1.1 400 Bad Request", Error);
            Assert.Equal("LoginScene", Active);
            Assert.False(PlayerPrefs.HasKey("SavedAuthToken"));
        }

        [Fact] // J-A-4
        public void ADeviceTheBackendRefusesKeepsTheUserOnTheLoginScreenWithItsMessage()
        {
            string user = NewUser();
            // The backend already holds another device for this user.
            Server.AddDevice(user, "another-device");
            LogIn(user);
            Assert.Equal("LoginScene", Active);
            Assert.Equal("This account is already registered on another device", Error);
            Assert.False(PlayerPrefs.HasKey("SavedAuthToken"));
        }

        [Fact] // J-A-3, J-A-7
        public void ALoggedInUserPassesTheLoadingBarToTheMenuAndStaysWhileTheBackendAcceptsTheToken()
        {
            LogIn(NewUser());
            // Restart keeps the preferences, so the loading scene finds the saved token.
            Restart("LoadingScene");
            var text = Go("loadingText").GetComponent<TextMeshProUGUI>();
            Player.Run(0.6f);
            Assert.Equal("75%", text.text);
            Player.Run(0.8f);
            Assert.Equal("100%", text.text);
            Player.Run(1.1f);
            Assert.Equal("menuScene", Active);
            // For more than a minute on the menu, the session manager keeps running and the
            // backend keeps accepting the token.
            Player.Run(61f);
            Assert.Equal("menuScene", Active);
            Assert.True(SesionManager.Instance != null);
        }

        [Fact] // J-A-3
        public void ATokenTheBackendRefusesOrAnotherUsersNameSendsTheUserBackToLogin()
        {
            LogIn(NewUser());
            Server.ExpireTokens();
            Restart("LoadingScene");
            Player.Run(0.1f);
            Assert.Equal("LoginScene", Active);
            Assert.False(PlayerPrefs.HasKey("SavedAuthToken"));
            // A refused token leaves SessionExpired set to 1 and removes the saved token.
            Assert.Equal(1, PlayerPrefs.GetInt("SessionExpired"));

            LogInAgain(NewUser());
            // The stored name no longer matches the token's user, which is logged as a mismatch.
            PlayerPrefs.SetString("LoggedInUsername", "01799999999");
            Restart("LoadingScene");
            Player.Run(0.1f);
            Assert.Equal("LoginScene", Active);
            Assert.Contains("Warning: Session invalid: User mismatch or no user data", Player.Log);
        }

        [Fact] // J-A-3
        public void AnExpiredTokenIsClearedWithoutAskingTheBackend()
        {
            LogIn(NewUser());
            // An expiry of 0 makes the saved token already expired, so the start clears the
            // session.
            PlayerPrefs.SetInt("TokenExpiry", 0);
            Restart("LoadingScene");
            Assert.Equal("LoginScene", Active);
            Assert.False(PlayerPrefs.HasKey("LoggedInUsername"));
        }

        [Fact] // J-A-7, J-A-3
        public void OfflineTheLoadingScreenWaitsKeepsTheSessionAndGoesOnOnceTheConnectionIsBack()
        {
            LogIn(NewUser());
            Restart("LoadingScene", online: false);
            // After 12 s offline the retries are used up, but the token is kept and the loading
            // screen waits.
            Player.Run(12f);
            Assert.Equal("No internet connection. Please connect...", Go("loadingText").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("LoadingScene", Active);
            Assert.Contains("Warning: Max retries reached, keeping session active to avoid premature logout", Player.Log);
            Assert.True(PlayerPrefs.HasKey("SavedAuthToken"));
            Player.Online = true;
            // Once the connection is back, the wait ends within 6 s and the menu opens.
            Player.Run(6f);
            Assert.Equal("menuScene", Active);
        }

        [Fact] // J-A-2
        public void RememberedCredentialsArePrefilledAndTheEyeShowsThePassword()
        {
            string user = NewUser();
            Start("LoadingScene");
            User.Toggle("rememberPasswordToggle");
            // Ticking the toggle colours its graphic green.
            Assert.Equal(Color.green, Go("rememberPasswordToggle").GetComponent<Toggle>().targetGraphic.color);
            LogInAgain(user);
            // Reopening the login scene prefills the saved name and password.
            Restart("LoginScene");
            var password = Go("password").GetComponent<TMP_InputField>();
            Assert.Equal(user, Go("username").GetComponent<TMP_InputField>().text);
            Assert.Equal("secret", password.text);
            Assert.True(Go("rememberPasswordToggle").GetComponent<Toggle>().isOn);
            // The eye icon switches the password field between plain text and masked text.
            User.Click("iconButton");
            Assert.Equal(TMP_InputField.ContentType.Standard, password.contentType);
            User.Click("iconButton");
            Assert.Equal(TMP_InputField.ContentType.Password, password.contentType);

            User.Toggle("rememberPasswordToggle");
            User.Click("loginButton");
            Player.Run(0.1f);
            // Unticking the toggle before the next login removes the saved password.
            Assert.False(PlayerPrefs.HasKey("SavedPassword"));
        }

        [Fact] // J-A-5
        public void AFailedLoginShowsTheErrorBoardWhichOkOrHelpCloses()
        {
            string user = NewUser();
            LogIn(user, "wrong");
            // GameObject.Find sees only active objects, so the board is fetched while it is shown
            // and the reference is kept for after it closes.
            var board = Go("errorBoard");
            Player.Run(0.6f);
            Assert.True(board.activeSelf);
            // After 0.6 s the opening scale animation has reached full size.
            Assert.Equal(Vector3.one, board.transform.localScale);
            User.Click("okBtn");
            Player.Run(0.6f);
            Assert.False(board.activeSelf);

            // A name that fails the format check does not bring up the board.
            LogInAgain("x");
            Assert.False(board.activeSelf);
            Restart("LoginScene");
            LogInAgain(user, "wrong");
            // The board was inactive, so the scene is restarted to find it again.
            board = Go("errorBoard");
            Assert.True(board.activeSelf);
            User.Click("getHelpBtn");
            Player.Run(0.6f);
            // Get Help opens a telephone link and closes the board.
            Assert.Contains("OpenURL: tel:+15555550100", Player.Log);
            Assert.False(board.activeSelf);
        }

        [Fact] // J-A-6
        public void TheSignUpPageHidesTheSignInPanelUntilItReachesASignInAddress()
        {
            Start("LoginScene");
            var panel = Go("Canvas/LoginPanel");
            // Opening sign-up hides the sign-in panel.
            User.Click("SignUpButton");
            Assert.False(panel.activeSelf);
            Player.Step();
            Assert.Contains("[WebView Loaded URL (ld)] https://yourwebsite.com/signup", Player.Log);
            var web = Find<WebViewObject>();
            // A page that is not the sign-in address leaves the panel hidden.
            web.LoadURL("https://yourwebsite.com/account");
            Player.Run(1f);
            Assert.False(panel.activeSelf);
            web.LoadURL("https://yourwebsite.com/auth/signin?success=true");
            Player.Step();
            Player.Run(0.3f);
            Assert.False(panel.activeSelf);
            Player.Run(0.2f);
            // The sign-in address brings the panel back between 0.3 and 0.5 s later, and the web
            // view is destroyed.
            Assert.True(panel.activeSelf);
            Assert.True(Find<WebViewObject>() == null);
        }

        [Fact] // J-E-59
        public void TabMovesToTheNextFieldAndReturnLogsIn()
        {
            Start("LoginScene");
            var system = UnityEngine.EventSystems.EventSystem.current;
            // The username field has focus at start.
            Assert.Equal("username", system.currentSelectedGameObject.name);
            User.Key(KeyCode.Tab);
            Assert.Equal("password", system.currentSelectedGameObject.name);
            Player.Step();
            User.Key(KeyCode.Tab);
            // Tab cycles between the two fields.
            Assert.Equal("username", system.currentSelectedGameObject.name);
            Player.Step();
            User.Key(KeyCode.Return);
            // Return submits the login with an empty name, so the format message appears.
            Assert.Equal("Please enter a valid phone number or Gmail address", Error);
        }

        [Fact] // J-E-55
        public void TheLoginPanelMovesWhileAFieldHasFocusAndBackAfter()
        {
            Start("LoginScene");
            var panel = Go("Canvas/LoginPanel").transform;
            var home = panel.localPosition;
            User.Click("password");
            Player.Run(0.4f);
            float height = ((RectTransform)panel).rect.height;
            // While a field has focus, the panel moves by −(home.y + height/2), clamped to ±100.
            // For example, home.y = 0 and height 300 give −150, which is clamped to −100.
            Assert.Equal(home.y + Mathf.Clamp(-(home.y + height / 2), -100f, 100f), panel.localPosition.y, 3);
            User.Click("iconButton");
            Player.Run(0.4f);
            // After the eye icon is clicked, the panel is back at its home position.
            Assert.Equal(home, panel.localPosition);
        }

        [Fact] // J-A-53
        public void TheOnScreenKeyboardOpensWithTheFieldAndEndsTheEditWhenItCloses()
        {
            int ended = 0;
            Start("LoginScene");
            var field = Go("password").GetComponent<TMP_InputField>();
            field.onEndEdit.AddListener(_ => ended++);
            User.Type("password", "ab");
            Player.Step();
            // Typing alone does not end the edit.
            Assert.Equal(0, ended);
            User.Key(KeyCode.Escape);
            // Escape closes the keyboard and ends the edit exactly once.
            Assert.Equal(1, ended);
        }

        [Fact] // J-A-53
        public void TheKeyboardOpensOnTheUsernameFieldFocusedAtStart()
        {
            int ended = 0;
            Start("LoginScene");
            Go("username").GetComponent<TMP_InputField>().onEndEdit.AddListener(_ => ended++);
            // The username field is focused at start, so Escape ends its edit without any click.
            User.Key(KeyCode.Escape);
            Assert.Equal(1, ended);
        }

        [Fact] // J-A-2
        public void ARememberedPasswordIsStoredEncryptedAndStillPrefilled()
        {
            string user = NewUser("pass-1234");
            Start("LoginScene");
            User.Toggle("rememberPasswordToggle");
            LogInAgain(user, "pass-1234");
            // The password as typed never appears in the preferences file.
            Assert.DoesNotContain("pass-1234", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
            Restart("LoginScene");
            // Even so, the field is prefilled with the password as typed.
            Assert.Equal("pass-1234", Go("password").GetComponent<TMP_InputField>().text);
        }

        [Fact] // J-E-55
        public void OnAScaledCanvasTheLoginPanelStopsAtTheCanvasTop()
        {
            float home = 0;
            Start("LoginScene", () =>
            {
                Screen.orientation = ScreenOrientation.Portrait;
                Go("Canvas").transform.localScale = new Vector3(2, 2, 1);
                var panel = (RectTransform)Go("Canvas/LoginPanel").transform;
                // setUp runs before the scene wakes. It places the panel 50 units below the top
                // computed from Screen.height / 2, with the canvas scaled by 2.
                home = Screen.height / 2f - panel.rect.height / 2 - 50;
                panel.localPosition = new Vector3(0, home, 0);
            });
            User.Click("password");
            Player.Run(0.4f);
            // Focusing a field moves the panel up by only those 50 units, stopping at the top.
            Assert.Equal(home + 50, Go("Canvas/LoginPanel").transform.localPosition.y, 3);
        }
    }
}
