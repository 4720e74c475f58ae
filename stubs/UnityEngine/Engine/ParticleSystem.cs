// Stand-in for Unity (UnityEngine): ParticleSystem — play state only, no particles.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }
}
