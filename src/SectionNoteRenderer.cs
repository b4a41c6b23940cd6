/*
 * Renders single pages of a chapter's saved PDF into a RawImage, limited to one section, with next
 * and previous buttons. SetPageInfo defines the section and reports it to SectionPageSyncManager.
 * Each enable opens the saved file as a new document and draws the current page, and each disable
 * disposes it.
 */
using Paroxe.PdfRenderer;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SectionNoteRenderer: MonoBehaviour
{
    public int defaultPageIndex = 1;
    public int pageCount = 1;
    private int firstPageIndex = 1;
    private int lastPageIndex = 1;
    public int currentPageIndex = 1;

    public PDFViewer pdfViewr;
    public RawImage sectionRenderImage;
    public ChapterDownloader chapterDownloader;

    private PDFDocument pdfDocument;
    public GameObject pageNavButtons;
    public Button nextButton;
    public Button prevButton;

    /// <summary>
    /// pageIndex is 1-based, while the indexes kept here are 0-based with an exclusive end.
    /// SetPageInfo(5, 3) gives current and first 4 and last 7, so pages 4 to 6 can be shown. The
    /// page is redrawn now only while the object is active with a document open; otherwise it waits
    /// for the next enable.
    /// </summary>
    public virtual void SetPageInfo(int pageIndex, int totalPages)
    {
        defaultPageIndex = pageIndex;
        pageCount = totalPages;
        currentPageIndex = pageIndex - 1;
        firstPageIndex = currentPageIndex;
        lastPageIndex = firstPageIndex + pageCount;
        SectionPageSyncManager.UpdatePageInfo(pageIndex, totalPages);

        if(gameObject.activeInHierarchy)
        {
            if (pdfDocument != null)
            {
                StartCoroutine(LoadSectionPage());
                UpdateNavButtons();
            }
        }
    }

    private void OnEnable()
    {
        pageNavButtons.SetActive(false);
        // The navigation buttons show only when a section has more than one page, each enabled
        // while its way stays in the section (a section set while hidden left them as they were).
        if (pageCount > 1)
        {
            pageNavButtons.SetActive(true);
        }
        UpdateNavButtons();
        StartCoroutine(LoadSectionPage());
    }

    private void OnDisable()
    {
        if (pdfDocument != null)
        {
            pdfDocument.Dispose();
            pdfDocument = null;
        }
    }

    public void NextPage()
    {
        // Stops at the end of the section; with last at 7, index 6 is the final page.
        if (currentPageIndex + 1 >= lastPageIndex)
            return;

        currentPageIndex++;
        RenderPage(currentPageIndex);
        UpdateNavButtons();
    }

    public void PrevPage()
    {
        if (currentPageIndex - 1 < firstPageIndex)
            return;

        currentPageIndex--;
        RenderPage(currentPageIndex);
        UpdateNavButtons();
    }

    private IEnumerator LoadSectionPage()
    {
        if (PdfPreferences.HasChapter(chapterDownloader.chapterId))
        {
            // Nothing is shown until ChapterDownloader has saved the chapter.
            pdfDocument = new PDFDocument(PdfPreferences.GetChapterPath(chapterDownloader.chapterId));
            yield return new WaitUntil(() => pdfDocument.IsValid);
            RenderPage(currentPageIndex);
        }
    }

    private void RenderPage(int index)
    {
        if (pdfDocument == null || index < 0 || index >= pdfDocument.GetPageCount())
        {
            Debug.LogWarning("Invalid page index or document.");
            return;
        }

        // The texture is rendered at the RawImage's current rect size in pixels.
        Texture2D page = pdfDocument.Renderer.RenderPageToTexture(new PDFPage(pdfDocument, index), (int)sectionRenderImage.rectTransform.rect.width, (int)sectionRenderImage.rectTransform.rect.height);
        sectionRenderImage.texture = page;
    }

    private void UpdateNavButtons()
    {
        nextButton.enabled = (currentPageIndex + 1) < lastPageIndex;
        prevButton.enabled = (currentPageIndex - 1) >= firstPageIndex;
    }
}
