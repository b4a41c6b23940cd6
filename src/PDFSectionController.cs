using UnityEngine;

public class PDFSectionController : MonoBehaviour
{
    public SectionNoteRenderer to;
    public SectionNoteRenderer from;
    private void OnEnable()
    {
        // Copies the page state of one renderer onto another; the +1 offsets SetPageInfo's -1.
        to.SetPageInfo((from.currentPageIndex + 1), from.pageCount);
    }
}
