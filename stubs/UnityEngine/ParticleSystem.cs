// Stand-in for UnityEngine.ParticleSystem: no particles are made; it keeps whether it is playing (from the
// start, as "play on awake", until stopped), and Play/Stop reach the particle systems below it too.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] bool m_PlayOnAwake = true;
        bool told;
        bool playing;

        public bool isPlaying
        {
            get { return gameObject.InScene && gameObject.activeInHierarchy && (told ? playing : m_PlayOnAwake); }
        }

        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.Set(true);
            }
        }

        public void Stop(bool withChildren = true)
        {
            if (!withChildren)
            {
                Set(false);
                return;
            }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.Set(false);
            }
        }

        void Set(bool play)
        {
            told = true;
            playing = play;
        }
    }
}
