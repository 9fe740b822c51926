/*
 * Wires kill events into daily task progress and per-character statistics. Bind adds one handler
 * to OnKill, and each call adds another, so calling it twice would count everything twice. A kill
 * by the character from GetLocalCharacter advances the headshot, melee and game-mode tasks.
 * Separately, each involved character with IsLocal set has its kills, deaths or assists counter
 * raised. A null killer, victim or assist array skips both parts.
 */
using GameCore.Game.Characters.CharacterEvents.Interfaces;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using General.DailyTasks.General.Interfaces;
using General.DailyTasks.General.Enums;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Enums;

namespace GameCore.Game.Characters.CharacterEvents
{
    public class CharacterEventBinder : ICharacterEventsBinder
    {
        private readonly ICharacterEvents _characterEvents;
        private readonly IGameRoundController _gameRoundController;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        
        public CharacterEventBinder(ICharacterEvents characterEvents, IGameRoundController gameRoundController, ICharactersStorage charactersStorage, IDailyTasksProgressStorage dailyTasksProgressStorage)
        {
            _characterEvents = characterEvents;
            _gameRoundController = gameRoundController;
            _charactersStorage = charactersStorage;
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
        }

        public void Bind()
        {
            _characterEvents.OnKill += (killer, killed, assists, hitType, weaponType) =>
            {
                // Any null here aborts the whole handler, including the statistics updates.
                if (killer == null || killed == null || assists == null) return;

                // Daily tasks count only kills made by the character that GetLocalCharacter
                // returns. The statistics below use IsLocal instead, which BotSyncSender also sets
                // on bots when this client becomes master.
                if(killer == _charactersStorage.GetLocalCharacter())
                {
                    // The headshot and melee checks are independent and apply in every mode, so a
                    // melee headshot advances both tasks.
                    if (hitType == Avatars.Enums.EHitType.Headshot)
                    {
                        _dailyTasksProgressStorage.AddProgress(EDailyTasksType.MakeHeadshots, 1);
                    }

                    if(weaponType == EWeaponType.Melee)
                    {
                        _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithMelee, 1);
                    }

                    // Only Deathmatch and Survival add mode tasks; kills in any other mode add
                    // none here.
                    if (_gameRoundController.GetCurrentGameMode() == EGameMode.Deathmatch)
                    {
                        _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesInDeatmatch, 1);
                    }
                    else if (_gameRoundController.GetCurrentGameMode() == EGameMode.Survival)
                    {
                        _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesInBattleRoyale, 1);

                        // Weapon types not listed, such as Melee, add only the general Survival
                        // kill above.
                        switch (weaponType)
                        {
                            case EWeaponType.Pistol:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithPistolsInBatlleRoyale, 1);
                                break;
                            case EWeaponType.Shotgun:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithShotgunInBatlleRoyale, 1);
                                break;
                            case EWeaponType.Sniper:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWitchSniperRifleInBatlleRoyale, 1);
                                break;
                            case EWeaponType.Rifle:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithRifleInBatlleRoyale, 1);
                                break;
                            case EWeaponType.SubmashineGun:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithSubmashineGunInBatlleRoyale, 1);
                                break;
                            case EWeaponType.MashineGun:
                                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithMashineGunInBatlleRoyale, 1);
                                break;
                        }
                    }
                }

                // Only the client that owns a character raises its counter, so clients that do not
                // own it leave it alone.
                if (killer.IsLocal)
                {
                    killer.StatisticContainer.SetKills(killer.StatisticContainer.Kills + 1);
                }

                if (killed.IsLocal)
                {
                    killed.StatisticContainer.SetDeaths(killed.StatisticContainer.Deaths + 1);
                }

                // Null entries are skipped, and an empty array adds nothing.
                foreach (var assist in assists)
                {
                    if(assist != null && assist.IsLocal)
                    {
                        assist.StatisticContainer.SetAssists(assist.StatisticContainer.Assists + 1);
                    }
                }
            };
        }
    }
}
