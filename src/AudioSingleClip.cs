/// <summary>
/// On Awake, gets a source from the global AudioManager at this position and plays soundObject.
/// </summary>
public class AudioSingleClip : ObjectAudioController
{
    public AudioObject soundObject;
    CustomAudioSource source = null;

    protected override void Awake()
    {
        base.Awake();

        source = GlobalDataContainer.It.audioManager.CreateAudioSource(transformCached.position);
        source.Play(soundObject);
    }
}
