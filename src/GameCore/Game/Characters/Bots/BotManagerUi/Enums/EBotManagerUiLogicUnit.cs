/*
 * Commands for the bot manager UI: adding, removing, counting bots, button states and translation.
 */
namespace GameCore.Game.Characters.Bots.BotManagerUi.Enums
{
    public enum EBotManagerUiLogicUnit
    {
        AddBot,
        RemoveBot,
        RemoveAllBots,
        SetNumberOfBots,
        SetButtonsActiveState,
        SetTranslator,
        Retranslate
    }
}
