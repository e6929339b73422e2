using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Does the host's part that Unity would do: registers the scenes, loads the first one (or the one given)
    /// and runs frames, printing the log and each scene that becomes active.
    /// Usage: Example [scene] [seconds]
    /// </summary>
    public static class Program
    {
        private const float FrameTime = 1f / 60f;

        public static void Main(string[] args)
        {
            var first = args.Length > 0 ? args[0] : "LogoScene";
            var seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 20f;
            FrontEndScenes.RegisterAll();
            SceneManager.LoadScene(first);
            var scene = "";
            for (var frame = 0; frame * FrameTime < seconds && !Application.IsQuitting; frame++)
            {
                Engine.Step(FrameTime);
                if (SceneManager.GetActiveScene().name == scene)
                {
                    continue;
                }
                scene = SceneManager.GetActiveScene().name;
                Console.WriteLine($"[{frame * FrameTime:0.00} s] Scene {scene} is active");
                if (frame == 0 && scene == "Level1")
                {
                    LevelScene.Script();
                }
            }
        }
    }
}
