/*
 * Drives scenes through the shared Play helpers and asserts on component fields, UI state and the
 * player log. Each test starts a scene or opens the chapter, then acts with simulated clicks and
 * slider drags while advancing time with Player.Run or Player.Step. The download tests read files
 * under DataPath and fetch bytes from the local test Server, so they rely on the Server.Url paths
 * it answers.
 */
using System.IO;
using Biology.BIOF_CHA_02;
using StandIn;
using Unity.VideoHelper;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The video and timeline players: the chapter's YouTube panel, the caching video player, the biology video, the
    /// video helper's ±5 s buttons, the timeline player and the delayed timeline trigger.</summary>
    public class VideoJobsTests
    {
        /// <summary>
        /// Passes when actual lies in the inclusive band expected ± tolerance. For example,
        /// Near(5.0, t) accepts 4.999 to 5.001, and a tolerance of 0.05 widens that to 4.95 to
        /// 5.05.
        /// </summary>
        static void Near(double expected, double actual, double tolerance = 1e-3) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

        [Fact] // J-A-26
        public void ASectionsLinkShowsTheVideoButtonWhichOpensThePanelAndCloseButtonPausesIt()
        {
            // OpenChapter starts on the first section. Here the button is shown and the URL points
            // at the ch8-1 clip.
            OpenChapter();
            var video = Find<VideoManager>();
            var ui = Find<VideoUIReferences>();
            Assert.True(ui.videoBtn.gameObject.activeSelf);
            Assert.Equal("https://youtu.be/part1-ch8-1", video.youtubePlayer.youtubeUrl);
            // Section "2" hides the button but keeps the previous URL. Section "3" shows the
            // button again and switches the URL, so the URL only changes where a video is offered.
            // The 2.5 s runs give each section change time to settle.
            User.Click("2");
            Player.Run(2.5f);
            Assert.False(ui.videoBtn.gameObject.activeSelf);
            Assert.Equal("https://youtu.be/part1-ch8-1", video.youtubePlayer.youtubeUrl);
            User.Click("3");
            Player.Run(2.5f);
            Assert.True(ui.videoBtn.gameObject.activeSelf);
            Assert.Equal("https://youtu.be/part1-ch8-3", video.youtubePlayer.youtubeUrl);

            // Opening turns the button green and unpauses the player. The close button reverses
            // both, leaving the player paused rather than torn down.
            User.Click("videoBtn");
            Assert.True(video.youtubePanel.activeSelf);
            Assert.Equal(Color.green, ui.videoBtnImage.color);
            Assert.False((bool)Get(video.youtubePlayer, "paused"));
            User.Click("closeButton");
            Assert.False(video.youtubePanel.activeSelf);
            Assert.Equal(Color.white, ui.videoBtnImage.color);
            Assert.True((bool)Get(video.youtubePlayer, "paused"));
        }

        [Fact] // J-A-27
        public void TheVideoIsDownloadedToTheDataFolderPlayedAndLaterPlayedFromThereOffline()
        {
            Start("CachVideoPlayer");
            // One frame is enough for the log to report the cached path. The file's bytes must
            // match a fresh HTTP download of the same URL.
            Player.Step();
            string file = Path.Combine(DataPath, "lesson.mp4");
            Assert.Contains("Video cached: " + file, Player.Log);
            Assert.Equal(new System.Net.Http.HttpClient().GetByteArrayAsync(Server.Url + "/video/lesson.mp4").Result, File.ReadAllBytes(file));
            Player.Run(1f);
            var player = Find<CachVideoPlayer>().videoPlayer;
            Assert.True(player.isPlaying);
            // After 1 s of run time, playback sits between 0.9 and 1.0 s, which allows for the
            // first frame spent downloading.
            Assert.InRange(player.time, 0.9, 1.0);

            // With online set to false, only the cached file can supply the video. The log line
            // confirms the player read it from DataPath.
            Restart("CachVideoPlayer", online: false);
            Assert.Contains("Playing from cache: " + file, Player.Log);
            Player.Run(0.5f);
            Assert.True(Find<CachVideoPlayer>().videoPlayer.isPlaying);
        }

        [Fact] // J-A-27
        public void AFailedDownloadIsLoggedAndNothingIsCachedOrPlayed()
        {
            // The lambda passed to Start points videoURL at a path the server answers with 404.
            // Afterwards no file may exist and the player must stay stopped.
            Start("CachVideoPlayer", () => Find<CachVideoPlayer>().videoURL = Server.Url + "/video/missing.mp4");
            Player.Run(0.5f);
            Assert.Contains("Error: Download failed: HTTP/1.1 404 Not Found", Player.Log);
            Assert.False(File.Exists(Path.Combine(DataPath, "missing.mp4")));
            Assert.False(Find<CachVideoPlayer>().videoPlayer.isPlaying);
        }

        [Fact] // J-A-28
        public void TheBiologyVideoPlaysPausesAndSeeksWithItsTimeLabels()
        {
            Start("VideoPlayerController");
            Player.Step();
            var control = Find<VideoPlayerController>();
            var icon = control.toggleButton.GetComponent<Image>();
            // Before play, the current label reads "00:00/" and the total reads "01:35", a 95 s
            // clip.
            Assert.Equal("00:00/", control.timeDisplay.text);
            Assert.Equal("01:35", control.totalTimeDisplay.text);
            User.Click("toggleButton");
            Assert.Same(control.pauseSprite, icon.sprite);
            Player.Run(2.5f);
            // After 2.5 s the label shows "00:02/", so partial seconds are dropped rather than
            // rounded.
            Assert.Equal("00:02/", control.timeDisplay.text);
            User.Click("toggleButton");
            Assert.False(control.videoPlayer.isPlaying);
            Assert.Same(control.playSprite, icon.sprite);
            // Dragging to 60 sets the video time and the label in the same call, without waiting a
            // frame.
            User.Slide("videoSlider", 60f);
            Assert.Equal(60.0, control.videoPlayer.time);
            Assert.Equal("01:00/", control.timeDisplay.text);
        }

        [Fact] // J-A-28
        public void TheSliderStopsAtTheWholeSecondsAndAPressAfterTheEndRestartsTheVideo()
        {
            Start("VideoPlayerController");
            var control = Find<VideoPlayerController>();
            var icon = control.toggleButton.GetComponent<Image>();
            // A drag past the end clamps to 95.0, the clip length.
            User.Slide("videoSlider", 200f);
            Assert.Equal(95.0, control.videoPlayer.time);
            User.Click("toggleButton");
            // Pressing play at the end runs out within 1 s. The player then stops with the play
            // icon and a label of "01:35/".
            Player.Run(1f);
            Assert.False(control.videoPlayer.isPlaying);
            Assert.Same(control.playSprite, icon.sprite);
            Assert.Equal("01:35/", control.timeDisplay.text);
            // A press after the end restarts playback from 0.0 instead of staying at the end.
            User.Click("toggleButton");
            Assert.True(control.videoPlayer.isPlaying);
            Assert.Equal(0.0, control.videoPlayer.time);
        }

        [Fact] // J-A-29
        public void TheFiveSecondButtonsMoveTheSliderAndSeekTheVideoWithinItsEnds()
        {
            Start("VideoSliderController");
            var seek = Find<VideoSliderController>();
            var slider = (Slider)Get(seek, "controlSlider");
            var video = Find<Timeline>().GetComponent<VideoPlayer>();
            // One press moves the slider to 0.0625 and the video to about 5 s. Two backward
            // presses from there stop at 0 on both rather than going negative.
            User.Click("AddFiveSeconds");
            Assert.Equal(0.0625f, slider.value);
            Near(5.0, video.time);
            User.Click("SubtractFiveSeconds");
            User.Click("SubtractFiveSeconds");
            Assert.Equal(0f, slider.value);
            Assert.Equal(0.0, video.time);

            ((Text)Get(seek, "timerText")).text = "00:00";
            Player.Step();
            User.Click("AddFiveSeconds");
            Assert.Equal(0f, slider.value);
        }

        [Fact] // J-A-30
        public void TheTimelinePlaysPausesShowsItsTimeAndFollowsItsSlider()
        {
            Start("TimeLineController");
            var control = Find<TimeLineController>();
            var director = control.playableDirector;
            var slider = Find<TimeLineUI>().timelineSlider;
            var icon = control.toggleButton.GetComponent<Image>();
            // The toggle starts the director and swaps in the pause icon. A second press after 1 s
            // pauses it and restores the play icon.
            User.Click("toggleButton");
            Assert.Equal(PlayState.Playing, director.state);
            Assert.Same(control.pauseSprite, icon.sprite);
            Player.Run(1f);
            User.Click("toggleButton");
            Assert.Equal(PlayState.Paused, director.state);
            Assert.Same(control.playSprite, icon.sprite);
            // After a frame, the label shows the director time formatted with two decimals and the
            // slider equals the same time.
            Player.Step();
            Assert.Equal(director.time.ToString("F2"), control.timeDisplay.text);
            Assert.Equal((float)director.time, slider.value);
            Near(1.0, director.time, 0.05);
            // Dragging the slider seeks the director to exactly 4.0 and updates the label
            // immediately.
            User.Slide("timelineSlider", 4f);
            Assert.Equal(4.0, director.time);
            Assert.Equal("4.00", control.timeDisplay.text);
        }

        [Fact] // J-A-30
        public void AtItsEndTheTimelinePausesAPressRewindsItAndPlayingOutStopsIt()
        {
            Start("TimeLineController");
            var control = Find<TimeLineController>();
            var director = control.playableDirector;
            var icon = control.toggleButton.GetComponent<Image>();
            User.Click("toggleButton");
            // Dragging to 10 while playing leaves the director paused at 10.0 with the play icon.
            User.Slide("timelineSlider", 10f);
            Assert.Equal(PlayState.Paused, director.state);
            Assert.Equal(10.0, director.time);
            Assert.Same(control.playSprite, icon.sprite);
            // A press from that point rewinds to 0.0 and plays. Running 10.5 s then plays it out,
            // and it ends paused with the play icon.
            User.Click("toggleButton");
            Assert.Equal(PlayState.Playing, director.state);
            Assert.Equal(0.0, director.time);
            Player.Run(10.5f);
            Assert.Equal(PlayState.Paused, director.state);
            Assert.Same(control.playSprite, icon.sprite);
        }

        [Fact] // J-A-31
        public void TriggerPlaybackShowsTheIndicatorAndPlaysAfterTwoSecondsUntilTheTimelineStops()
        {
            Start("PlayableDirectorController");
            var trigger = Find<PlayableDirectorController>();
            Assert.False(trigger.playIndicator.activeSelf);
            // The trigger waits 2 s. At 1.9 s the indicator is still hidden and the director
            // paused, and by 2.1 s both are active.
            User.Click("TriggerPlayback");
            Player.Run(1.9f);
            Assert.False(trigger.playIndicator.activeSelf);
            Assert.Equal(PlayState.Paused, trigger.playableDirector.state);
            Player.Run(0.2f);
            Assert.True(trigger.playIndicator.activeSelf);
            Assert.Equal(PlayState.Playing, trigger.playableDirector.state);
            // By 5.3 s after the click, the indicator is hidden again and the director has paused.
            Player.Run(3.2f);
            Assert.False(trigger.playIndicator.activeSelf);
            Assert.Equal(PlayState.Paused, trigger.playableDirector.state);
        }

        [Fact] // J-A-27
        public void AVideoAskedForDuringADownloadDoesNotTakeTheFirstVideosBytes()
        {
            Start("CachVideoPlayer");
            // PlayVideo is called before the first frame, while the lesson download begun by Start
            // may still be pending. After one step, lesson.mp4 exists and no missing.mp4 was
            // written.
            Find<CachVideoPlayer>().PlayVideo(Server.Url + "/video/missing.mp4");
            Player.Step();
            Assert.True(File.Exists(Path.Combine(DataPath, "lesson.mp4")));
            Assert.False(File.Exists(Path.Combine(DataPath, "missing.mp4")));
        }
    }
}
