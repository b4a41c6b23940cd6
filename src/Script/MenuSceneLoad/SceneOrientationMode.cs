/*
 * On start, locks the screen to landscape by forcing LandscapeLeft, disabling both portrait
 * autorotations and allowing either landscape side.
 */
using UnityEngine;

namespace Script.MenuSceneLoad
{
    public class SceneOrientationMode : MonoBehaviour
    {
        [System.Obsolete("Obsolete")]
        private void Start()
        {
            EnforceLandscapeMode();
        }
        [System.Obsolete("Obsolete")]
        private void EnforceLandscapeMode()
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;

            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;

            // Assigned again after the autorotate flags change, so LandscapeLeft is the final
            // orientation.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }
}
