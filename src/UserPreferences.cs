/*
 * Wraps PlayerPrefs for the API endpoint, auth token, chapter id and book id. Each save writes to
 * disk at once, and the getters fall back to an empty string or 0.
 */
using UnityEngine;

public class UserPreferences
{
    private const string apiEndPointKey = "apiEndPoint";
    private const string authTokenKey = "token";

    private const string chapterIdKey = "34";
    private const string bookIdKey = "bookId";

    public static void SaveApiEndPoint(string endPoint)
    {
        PlayerPrefs.SetString(apiEndPointKey, endPoint);
        PlayerPrefs.Save();
    }

    public static string GetApiEndPoint()
    {
        return PlayerPrefs.GetString(apiEndPointKey, "");
    }

    public static void SaveAuthToken(string token)
    {
        PlayerPrefs.SetString(authTokenKey, token);
        PlayerPrefs.Save();
    }

    public static string GetAuthToken()
    {
        return PlayerPrefs.GetString(authTokenKey, "");
    }

    public static void SaveChapterId(int id)
    {
        PlayerPrefs.SetInt(chapterIdKey, id);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 0 means no chapter was chosen; ChapterDownloader then keeps its own id.
    /// </summary>
    public static int GetChapterId()
    {
        return PlayerPrefs.GetInt(chapterIdKey, 0);
    }

    public static void SaveBookId(int id)
    {
        PlayerPrefs.SetInt(bookIdKey, id);
        PlayerPrefs.Save();
    }

    public static int GetBookId()
    {
        return PlayerPrefs.GetInt(bookIdKey, 0);
    }

    /// <summary>
    /// Removes only the endpoint and token; the chapter and book ids stay.
    /// </summary>
    public static void ClearPreferences()
    {
        PlayerPrefs.DeleteKey(apiEndPointKey);
        PlayerPrefs.DeleteKey(authTokenKey);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Checks only that the key exists, so an empty stored value still counts.
    /// </summary>
    public static bool HasApiEndPoint()
    {
        return PlayerPrefs.HasKey(apiEndPointKey);
    }

    public static bool HasAuthToken()
    {
        return PlayerPrefs.HasKey(authTokenKey);
    }
}
