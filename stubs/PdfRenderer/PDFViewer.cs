// Stand-in of the PDF renderer asset's viewer (Paroxe.PdfRenderer.PDFViewer), for running this project without it.
// It opens documents from a file or over HTTP and keeps the current page; it draws no pages.
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace Paroxe.PdfRenderer
{
    /// <summary>
    /// Shows one document. Setting FilePath opens that file at once; setting FileURL downloads the bytes with a web
    /// request (done before the next frame) and opens them. A source set while the viewer is inactive or disabled
    /// opens when it is next enabled. Once a document opens, the page goes back to 0 and OnDocumentLoaded is raised;
    /// a missing file, a failed download or bytes that are not a PDF open nothing and log an error.
    /// </summary>
    public class PDFViewer : MonoBehaviour
    {
        public enum FileSourceType { Web, FilePath }

        public delegate void DocumentLoadedEventHandler(PDFViewer sender, PDFDocument document);

        string filePath = "", fileUrl = "";
        int pageIndex;
        PDFDocument document;
        Coroutine download;
        bool pending, pendingWeb;

        public event DocumentLoadedEventHandler OnDocumentLoaded;

        /// <summary>Where the document comes from, as the scene or the code sets it; the FilePath and FileURL setters load what they name.</summary>
        public FileSourceType FileSource { get; set; } = FileSourceType.FilePath;

        public string FilePath
        {
            get => filePath;
            set { filePath = value; Load(web: false); }
        }

        public string FileURL
        {
            get => fileUrl;
            set { fileUrl = value; Load(web: true); }
        }

        /// <summary>The page shown (0-based); with a document open it is kept within its pages.</summary>
        public int CurrentPageIndex
        {
            get => pageIndex;
            set => pageIndex = document == null ? value : Mathf.Clamp(value, 0, Mathf.Max(0, document.GetPageCount() - 1));
        }

        /// <summary>Writes the open document's bytes to the file; does nothing while no document is open.</summary>
        public void SaveDocumentAsFile(string filePath)
        {
            if (document != null) File.WriteAllBytes(filePath, document.bytes);
        }

        void OnEnable()
        {
            if (!pending) return;
            pending = false;
            Load(pendingWeb);
        }

        void Load(bool web)
        {
            if (!enabledCalled)
            {
                pending = true;
                pendingWeb = web;
                return;
            }
            if (download != null) StopCoroutine(download);
            download = null;
            if (web) download = StartCoroutine(Download(fileUrl));
            else Open(new PDFDocument(filePath));
        }

        IEnumerator Download(string url)
        {
            using (var request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                download = null;
                if (request.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogError("PDFViewer: could not download " + url + ": " + request.error);
                    Open(null);
                }
                else Open(new PDFDocument(request.downloadHandler.data, url));
            }
        }

        void Open(PDFDocument opened)
        {
            document?.Dispose();
            document = opened != null && opened.IsValid ? opened : null;
            pageIndex = 0;
            if (document != null) OnDocumentLoaded?.Invoke(this, document);
        }
    }
}
