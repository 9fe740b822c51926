/*
 * Sets up game audio: it loads the sound folders, applies the music and sound volumes from
 * SharedData and starts the game music. After that it re-applies both volumes whenever SharedData
 * changes, until Dispose unsubscribes.
 */
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Shared;
using General.AudioController.Interfaces;

namespace GameCore.Game.EntitiesBuilders.Builders
{
    public class AudioControllerBuilder : IAudioControllerBuilder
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
            _audioController.Initialize("Sounds/Game", 20, "Sounds/Common");
            _audioController.SetMusicVolume(_sharedData.MusicVolume);
            _audioController.SetSoundsVolume(_sharedData.SoundVolume);
            _audioController.PlayMusic("GameMusic", 0.5f, true);

            // Subscribed after the first volume set, so later settings changes keep the controller
            // in step.
            _sharedData.OnChange += OnChangeSharedData;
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
