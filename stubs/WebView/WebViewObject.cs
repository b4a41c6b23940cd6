// Stand-in of the web view asset's WebViewObject (a device's browser shown over the app), for running this project
// without it: it keeps the history and the visibility, loads no page and runs no script, and calls back
// the page events the code registers.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    readonly List<string> history = new List<string>();
    readonly Queue<string> loading = new Queue<string>();
    Action<string> onStarted, onLoaded;

    bool visible;
    string Url => history[history.Count - 1];

    public void Init(Action<string> cb, Action<string> err, Action<string> httpErr, Action<string> ld, Action<string> started,
        Action<string> hooked, Action<string> cookies, bool transparent, bool zoom, string ua, int radius, int forceDarkMode,
        bool enableWebKit, int contentMode, bool allowsLinkPreview, bool allowsBackForwardGestures, bool separated)
    {
        onLoaded = ld;
        onStarted = started;
    }

    public void SetMargins(int left, int top, int right, int bottom, bool relative) { }
    public void SetVisibility(bool visibility) => visible = visibility;

    /// <summary>Goes to the address: the page starts at once and has loaded by the next frame.</summary>
    public void LoadURL(string url)
    {
        history.Add(url);
        onStarted?.Invoke(url);
        loading.Enqueue(url);
    }

    public void EvaluateJS(string js) { }
    public bool CanGoBack() => history.Count > 1;

    public void GoBack()
    {
        if (!CanGoBack()) return;
        history.RemoveAt(history.Count - 1);
        onStarted?.Invoke(Url);
        loading.Enqueue(Url);
    }

    void Update()
    {
        while (loading.Count > 0) onLoaded?.Invoke(loading.Dequeue());
    }
}
