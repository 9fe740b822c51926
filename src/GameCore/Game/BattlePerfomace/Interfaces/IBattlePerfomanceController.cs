/*
 * Updatable contract that starts performance counting and reports average and minimum FPS, and
 * average and maximum ping.
 */
using General.Interfaces;

namespace GameCore.Game.BattlePerfomace.Interfaces
{
    public interface IBattlePerfomanceController : IUpdatable
    {
        void StartPerfomanceCounting();
        int GetAverageFps();
        int GetMinFps();
        int GetAveragePing();
        int GetMaxPing();
    }
}
