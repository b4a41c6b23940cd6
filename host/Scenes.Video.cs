using Biology.BIOF_CHA_02;
using TMPro;
using Unity.VideoHelper;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Host
{
    /// <summary>Scenes for the video and timeline players: the caching video player, the biology video with its play button,
    /// time labels and seek slider, the video helper's ±5 s buttons, the timeline with its play button, time and slider, and
    /// the delayed timeline trigger. (The chapter's YouTube panel is part of the chapter frame.)</summary>
    public static partial class Scenes
    {
        static partial void AddVideo()
        {
            Add("CachVideoPlayer", () =>
            {
                Basics();
                new GameObject("CachVideoPlayer").AddComponent<CachVideoPlayer>().videoURL = Backend + "/video/lesson.mp4";
            });
            foreach (var name in new[] { "VideoPlayerController", "VideoPlayerUI" }) Add(name, BiologyVideo);
            Add("VideoSliderController", () =>
            {
                var canvas = Basics();
                var seek = Ui("VideoSliderController", canvas).AddComponent<VideoSliderController>();
                var timeline = Ui("Timeline", seek.transform).AddComponent<Timeline>();
                Wiring.Set(timeline, "videoPlayer", Clip(timeline.gameObject, 80));
                Wiring.Set(seek, "Timeline", timeline);
                Part<Text>(seek, "timerText", seek.transform).text = "01:20";
                Part<Button>(null, "AddFiveSeconds", seek.transform).onClick.AddListener(seek.AddFiveSeconds);
                Part<Button>(null, "SubtractFiveSeconds", seek.transform).onClick.AddListener(seek.SubtractFiveSeconds);
            });
            foreach (var name in new[] { "TimeLineController", "TimeLineUI" }) Add(name, TimelinePlayer);
            Add("PlayableDirectorController", () =>
            {
                var canvas = Basics();
                var trigger = new GameObject("PlayableDirectorController").AddComponent<PlayableDirectorController>();
                trigger.playableDirector = Director(trigger.gameObject, 3);
                trigger.playIndicator = Ui("playIndicator", canvas, typeof(Image));
                Part<Button>(null, "TriggerPlayback", canvas).onClick.AddListener(trigger.TriggerPlayback);
            });
        }

        /// <summary>The biology video: a clip of 95.7 s that does not play on its own, its play/pause button, the time
        /// labels, and the seek slider wired to the slider script.</summary>
        static void BiologyVideo()
        {
            var canvas = Basics();
            var control = Ui("VideoPlayerController", canvas).AddComponent<VideoPlayerController>();
            control.videoPlayer = Clip(control.gameObject, 95.7);
            PlayButton(control, control.TogglePlayPause);
            Part<TextMeshProUGUI>(control, "timeDisplay", control.transform);
            Part<TextMeshProUGUI>(control, "totalTimeDisplay", control.transform);
            var ui = Ui("VideoPlayerUI", canvas).AddComponent<VideoPlayerUI>();
            ui.videoControl = control;
            Part<Slider>(ui, "videoSlider", ui.transform).onValueChanged.AddListener(_ => ui.OnSliderValueChanged());
        }

        /// <summary>A 10 s timeline with its play/pause button and time, and its slider over 0..10 s wired to the slider script.</summary>
        static void TimelinePlayer()
        {
            var canvas = Basics();
            var control = Ui("TimeLineController", canvas).AddComponent<TimeLineController>();
            control.playableDirector = Director(new GameObject("Timeline"), 10);
            PlayButton(control, control.TogglePlayPause);
            Part<TextMeshProUGUI>(control, "timeDisplay", control.transform);
            var ui = Ui("TimeLineUI", canvas).AddComponent<TimeLineUI>();
            ui.timelineControl = control;
            var slider = Part<Slider>(ui, "timelineSlider", ui.transform);
            slider.maxValue = 10f;
            slider.onValueChanged.AddListener(_ => ui.OnSliderValueChanged());
        }

        /// <summary>The script's toggleButton showing its playSprite, and its pauseSprite; a click calls the toggle.</summary>
        static void PlayButton(MonoBehaviour script, UnityEngine.Events.UnityAction toggle)
        {
            var play = new Sprite { name = "play" };
            Wiring.Set(script, "playSprite", play);
            Wiring.Set(script, "pauseSprite", new Sprite { name = "pause" });
            var button = Part<Button>(script, "toggleButton", script.transform);
            button.GetComponent<Image>().sprite = play;
            button.onClick.AddListener(toggle);
        }

        static VideoPlayer Clip(GameObject owner, double seconds)
        {
            var video = owner.AddComponent<VideoPlayer>();
            video.playOnAwake = false;
            video.clip = new VideoClip(seconds);
            return video;
        }

        static PlayableDirector Director(GameObject owner, double seconds)
        {
            var asset = ScriptableObject.CreateInstance<TimelineAsset>();
            asset.fixedDuration = seconds;
            var director = owner.AddComponent<PlayableDirector>();
            director.playableAsset = asset;
            return director;
        }
    }
}
