/// <summary>
/// Nine named states, from Oscillation to WaveFront, with Oscillation as the default.
/// </summary>
public enum WaveAndEnergyStates
{
    Oscillation, Oscillation_Time, Frequency, Amplitude, Phase, Wavelength, WaveVelocity, AngularFrequency,
    WaveFront
}
