// The host: does Unity's part and nothing more. It names each scene's root components for the engine stand-in,
// opens the Login scene (Unity's first scene) and runs frames; the game's own start (EntryPoint) does the rest.
// It prints what the screen shows (the texts of the active scene) once the Lobby is up; with "play survival" or
// "play deathmatch" it then presses Battle and the mode, as a player would, and runs on into the Game scene.
using System;
using System.Linq;
using System.Reflection;
using GameCore.Infrastructures;
using GameCore.Infrastructures.MonoBehaviorStorages;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        private const float FrameTime = 1f / 30f;

        public static void Main(string[] args)
        {
            SceneManager.RegisterScene("Login", typeof(EntryPoint), typeof(LoginMonoBehaviorStorage));
            SceneManager.RegisterScene("Loading", typeof(LoadingMonoBehaviorStorage));
            SceneManager.RegisterScene("Lobby", typeof(LobbyMonoBehaviourStorage));
            SceneManager.RegisterScene("Game", typeof(GameMonoBehaviorStorage));
            SceneManager.RegisterScene("PolygonGame", typeof(GameMonoBehaviorStorage));

            SceneManager.LoadScene("Login");
            RunFrames(300, () => SceneManager.GetActiveScene().name == "Lobby");
            RunFrames(30, () => false);
            PrintScreen();

            if (args.Length == 2 && args[0] == "play")
            {
                var storage = UnityEngine.Object.FindObjectOfType<LobbyMonoBehaviourStorage>();
                Press(storage.MainMenuView, "_battleGameButton");
                Press(storage.SelectModeView, $"_{args[1]}Button");
                RunFrames(300, () => SceneManager.GetActiveScene().name == "Game");
                RunFrames(150, () => false);
                PrintScreen();
            }
        }

        private static void RunFrames(int count, Func<bool> done)
        {
            for (int frame = 0; frame < count && !done(); frame++)
            {
                Engine.Tick(FrameTime);
            }
        }

        private static void Press(MonoBehaviour view, string button)
        {
            Debug.Log($"Host: the player presses {view.name}/{button}");
            var field = view.GetType().GetField(button, BindingFlags.Instance | BindingFlags.NonPublic);
            ((Button)field.GetValue(view)).onClick.Invoke();
        }

        private static void PrintScreen()
        {
            Console.WriteLine($"Host: scene '{SceneManager.GetActiveScene().name}' shows:");
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text)))
            {
                Console.WriteLine($"  {text.transform.parent?.name}/{text.name}: {text.text}");
            }
        }
    }
}
