using System;

/// <summary>
/// One section of a chapter's PDF index, as the chapter API sends it: the 1-based page the section starts on, how many
/// pages it has, and its video link (empty or "null" when it has none).
/// </summary>
[Serializable]
public class PdfIndexResponse
{
    public int startPage;
    public int pageCount;
    public string youtubeLink;
}
