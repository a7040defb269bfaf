// Stand-in for the Unity engine's audio: sources, clips and the listener keep their state; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }
    }

    public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, panStereo;
        public bool loop, playOnAwake = true;
        public AudioVelocityUpdateMode velocityUpdateMode;
        bool m_Playing, m_Paused;
        float m_StartTime;

        /// <summary>The clip that last started, by Play or PlayOneShot.</summary>
        public AudioClip lastPlayed { get; private set; }

        void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && clip != null && (loop || Time.time - m_StartTime < clip.length); }
        }

        public override string ToString() { return isPlaying ? "playing " + clip.name : "audio"; }

        public void Play() { m_Playing = true; m_Paused = false; m_StartTime = Time.time; lastPlayed = clip; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
        /// <summary>
        /// volumeScale is ignored here, whereas Unity scales the one-shot's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastPlayed = clip; }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1f;
    }
}
