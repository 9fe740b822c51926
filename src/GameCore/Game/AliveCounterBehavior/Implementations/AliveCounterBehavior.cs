/*
 * Counts living characters by keeping a list of alive characters in step with the CurrentAlive
 * counter. Initialize subscribes to the character storage and starts a two-second timer.
 * Characters added after that are tracked through their spawn and die events. When CustomUpdate
 * runs the timer down, it scans all stored characters once, and removing a character from the
 * storage also drops it from the count.
 */
using System.Collections.Generic;
using General.Interfaces;
using GameCore.Game.AliveCounterBehavior.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;

namespace GameCore.Game.AliveCounterBehavior.Implementations
{
    public class AliveCounterBehavior:IAliveCounterBehavior, IUpdatable
    {
        private const float AliveCharactersCountTimerDelay = 2f;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IList<ICharacter> _aliveCharacters;
        /// <summary>
        /// Nullable so the delayed scan runs only once: null means the scan has already run or
        /// Initialize has not been called.
        /// </summary>
        private float? _aliveTimerDelay;
        
        public int CurrentAlive { get; private set; }
        public AliveCounterBehavior(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
            _aliveCharacters = new List<ICharacter>();
        }
        
        public void Initialize()
        {
            _aliveTimerDelay = AliveCharactersCountTimerDelay;
            _charactersStorage.OnAddCharacter += OnAddCharacter;
            _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;
        }
        
        private void StartAliveCharactersCountCalculating()
        {
            foreach (var character in _charactersStorage.GetCharacters())
            {
                // This reads as IsLive || (IsLocal && !IsBot), so the local non-bot character
                // counts as alive even when its model is not live.
                if (character.Model.IsLive || character.IsLocal && !character.IsBot)
                {
                    AddToAliveCharactersList(character);
                }
            }
        }
        
        private void OnAddCharacter(ICharacter character)
        {
            character.OnSpawn += () => AddToAliveCharactersList(character);
            // Each spawn or die only changes the count through the guarded add and remove methods
            // below.
            character.OnDie += () => RemoveFromAliveCharactersList(character);
        }

        private void OnRemoveCharacter(ICharacter character)
        {
            RemoveFromAliveCharactersList(character);
        }
        
        private void AddToAliveCharactersList(ICharacter character)
        {
            // The Contains check stops a character from being counted twice when both the scan and
            // OnSpawn add it.
            if (!_aliveCharacters.Contains(character))
            {
                _aliveCharacters.Add(character);
                CurrentAlive++;
            }
        }
        
        private void RemoveFromAliveCharactersList(ICharacter character)
        {
            if (_aliveCharacters.Contains(character))
            {
                _aliveCharacters.Remove(character);
                CurrentAlive--;
            }
        }
        
        public void CustomUpdate(float deltaTime)
        {
            if (_aliveTimerDelay.HasValue)
            {
                _aliveTimerDelay -= deltaTime;
                // With 0.5 s frames, the two-second delay reaches 0 on the fourth update and the
                // scan runs.
                if (_aliveTimerDelay <= 0)
                {
                    _aliveTimerDelay = null;
                    StartAliveCharactersCountCalculating();
                }
            }
        }
    }
}
