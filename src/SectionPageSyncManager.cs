/*
 * Static holder of the last section set, with its 1-based start page and page count, raising an
 * event on each update. GetCurrentPageInfo returns (0, 0) before any update.
 */
using System;
using UnityEngine;

public static class SectionPageSyncManager
{
    public static event Action<int, int> OnPageInfoChanged;

    private static int currentPageIndex;
    private static int totalPageCount;

    public static void UpdatePageInfo(int pageIndex, int pageCount)
    {
        currentPageIndex = pageIndex;
        totalPageCount = pageCount;

        OnPageInfoChanged?.Invoke(pageIndex, pageCount);
    }

    public static (int pageIndex, int totalPages) GetCurrentPageInfo()
    {
        return (currentPageIndex, totalPageCount);
    }
}
