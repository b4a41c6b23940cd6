/// <summary>
/// Two states, Free or Forced; Free is the default value.
/// </summary>
public enum FreeForceVibrationState
{
    Free,
    Forced
}
