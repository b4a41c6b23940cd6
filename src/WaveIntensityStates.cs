/// <summary>
/// Nine named states, from Description to MediumVelocity, with Description as default.
/// </summary>
public enum WaveIntensityStates
{
    Description, SoundIntensity, SourceAmplitude, SourceSize, SourceListenerDistance, SourceFrequency,
    MediumDensity, PreResonantObject, MediumVelocity
}
