/*
 * Opens a full-screen in-app web view on a signup page and hides the in-game sign-in panel while
 * it is open. Completion is detected in two ways. The page-load callback checks each loaded URL,
 * and injected JavaScript reports client-side navigation back as "URL:" messages that
 * HandleWebViewCallback parses. Both paths go through IsSignupComplete and then to a possibly
 * delayed close, which destroys the web view object and reactivates the sign-in panel. On Android
 * the back key first walks web history and closes the view only when no history remains.
 */
using UnityEngine;
using System;
using System.Collections;

public class TestSignUpWebView : MonoBehaviour
{
    /// <summary>
    /// Non-null only while the web view is open; it blocks a second open and is cleared in
    /// CloseNow.
    /// </summary>
    private WebViewObject webView;

    [Header("URLs")]
    [SerializeField] private string signupUrl = "https://yourwebsite.com/signup";
    [SerializeField] private string signInPageUrl = "https://wellalio.example/signin";

    [Header("Behavior")]
    [SerializeField] private float closeDelaySeconds = 0.45f;

    [SerializeField] private GameObject signInPage;

    void Update()
    {
        // Back handling runs only on Android, where the hardware back key arrives as Escape.
        if (Application.platform != RuntimePlatform.Android)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (webView != null)
            {
                if (webView.CanGoBack())
                {
                    webView.GoBack();
                    return;
                }
                // With no web history left, back closes the view and restores the sign-in panel.
                CloseWebViewAndShowSignIn();
            }

            return;
        }
    }


    // Call this to open the signup page
    public void OpenSignupPage()
    {
        // A call while a view is already open is ignored, so at most one web view object exists.
        if (webView != null)
            return;

        if (signInPage != null)
            signInPage.SetActive(false);

        webView = new GameObject("WebViewObject").AddComponent<WebViewObject>();

        webView.Init(
            // cb: complete loads / messages coming from native -> Unity
            (msg) => { HandleWebViewCallback(msg); },
            // err:
            (error) => { Debug.LogError("[WebView Error] " + error); },
            // httpErr:
            null,
            // ld: enhanced callback — receives current URL after page load
            (url) =>
            {
                // Runs after every page load; re-injecting is harmless because the script returns
                // early once its window flag is set.
                Debug.Log("[WebView Loaded URL (ld)] " + url);
                // inject watcher again (ensures re-injection on reloads)
                InjectUrlWatcherJS();

                // Fallback: if ld sees signin-complete URL, close
                if (IsSignupComplete(url))
                {
                    Debug.Log("Signup detected via ld. Closing WebView.");
                    // If the JS watcher also reports this URL, a second close can be scheduled;
                    // CloseNow tolerates that through its null check.
                    CloseWebViewAndShowSignIn();
                }
            },
            // started:
            (url) => { Debug.Log("[WebView Started] " + url); },
            // hooked:
            null,
            // cookies:
            null,
            false,
            true,
            "",
            0,
            0,
            true,
            0,
            true,
            true,
            false
        );

        // Optional: full screen margins
        webView.SetMargins(0, 0, 0, 0, false);
        webView.SetVisibility(true);

        // The watcher is not injected here; it is injected from the load callback once the page
        // has loaded.
        webView.LoadURL(signupUrl);
        Debug.Log("[WebView] Opened signup: " + signupUrl);
    }


    private void HandleWebViewCallback(string msg)
    {
        if (string.IsNullOrEmpty(msg)) return;
        Debug.Log("[WebView Callback] " + msg);

        try
        {
            // The injected script prefixes its messages: "URL:" carries the current location and
            // "JS_ERROR:" carries a script exception message. Any other message is only logged.
            if (msg.StartsWith("URL:"))
            {
                string url = msg.Substring("URL:".Length);
                Debug.Log("[WebView JS URL] " + url);

                if (IsSignupComplete(url))
                {
                    Debug.Log("Signup detected via JS watcher. Closing WebView.");
                    CloseWebViewAndShowSignIn();
                }
            }
            else if (msg.StartsWith("JS_ERROR:"))
            {
                Debug.LogWarning("[WebView JS ERROR] " + msg.Substring("JS_ERROR:".Length));
            }
            else
            {
                Debug.Log("[WebView OtherMessage] " + msg);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Error while processing WebView callback: " + ex);
        }
    }


    // inject JS to watch SPA URL changes (history + popstate + polling)
    private void InjectUrlWatcherJS()
    {
        if (webView == null) return;

        // The script installs once per page, wraps pushState and replaceState, listens for
        // popstate, polls every 400 ms as a fallback, sends window.open targets to the same page,
        // and reports the initial URL.
        string js = @"
(function(){
  try{
    if(window.__unityURLWatcherInstalled) { return; }
    window.__unityURLWatcherInstalled = true;

    function notify() {
      try { Unity.call('URL:' + window.location.href); } catch(e) { Unity.call('JS_ERROR:' + e.message); }
    }

    // hook history APIs
    var push = history.pushState;
    history.pushState = function(){
      push.apply(this, arguments);
      notify();
    };
    var replace = history.replaceState;
    history.replaceState = function(){
      replace.apply(this, arguments);
      notify();
    };

    window.addEventListener('popstate', function(){ notify(); });

    // fallback polling in case some libs change URL without history hooks
    var __currentUrl = window.location.href;
    setInterval(function(){
      if(window.location.href !== __currentUrl){
        __currentUrl = window.location.href;
        notify();
      }
    }, 400);

    // override window.open -> open in same webview (prevent external)
    window.open = function(url){ try { window.location.href = url; } catch(e) { Unity.call('JS_ERROR:' + e.message); } };

    // initial notify
    notify();
  } catch(e){
    try { Unity.call('JS_ERROR:' + e.message); } catch(err){}
  }
})();";

        webView.EvaluateJS(js);
        Debug.Log("[WebView] Injected URL watcher JS.");
    }

    // crude but effective check: returns true when the final signin page includes success=true
    // OR when the base signin path is reached.
    private bool IsSignupComplete(string url)
    {
        // Example: "/signin?success=true" returns true from the query loop, and "/account/signin"
        // returns true from the path check. "/signin/extra" returns false because it has no
        // success=true and does not end in signin.
        if (string.IsNullOrEmpty(url)) return false;

        try
        {
            // Relative or malformed strings make Uri throw; the catch logs a warning and the
            // method falls through to false.
            Uri uri = new Uri(url);
            string path = uri.AbsolutePath.ToLowerInvariant();
            if (!path.Contains("signin")) return false;

            string query = uri.Query.TrimStart('?');
            if (!string.IsNullOrEmpty(query))
            {
                // Pairs without exactly one key and one value, such as "success=" or "a=b=c", are
                // skipped, and key and value are compared without regard to case.
                string[] pairs = query.Split('&', StringSplitOptions.RemoveEmptyEntries);
                foreach (var p in pairs)
                {
                    var kv = p.Split('=', StringSplitOptions.RemoveEmptyEntries);
                    if (kv.Length == 2 && kv[0].ToLowerInvariant() == "success" && kv[1].ToLowerInvariant() == "true")
                        return true;
                }
            }

            if (path.EndsWith("/signin") || path.EndsWith("signin"))
                return true;
        }
        catch (Exception ex)
        {
            Debug.LogWarning("IsSignupComplete parse failed: " + ex.Message);
        }

        return false;
    }

    private void CloseWebViewAndShowSignIn()
    {
        if (closeDelaySeconds > 0f)
            StartCoroutine(CloseAfterDelay(closeDelaySeconds));
        else
            CloseNow();
    }

    private IEnumerator CloseAfterDelay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        CloseNow();
    }

    private void CloseNow()
    {
        // The null check means a repeat call only reactivates the panel and logs.
        if (webView != null)
        {
            webView.SetVisibility(false);
            Destroy(webView.gameObject);
            webView = null;
        }

        // Show the in-game sign-in UI
        if (signInPage != null)
            signInPage.SetActive(true);

        Debug.Log("[WebView] Closed and showing SignIn UI.");
    }
}
