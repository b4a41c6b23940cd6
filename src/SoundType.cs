/// <summary>
/// Eighteen named sound cues, from interface clicks and narration to scene effects.
/// </summary>
public enum SoundType
{
    Click,
    Correct,
    Wrong,
    Hover,
    Narration1,
    Narration2,
    Narration3,
    Car,
    CarCrash,
    Train,
    Pump,
    Space,
    River,
    Ocean,
    Spring,
    Shoot,
    Kick,
    Rain
}
