// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip as plain state; no sound is played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public bool LoadAudioData() => true;

        public bool UnloadAudioData() => true;
    }

    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public enum AudioSourceCurveType
    {
        CustomRolloff
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_SpatialBlend;
        [SerializeField] private float m_DopplerLevel = 1f;
        [SerializeField] private AudioRolloffMode m_RolloffMode;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }

        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

        public bool loop { get => m_Loop; set => m_Loop = value; }

        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }

        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = value; }

        public float dopplerLevel { get => m_DopplerLevel; set => m_DopplerLevel = value; }

        public AudioRolloffMode rolloffMode { get => m_RolloffMode; set => m_RolloffMode = value; }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve)
        {
        }
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }

        public float time { get; set; }

        public float value { get; set; }
    }

    // Keys with flat tangents, as Keyframe(time, value) makes them: a smooth step between neighbouring keys.
    [System.Serializable]
    public class AnimationCurve
    {
        public AnimationCurve() : this(new Keyframe[0])
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        private readonly Keyframe[] keys;

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time > keys[i].time) continue;
                float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t * t * (3f - 2f * t);
            }
            return keys[keys.Length - 1].value;
        }
    }
}
