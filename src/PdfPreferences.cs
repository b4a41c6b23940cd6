/*
 * Stores per-chapter data in PlayerPrefs under keys built from the chapter id, so chapter 7 uses
 * ch7Url, ch7Version and ch7SectionsData. It also builds the local save path for a chapter's PDF.
 * Each save call writes the prefs to disk at once.
 */
using System.IO;
using UnityEngine;

public class PdfPreferences
{
    public static readonly string resourcePath = Path.Combine(Application.persistentDataPath, "{0}.pdf");

    private const string chPdfPathKey = "ch{0}Url";
    private const string chVersionKey = "ch{0}Version";
    private const string chSectionsDataKey = "ch{0}SectionsData";


    /// <summary>
    /// The url argument is stored as given; ChapterDownloader passes the local file path, which
    /// GetChapterPath later returns.
    /// </summary>
    public static void SaveChapterInfo(int chapterId, string url, int version)
    {
        PlayerPrefs.SetString(string.Format(chPdfPathKey, chapterId), url);
        PlayerPrefs.SetInt(string.Format(chVersionKey, chapterId), version);
        PlayerPrefs.Save();
    }

    public static void SaveChapterSectionsData(int chapterId, string json)
    {
        PlayerPrefs.SetString(string.Format(chSectionsDataKey, chapterId), json);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A chapter counts as saved once its path key exists; the file itself is not checked.
    /// </summary>
    public static bool HasChapter(int chapterId)
    {
        return PlayerPrefs.HasKey(string.Format(chPdfPathKey, chapterId));
    }

    public static string GetChapterPath(int chapterId)
    {
        return PlayerPrefs.GetString(string.Format(chPdfPathKey, chapterId));
    }

    public static bool HasChapterVersion(int chapterId)
    {
        return PlayerPrefs.HasKey(string.Format(chVersionKey, chapterId));
    }

    /// <summary>
    /// Returns 0 when no version is stored.
    /// </summary>
    public static int GetChapterVersion(int chapterId)
    {
        return PlayerPrefs.GetInt(string.Format(chVersionKey, chapterId));
    }

    public static string GetChapterSectionsData(int chapterId)
    {
        return PlayerPrefs.GetString(string.Format(chSectionsDataKey, chapterId));
    }
}
