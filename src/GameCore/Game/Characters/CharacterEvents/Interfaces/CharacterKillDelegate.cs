using System.Collections.Generic;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Weapons.Enums;

namespace GameCore.Game.Characters.CharacterEvents.Interfaces
{
    /// <summary>
    /// Делегат для события убийства персонажа.
    /// </summary>
    /// <param name="killer">Кто убил персонажа.</param>
    /// <param name="killed">Кого убили.</param>
    /// <param name="assists">Ассистировавшие, получившие очки за помощь в убийстве.</param>
    /// <param name="hitType">Тип попадания.</param>
    /// <param name="weaponType">Тип оружия, убившего персонажа.</param>
    public delegate void CharacterKillDelegate(
        GameCore.Game.Characters.Interfaces.ICharacter killer,
        GameCore.Game.Characters.Interfaces.ICharacter killed,
        IEnumerable<GameCore.Game.Characters.Interfaces.ICharacter> assists,
        EHitType hitType,
        EWeaponType weaponType);
}
