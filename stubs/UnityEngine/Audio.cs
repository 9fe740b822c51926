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

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }

        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

        public bool loop { get => m_Loop; set => m_Loop = value; }

        public bool playOnAwake { get; set; }

        public float spatialBlend { get; set; }

        public float dopplerLevel { get; set; }

        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop. In Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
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
        }
    }

    // Only handed to AudioSource.SetCustomCurve, which plays nothing: the keys are not kept.
    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys)
        {
        }
    }
}
