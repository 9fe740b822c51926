/*
 * Per-frame crosshair hit feedback with an initialize call and a show call.
 */
using General.Interfaces;
namespace GameCore.Game.CrosshairHit.Interfaces
{
    public interface ICrosshairHitController : IUpdatable
    {
        void Inititalize();
        void ShowHitCrosshair();
    }
}
