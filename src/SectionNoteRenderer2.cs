using Paroxe.PdfRenderer;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Points a PDFViewer on this object at the cached chapter file and jumps to the stored page.
/// </summary>
public class SectionNoteRenderer2 : MonoBehaviour
{
    public ChapterDownloader chapterDownloader;
    private PDFViewer pdfViewer;
    private Coroutine coroutine;
    private int currentPage;
    private void OnEnable()
    {
        coroutine =  StartCoroutine(LoadSectionPage());
    }
    public IEnumerator LoadSectionPage()
    {
        if (PdfPreferences.HasChapter(chapterDownloader.chapterId))
        {
            var pdfDocument = new PDFDocument(PdfPreferences.GetChapterPath(chapterDownloader.chapterId));
            yield return new WaitUntil(() => pdfDocument.IsValid);
            pdfViewer = GetComponent<PDFViewer>();
            pdfViewer.FilePath = PdfPreferences.GetChapterPath(chapterDownloader.chapterId);
            pdfViewer.CurrentPageIndex = currentPage;
        }
    }

    public void SetPageInfo(int pageIndex, int totalPages)
    {
        // Only stores the page; it takes effect on the next enable. pageIndex is 1-based, as in
        // SectionNoteRenderer, and the viewer's page index 0-based.
        currentPage = pageIndex - 1;
    }

    private void OnDisable()
    {
        // StopCoroutine needs the handle from OnEnable, so this relies on OnEnable having run
        // first.
        StopCoroutine(coroutine);
    }
}
