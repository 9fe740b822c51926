using System;
using UnityEngine;

namespace General.AudioController.Interfaces
{
    /// <summary>
    /// Every AudioSource taken with GetAudioSource is meant to be given back through
    /// ReturnAudioSource. Volumes default to 1.
    /// </summary>
    public interface IAudioController : IDisposable
    {
        void Initialize(string soundsPath, int audioSourcesCount, string commonSoundsPath = "Sounds/Common");
        void PlayOneSound(string soundName, float volume = 1f);
        AudioSource GetAudioSource(string soundName, float volume = 1f);
        void ReturnAudioSource(AudioSource audioSource);
        void PlayMusic(string musicName, float volume = 1f, bool loop = true);
        void SetMusicVolume(float volume);
        void SetSoundsVolume(float volume);
    }
}
