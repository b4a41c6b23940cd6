/*
 * Four stream kinds: None, Audio, Video, or Audio_Video; None is default.
 */
namespace YoutubeLight
{
 public  enum AdaptiveType
    {
        None,
        Audio,
        Video
       
        ,
Audio_Video
    }
}
