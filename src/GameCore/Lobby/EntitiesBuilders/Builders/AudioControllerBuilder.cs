/*
 * Applies the stored music and sound volumes to the lobby audio controller, keeps them in sync by
 * listening to SharedData.OnChange, and starts the lobby music. Dispose removes the listener, so
 * Build should run at most once per Dispose.
 */
using General.AudioController.Interfaces;
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using GameCore.Shared;
using System;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    internal class AudioControllerBuilder : IAudioControllerBuilder, IDisposable
    {
        private readonly IAudioController _audioController;
        private readonly SharedData _sharedData;

        public AudioControllerBuilder(IAudioController audioController, SharedData sharedData)
        {
            _audioController = audioController;
            _sharedData = sharedData;
        }

        public void Build()
        {
            _audioController.SetMusicVolume(_sharedData.MusicVolume);
            _audioController.SetSoundsVolume(_sharedData.SoundVolume);
            // Subscribing after the first volume write means the initial state and every later
            // change go through the same two setters.
            _sharedData.OnChange += OnChangeSharedData;
            _audioController.PlayMusic("LobbyMusic", 0.5f, true);
        }

        private void OnChangeSharedData()
        {
            _audioController.SetMusicVolume(_sharedData.MusicVolume);
            _audioController.SetSoundsVolume(_sharedData.SoundVolume);
        }

        public void Dispose()
        {
            _sharedData.OnChange -= OnChangeSharedData;
        }
    }
}
