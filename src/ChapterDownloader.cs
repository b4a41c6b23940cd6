/*
 * Chooses where the PDF viewer loads a chapter from. On enable it takes the chapter id from
 * UserPreferences when one is stored. If an endpoint and token exist, it then requests the chapter
 * data, which sets the URL, version and section index and raises the events. LoadPdfDoc compares
 * the stored version with the received one: a match opens the saved file, otherwise the chapter
 * loads from the web. Each finished load is written to local storage, and its path and version are
 * recorded in PdfPreferences.
 */
using Paroxe.PdfRenderer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class ChapterDownloader : MonoBehaviour
{
    private const string ChapterSectionsData = "pdfPagesData";
    public int chapterId;
    public GameObject pdfViewerGO;
    public GameObject pdfViewGO;
    public RenderTexture sectionViewerTexture;
    private PDFViewer pdfViewer;
    private string chapterUrl;
    private string _videoUrl;
    /// <summary>
    /// The version from the latest response, or the stored one when the request set no URL; it is
    /// saved along with the document.
    /// </summary>
    private int chapterVersion;

    public List<PdfIndexResponse> pdfIndexResponses;

    public event Action<string> OnChapterUrlFound;
    /// <summary>
    /// Raised with a message when the request fails, or when the response is empty or cannot be
    /// parsed.
    /// </summary>
    public event Action<string> OnChapterUrlNotFound;
    public event Action OnSectionsDataSave;

    private void OnEnable()
    {
        if (!pdfViewerGO || !sectionViewerTexture)
        {
            Debug.LogError("Required GameObjects or RenderTexture not assigned");
            return;
        }

        // The viewer object stays inactive until one of the Load methods sets its source and
        // activates it.
        pdfViewerGO.SetActive(false);

        pdfViewer = pdfViewerGO.GetComponentInChildren<PDFViewer>(true);

        if (!pdfViewer)
        {
            Debug.LogError("PDFViewer component not found");
            return;
        }

        pdfViewer.OnDocumentLoaded += DocumentLoaded;
        // A stored id of 0 counts as none, so the id set on the component is kept.
        chapterId = UserPreferences.GetChapterId() == 0 ? chapterId : UserPreferences.GetChapterId();

        if (UserPreferences.HasApiEndPoint() && UserPreferences.HasAuthToken())
        {
            StartCoroutine(LoadPdfDoc());
        }
        else
        {
            Debug.LogError("API endpoint or auth token not set in UserPreferences.");
        }
    }

    private void OnDisable()
    {
        if (pdfViewer)
        {
            pdfViewer.OnDocumentLoaded -= DocumentLoaded;
        }
        pdfViewerGO.SetActive(false);
    }

    IEnumerator LoadPdfDoc()
    {
        // The request must finish first: chapterUrl and chapterVersion are only set by it. A failed
        // request sets neither, so the stored version is kept and a cached copy opens from its file.
        yield return StartCoroutine(MakeGetRequest());
        if (chapterUrl == null) chapterVersion = PdfPreferences.GetChapterVersion(chapterId);

        if (PdfPreferences.HasChapter(chapterId))
        {
            // A version change makes the saved file stale. It is deleted, and DocumentLoaded saves
            // the new download under the new version.
            if (PdfPreferences.GetChapterVersion(chapterId) != chapterVersion)
            {
                File.Delete(PdfPreferences.GetChapterPath(chapterId));
                LoadPdfFromWeb();
            }
            else
            {
                LoadPdfFromResources();
            }
        }
        else
        {
            LoadPdfFromWeb();
        }
    }

    void LoadPdfFromResources()
    {
        pdfViewerGO.SetActive(true);
        pdfViewer.FileSource = PDFViewer.FileSourceType.FilePath; //Directly loads PDF from resounce path if it's already saved, no pdf page [0 of XX] showing issue.
        pdfViewer.FilePath = PdfPreferences.GetChapterPath(chapterId);
    }

    void LoadPdfFromWeb()
    {
        pdfViewerGO.SetActive(true);
        pdfViewer.FileSource = PDFViewer.FileSourceType.Web;
        pdfViewer.FileURL = chapterUrl;
    }

    /// <summary>
    /// Runs after every load, from the web or from a file, so a cached chapter is also written
    /// again.
    /// </summary>
    void DocumentLoaded(PDFViewer sender, PDFDocument document)
    {
        SavePdfDocument();
    }

    void SavePdfDocument()
    {
        // resourcePath holds a {0} slot, so chapter 12 is saved as 12.pdf in the persistent data
        // folder.
        string savePath = string.Format(PdfPreferences.resourcePath, chapterId);
        Debug.Log(savePath);
        pdfViewer.SaveDocumentAsFile(savePath);
        PdfPreferences.SaveChapterInfo(chapterId, savePath, chapterVersion);
    }

    public IEnumerator MakeGetRequest()
    {
        // The stored endpoint is expected to end with the query parameter name; for chapter 12
        // this appends "=12".
        string requestUri = $"{UserPreferences.GetApiEndPoint()}={chapterId}"; //{apiEndPoint}={chapterId}

        using (UnityWebRequest request = UnityWebRequest.Get(requestUri))
        {
            request.SetRequestHeader("Accept", "application/json");
            request.SetRequestHeader("Authorization", "Bearer " + UserPreferences.GetAuthToken());

            yield return request.SendWebRequest();

            if (request.result == UnityWebRequest.Result.Success)
            {
                try
                {
                    ChapterResponse response = JsonConvert.DeserializeObject<ChapterResponse>(request.downloadHandler.text);
                    if (response?.item == null || response.item.Count == 0)
                    {
                        OnChapterUrlNotFound?.Invoke("No chapter data found");
                        yield break;
                    }

                    // Each item overwrites the same fields, so after the loop the last item's URL,
                    // video link, version and index remain. Both events fire once for each item.
                    foreach (var data in response.item)
                    {
                        chapterUrl = data.pdfUrl;
                        _videoUrl = data.youtubeLink;
                        print("Video Url: " + _videoUrl);
                        chapterVersion = data.version;
                        pdfIndexResponses = data.pdfIndexResponses;

                        OnChapterUrlFound?.Invoke(chapterUrl);
                        OnSectionsDataSave?.Invoke();
                    }
                }
                catch (Exception)
                {
                    OnChapterUrlNotFound?.Invoke("Failed to parse response");
                }
            }
            else
            {
                OnChapterUrlNotFound?.Invoke(request.error);
            }
        }
    }
}
