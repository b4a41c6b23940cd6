/*
 * Plays a video from a URL through a VideoPlayer and keeps a copy in persistentDataPath, so later
 * plays of the same file name skip the download. PlayVideo records the request as current and
 * either plays the cached file or starts a download coroutine. The coroutine writes the bytes and
 * then plays them only if that path is still the current one. PlayFromCache always reads
 * currentLocalPath, so it plays the latest request.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Video;

public class CachVideoPlayer : MonoBehaviour
{
    public VideoPlayer videoPlayer;   // Assign in Inspector
    public string videoURL;           // Assign video URL in Inspector
    private string _localPath;

    void Start()
    {
        if (!string.IsNullOrEmpty(videoURL))
        {
            PlayVideo(videoURL);
        }
    }

    private string currentURL; // current URL being handled
    private string currentLocalPath; // corresponding local path

    public void PlayVideo(string url)
    {
        currentURL = url;
        
        string fileName = System.IO.Path.GetFileName(currentURL);

        // A URL ending in a slash has no file name, so the cache name comes from the URL's hash
        // instead.
        if (string.IsNullOrEmpty(fileName))
            fileName = "cachedVideo_" + Mathf.Abs(currentURL.GetHashCode()) + ".mp4";

        currentLocalPath = System.IO.Path.Combine(Application.persistentDataPath, fileName);

        if (System.IO.File.Exists(currentLocalPath))
        {
            Debug.Log("Playing from cache: " + currentLocalPath);
            PlayFromCache();
        }
        else
        {
            Debug.Log("Downloading video: " + currentURL);
            StartCoroutine(DownloadAndCacheVideo(currentURL, currentLocalPath));
        }
    }

    // The URL and path are the call's own, so a later PlayVideo cannot redirect this download's bytes.
    IEnumerator DownloadAndCacheVideo(string url, string localPath)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.Success)
            {
                System.IO.File.WriteAllBytes(localPath, www.downloadHandler.data);
                Debug.Log("Video cached: " + localPath);
                if (localPath == currentLocalPath) PlayFromCache();
            }
            else
            {
                Debug.LogError("Download failed: " + www.error);
            }
        }
    }

    void PlayFromCache()
    {
        videoPlayer.source = UnityEngine.Video.VideoSource.Url;
        videoPlayer.url = "file:///" + currentLocalPath;
        videoPlayer.Prepare();
        videoPlayer.prepareCompleted += (VideoPlayer vp) => { vp.Play(); };
    }
}
