/*
 * Audio format choices, with Unknown as the catch-all and Aac as default.
 */
namespace YoutubeLight
{
 public enum AudioType
    {
        Aac,
        Mp3,
        Opus,
        Vorbis,
        Unknown
    }
}
