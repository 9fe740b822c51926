/*
 * Exposes the login scene's FPS display, which LoginInfrastructure toggles.
 */
using Unity;
using UnityEngine;

namespace GameCore.Infrastructures.MonoBehaviorStorages
{
    public class LoginMonoBehaviorStorage : MonoBehaviour
    {
        public FPSDisplay FpsDisplay;
    }
}
