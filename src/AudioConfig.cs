/*
 * Asset that holds a background music clip and a list of type-to-clip sound entries used for audio
 * lookups.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AudioConfig", menuName = "WellaLio/Audio Config")]
public class AudioConfig : ScriptableObject
{
    [Header("Background Music")]
    public AudioClip bgm;

    [Header("Effects & Short Sounds")]
    public List<SoundEntry> soundEntries;

    [System.Serializable]
    public class SoundEntry
    {
        public SoundType type;
        public AudioClip clip;
    }
    /// <summary>
    /// Linear search in list order, so with duplicate types the earliest entry wins; returns null
    /// when no entry matches.
    /// </summary>
    public AudioClip GetClip(SoundType type)
    {
        foreach (var e in soundEntries)
        {
            if (e.type == type)
                return e.clip;
        }
        return null;
    }
}
