using System;
using System.Collections.Generic;

/// <summary>
/// The chapter API's answer: one item per chapter with its PDF address, version, video link and section index.
/// </summary>
[Serializable]
public class ChapterResponse
{
    public List<ChapterItem> item;

    [Serializable]
    public class ChapterItem
    {
        public string pdfUrl;
        public string youtubeLink;
        public int version;
        public List<PdfIndexResponse> pdfIndexResponses;
    }
}
