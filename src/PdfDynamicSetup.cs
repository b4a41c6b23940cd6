/*
 * Maps a section index to its start page, page count and video link, and pushes the entry for a
 * chosen section to both note renderers and the video manager. The map is held by reference, so
 * later changes the caller makes to it are seen. A null map or a missing section only logs a
 * warning.
 */
using Paroxe.PdfRenderer.Example;
using System.Collections.Generic;
using UnityEngine;

public class PdfDynamicSetup
{
    private Dictionary<int, (int startPage, int pageCounts, string videoUrl)> _pageDataMap;
    private readonly SectionNoteRenderer _sectionNoteRenderer;
    private readonly SectionNoteRenderer2 _sectionNoteRenderer2;
    private readonly VideoManager _videoManager;


    public PdfDynamicSetup(Dictionary<int, (int startPage, int pageCounts, string videoUrl)> pageDataMap, SectionNoteRenderer sectionNoteRenderer, VideoManager videoManager, SectionNoteRenderer2 sectionNoteRenderer2)
    {
        _pageDataMap = pageDataMap;
        _sectionNoteRenderer = sectionNoteRenderer;
        _sectionNoteRenderer2 = sectionNoteRenderer2;
        _videoManager = videoManager;
    }

    public void UpdatePageInfo(int sectionIndex)
    {
        Debug.Log($"UpdatePageInfo sectionIndex: {sectionIndex}");

        if (_pageDataMap != null && _pageDataMap.TryGetValue(sectionIndex, out var pageInfo))
        {
            // startPage is passed as the 1-based first page, which the renderers convert to
            // 0-based.
            _sectionNoteRenderer.SetPageInfo(pageInfo.startPage, pageInfo.pageCounts);
            _sectionNoteRenderer2.SetPageInfo(pageInfo.startPage, pageInfo.pageCounts);
            _videoManager.SetVideoUrl(pageInfo.videoUrl, sectionIndex);
        }
        else
        {
            Debug.LogWarning($"[PdfDynamicSetup] No page info found for Section: {sectionIndex}");
        }
    }
}
