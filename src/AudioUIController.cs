/*
 * Connects the audio settings widgets to the shared AudioManager instance. The slider drives
 * master volume and the sound icon. The SFX button toggles the icon, snaps the slider to full or
 * zero and toggles SFX mute. The BGM button toggles music mute and asks ButtonColorControll to
 * recolour. All wiring happens once in Start, and only if both the slider and
 * AudioManager.Instance exist.
 */
using Script.Audio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles UI interactions for music, sound, and volume sliders.
/// Controls AudioManager values and sync visual reflection.
/// </summary>
public class AudioUIController : MonoBehaviour
{
    [Header("UI Buttons")] [SerializeField]
    private Button bgmButton;

    [SerializeField] private Button sfxButton;

    [Header("UI Sliders")] [SerializeField]
    private Slider slider;

    [Header("UI IMAGE")] [SerializeField] private Sprite onImage;
    [SerializeField] private Sprite offImage;
    [SerializeField] private Image soundButtonImage;
    [SerializeField] private ButtonColorControll buttonColorControll;

    private bool _isSelected;
    private AudioManager audioManager;

    private void Start()
    {
        audioManager = AudioManager.Instance;

        // When either one is missing, no slider or button listeners are added, so every control
        // here stays inert.
        if (!slider || audioManager == null)
            return;

        slider.onValueChanged.RemoveAllListeners();
        slider.minValue = 0;
        slider.onValueChanged.AddListener(UpdateSoundUI);


        sfxButton.onClick.RemoveAllListeners();
        bgmButton.onClick.RemoveAllListeners();


        if (sfxButton)
            sfxButton.onClick.AddListener(OnButtonImageChanged);


        if (bgmButton)
            bgmButton.onClick.AddListener(BgButtonController);
    }

    private void OnButtonImageChanged()
    {
        if (!soundButtonImage) return;
        _isSelected = !_isSelected;
        soundButtonImage.sprite = _isSelected ? onImage : offImage;
        // Assigning a different value fires the slider's onValueChanged, so UpdateSoundUI also
        // runs and sets master volume to 1 or 0 before SFX mute is toggled.
        slider.value = _isSelected ? 1 : 0;
        audioManager.MuteUnmuteSfx();
    }

    private void UpdateSoundUI(float value)
    {
        audioManager.SetMasterVolume(value);

        if (!soundButtonImage) return;
        // A value of 0 shows offImage, and any positive value, such as 0.3, shows onImage.
        soundButtonImage.sprite = value <= 0 ? offImage : onImage;
    }

    private void BgButtonController()
    {
        audioManager.MuteUnmuteBGM();
        buttonColorControll.OnButtonColorChanged();
    }
}
