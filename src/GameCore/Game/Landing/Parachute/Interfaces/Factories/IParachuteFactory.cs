/*
 * Declares parachute creation with one overload for a bot and one for a player, each returning an
 * IParachuteController.
 */
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;

namespace GameCore.Game.Landing.Parachute.Interfaces.Factories
{
    public interface IParachuteFactory
    {
        IParachuteController CreateParachute(IBot bot);
        IParachuteController CreateParachute(IPlayer player);
    }
}
