using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Once the chapter downloader has the chapter's section index, maps each section (by its place in the index) to its
/// start page, page count and video link, and hands that map with the scene's note renderers and video manager on as
/// a PdfDynamicSetup. The index is saved per chapter, and when the request fails the saved one is used.
/// </summary>
public class ChapterAPIManager : MonoBehaviour
{
    [SerializeField] private ChapterDownloader chapterDownloader;
    [SerializeField] private SectionNoteRenderer sectionNoteRenderer;
    [SerializeField] private SectionNoteRenderer2 sectionNoteRenderer2;
    [SerializeField] private VideoManager videoManager;

    public event Action<PdfDynamicSetup> OnPdfSetupComplete;

    private void OnEnable()
    {
        chapterDownloader.OnSectionsDataSave += SaveSectionsData;
        chapterDownloader.OnChapterUrlNotFound += LoadSectionsData;
    }

    private void OnDisable()
    {
        chapterDownloader.OnSectionsDataSave -= SaveSectionsData;
        chapterDownloader.OnChapterUrlNotFound -= LoadSectionsData;
    }

    private void SaveSectionsData()
    {
        PdfPreferences.SaveChapterSectionsData(chapterDownloader.chapterId, JsonConvert.SerializeObject(chapterDownloader.pdfIndexResponses));
        BuildPdfSetup();
    }

    private void LoadSectionsData(string error)
    {
        chapterDownloader.pdfIndexResponses = JsonConvert.DeserializeObject<List<PdfIndexResponse>>(PdfPreferences.GetChapterSectionsData(chapterDownloader.chapterId));
        BuildPdfSetup();
    }

    private void BuildPdfSetup()
    {
        var pageDataMap = new Dictionary<int, (int startPage, int pageCounts, string videoUrl)>();
        List<PdfIndexResponse> sections = chapterDownloader.pdfIndexResponses ?? new List<PdfIndexResponse>();
        for (int i = 0; i < sections.Count; i++)
            pageDataMap[i] = (sections[i].startPage, sections[i].pageCount, sections[i].youtubeLink);

        OnPdfSetupComplete?.Invoke(new PdfDynamicSetup(pageDataMap, sectionNoteRenderer, videoManager, sectionNoteRenderer2));
    }
}
