// The host: does Unity's part and nothing more. It names each scene's root components for the engine stand-in,
// opens the Login scene (Unity's first scene) and runs frames; the game's own start (EntryPoint) does the rest.
using System;
using GameCore.Infrastructures;
using GameCore.Infrastructures.MonoBehaviorStorages;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 600;

            SceneManager.RegisterScene("Login", typeof(EntryPoint), typeof(LoginMonoBehaviorStorage));
            SceneManager.RegisterScene("Loading", typeof(LoadingMonoBehaviorStorage));
            SceneManager.RegisterScene("Lobby", typeof(LobbyMonoBehaviourStorage));
            SceneManager.RegisterScene("Game", typeof(GameMonoBehaviorStorage));
            SceneManager.RegisterScene("PolygonGame", typeof(GameMonoBehaviorStorage));

            SceneManager.LoadScene("Login");

            for (int frame = 0; frame < frames; frame++)
            {
                Engine.Tick(1f / 30f);
            }

            Console.WriteLine($"Host: ran {frames} frames, active scene: {SceneManager.GetActiveScene().name}");
        }
    }
}
