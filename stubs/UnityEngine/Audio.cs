// Stand-in for the Unity engine, which does not run here: its audio, which keeps each source's place in its clip and plays nothing aloud.
namespace UnityEngine.Audio
{
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; internal set; }
        public int frequency { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        private double position;
        private float level = 1;

        public AudioClip clip;
        public bool playOnAwake;
        public float maxDistance;
        public float minDistance;
        public bool loop;
        public float dopplerLevel;
        public float spatialBlend;
        public float pitch = 1;

        public float volume
        {
            get => level;
            set => level = Mathf.Clamp(value, 0, 1);
        }

        public int timeSamples
        {
            get => (int)position;
            set => position = value;
        }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal void Advance(float deltaTime)
        {
            position += clip.frequency * pitch * deltaTime;
            // Reaching the end stops and rewinds the source even when loop is set, unlike Unity,
            // where a looping source goes on from the start.
            if (position >= clip.samples)
            {
                isPlaying = false;
                position = 0;
            }
        }
    }

    public enum AudioReverbPreset { User }

    public class AudioReverbZone : Behaviour
    {
        public AudioReverbPreset reverbPreset;
        public float minDistance;
        public float maxDistance;
        public float decayHFRatio;
        public float decayTime;
        public int reverb;
        public int reflections;
        public float reflectionsDelay;
    }
}
