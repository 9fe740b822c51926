/*
 * Keeps a name-keyed cache of audio clips loaded from two resource folders, a fixed pool of
 * AudioSource objects under one parent GameObject, and one separate source for music. Initialize
 * must run first, because it fills the cache and builds the pool. Short sounds play as one-shots
 * on the first idle pooled source. GetAudioSource instead takes a source out of the pool until
 * ReturnAudioSource resets it and puts it back. Effective volume is the category volume
 * (SoundsVolume or MusicVolume) times the per-call volume, and both category volumes start at 0
 * until their setters are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using General.AudioController.Interfaces;
using General.ResourceProviders.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

namespace General.AudioController.Controllers
{
    public class AudioController : IAudioController, IDisposable
    {
        private readonly IResourceProvider _resourceProvider;
        private readonly IDictionary<string, AudioClip> _audioClips;
        /// <summary>
        /// Every pooled source, kept here even while it is lent out; the music source is never
        /// added.
        /// </summary>
        private readonly IList<AudioSource> _allAudioSources;
        /// <summary>
        /// Sources currently available to the pool; GetAudioSource removes from it and
        /// ReturnAudioSource adds back.
        /// </summary>
        private readonly IList<AudioSource> _internalAudioSources;

        private AudioSource _musicAudioSource;
        private int _audioSourcesCount;
        /// <summary>
        /// Per-track multiplier from the last PlayMusic call, kept so SetMusicVolume can rescale
        /// the playing track.
        /// </summary>
        private float _musicVolume;
        private GameObject _parentSoundsObject;

        public AudioController(
            IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
            _audioClips = new Dictionary<string, AudioClip>();
            _allAudioSources = new List<AudioSource>();
            _internalAudioSources = new List<AudioSource>();
        }

        public float MusicVolume { get; private set; }
        public float SoundsVolume { get; private set; }
        public float CurrentMusicVolume => _musicAudioSource != null ? _musicAudioSource.volume : 0;

        public void Initialize(
            string soundsPath,
            int audioSourcesCount,
            string commonSoundsPath = "Sounds/Common")
        {
            _audioSourcesCount = audioSourcesCount;

            LoadClips(soundsPath);
            // Common clips load second, so on a name clash the common clip replaces the one from
            // soundsPath in the cache.
            LoadClips(commonSoundsPath);

            CreateAudioSources();
        }

        private void LoadClips(string path)
        {
            var soundClips = _resourceProvider.LoadAssets<AudioClip>(path);

            foreach (var soundClip in soundClips)
            {
                soundClip.LoadAudioData();
                // Keyed by clip name, so the indexer overwrites any earlier clip with the same
                // name instead of throwing.
                _audioClips[soundClip.name] = soundClip;
            }
        }

        private void CreateAudioSources()
        {
            // The parent must exist before any CreateAudioSource call, which parents each new
            // object to it.
            _parentSoundsObject = new GameObject("Audio sources");

            for (var i = 0; i < _audioSourcesCount; i++)
            {
                var newAudioSource = CreateAudioSource();

                _internalAudioSources.Add(newAudioSource);
                _allAudioSources.Add(newAudioSource);
            }

            // Created after the loop and kept out of both lists, so pool lookups, StopAllSounds
            // and SetSoundsVolume never touch it.
            _musicAudioSource = CreateAudioSource();
        }

        private AudioSource CreateAudioSource()
        {
            var newAudioSourceObject = new GameObject("AudioSource");
            var newAudioSource = newAudioSourceObject.AddComponent<AudioSource>();
            newAudioSource.playOnAwake = false;
            newAudioSourceObject.transform.SetParent(_parentSoundsObject.transform);

            return newAudioSource;
        }

        public void PlayOneSound(string soundName, float volume = 1f)
        {
            PlaySound(soundName, volume);
        }

        public AudioSource GetAudioSource(string soundName, float volume = 1f)
        {
            // Takes the first idle pooled source and assigns its clip without playing it. The
            // source is removed from the pool so PlaySound cannot reuse it, and the caller must
            // hand it back through ReturnAudioSource. Null is returned with a logged error if no
            // source is idle or the clip name is unknown; in the unknown-clip case the source
            // stays in the pool.
            var audioSource = _internalAudioSources.FirstOrDefault(s => !s.isPlaying);

            if (audioSource != null)
            {
                if (_audioClips.ContainsKey(soundName))
                {
                    audioSource.volume = SoundsVolume * volume;
                    audioSource.clip = _audioClips[soundName];
                    _internalAudioSources.Remove(audioSource);
                    return audioSource;
                }
                else
                {
                    Debug.LogError(string.Format("Warning. audio clip {0} - not found.", soundName));
                    return null;
                }
            }
            else
            {
                Debug.LogError("Warning. Free audio source not found.");
                return null;
            }
        }

        private AudioSource PlaySound(string soundName, float volume)
        {
            // The source stays in the pool and counts as busy only while isPlaying is true.
            // Example: SoundsVolume 0.8 and volume 0.5 give a source volume of 0.4.
            var audioSource = _internalAudioSources.FirstOrDefault(s => !s.isPlaying);

            if (audioSource != null)
            {
                if (_audioClips.ContainsKey(soundName))
                {
                    audioSource.volume = SoundsVolume * volume;
                    audioSource.PlayOneShot(_audioClips[soundName]);
                    return audioSource;
                }
                else
                {
                    Debug.LogError(string.Format("Warning. audio clip {0} - not found.", soundName));
                    return null;
                }
            }
            else
            {
                Debug.LogError("Warning. Free audio source not found.");
                return null;
            }
        }

        public void ReturnAudioSource(AudioSource audioSource)
        {
            // Resets everything a borrower may have changed (playback, loop, clip, parent,
            // position, rolloff) so the source behaves like a fresh pool member.
            audioSource.Stop();
            audioSource.loop = false;
            audioSource.clip = null;
            audioSource.transform.SetParent(_parentSoundsObject.transform);
            audioSource.transform.position = _parentSoundsObject.transform.position;
            audioSource.rolloffMode = AudioRolloffMode.Logarithmic;
            _internalAudioSources.Add(audioSource);
        }

        public void PlayMusic(string musicName, float volume = 1f, bool loop = true)
        {
            // An unknown name is ignored silently, and any current track keeps playing.
            if (_audioClips.ContainsKey(musicName))
            {
                _musicVolume = volume;
                _musicAudioSource.clip = _audioClips[musicName];
                _musicAudioSource.volume = MusicVolume * volume;
                _musicAudioSource.loop = loop;
                _musicAudioSource.Play();
            }
        }

        public void SetMusicVolume(float volume)
        {
            MusicVolume = volume;

            if (_musicAudioSource != null)
            {
                // Example: PlayMusic with volume 0.5, then SetMusicVolume(0.6), gives 0.3. Before
                // any PlayMusic, _musicVolume is 0, so the result is 0.
                _musicAudioSource.volume = MusicVolume * _musicVolume;
            }
        }

        public void SetSoundsVolume(float volume)
        {
            SoundsVolume = volume;

            // Writes the raw value, not a product, onto every pooled source, including lent-out
            // ones. The next PlaySound or GetAudioSource call overwrites it with SoundsVolume
            // times its own volume.
            foreach (var audioSource in _allAudioSources)
            {
                if (audioSource != null)
                {
                    if (audioSource != _musicAudioSource)
                    {
                        audioSource.volume = volume;
                    }
                }
            }
        }

        public void StopMusic()
        {
            // Requires Initialize to have created the music source.
            _musicAudioSource.Stop();
        }

        public void StopAllSounds()
        {
            // Only sources still in the pool are stopped; lent-out sources and the music keep
            // playing.
            foreach (var internalAudioSource in _internalAudioSources)
            {
                internalAudioSource.Stop();
            }
        }

        public void Dispose()
        {
            foreach (var audioClip in _audioClips)
            {
                // Releases the sample data that LoadClips loaded for each cached clip.
                audioClip.Value.UnloadAudioData();
            }

            foreach (var audioSource in _allAudioSources)
            {
                Object.Destroy(audioSource?.gameObject);
            }

            _audioClips.Clear();
            _allAudioSources.Clear();
            _internalAudioSources.Clear();
        }
    }
}
