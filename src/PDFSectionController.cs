using UnityEngine;

public class PDFSectionController : MonoBehaviour
{
    public SectionNoteRenderer to;
    public SectionNoteRenderer from;
    private void OnEnable()
    {
        // Copies the page state of one renderer onto another: the section (its 1-based first page and
        // count), then the page shown in it.
        to.SetPageInfo(from.defaultPageIndex, from.pageCount);
        to.currentPageIndex = from.currentPageIndex;
    }
}
