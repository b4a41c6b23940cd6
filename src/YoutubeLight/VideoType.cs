/*
 * Video format choices, with Unknown as the catch-all and Mobile as default.
 */
namespace YoutubeLight
{
 public enum VideoType
    {
        Mobile,
        Flash,
        Mp4,
        WebM,
        Unknown
    }
}
