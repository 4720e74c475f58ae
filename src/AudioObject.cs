using UnityEngine;

/// <summary>
/// One clip with its own playback settings, created as an asset.
/// </summary>
[CreateAssetMenu(menuName = "EngineAssets/System/Audio/AudioObject")]
public class AudioObject : ScriptableObject
{
    public AudioClip clip;
    public SoundObjectSettings settings;
}
