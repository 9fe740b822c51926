/*
 * Builds a bot's parts for deathmatch, survival, or polygon with a named skin.
 */
namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotBuilder
    {
        void BuildDetmatchBot(IBot bot);
        void BuildSurvivalBot(IBot bot);
        void BuildPolygonBot(IBot bot, string skinName);
    }
}
