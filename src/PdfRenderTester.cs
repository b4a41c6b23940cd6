/*
 * Optionally writes the endpoint and token set on this component into UserPreferences, then
 * activates the chapter downloader. The downloader's OnEnable needs both values already stored, so
 * the saves must come first.
 */
using UnityEngine;

public class PdfRenderTester : MonoBehaviour
{
    public string apiEndPoint = "https://api.example/chaptertopics/list/withindex/by/chapterId?chapterId";
    public string authToken = "YOUR_AUTH_TOKEN";
    public bool endPointFrom3DViewer = true;
    public GameObject chapterDownloaderGO;

    void Start()
    {
        if (!endPointFrom3DViewer)
        {
            UserPreferences.SaveApiEndPoint(apiEndPoint);
            UserPreferences.SaveAuthToken(authToken);
        }
        chapterDownloaderGO.SetActive(true);
    }
}
