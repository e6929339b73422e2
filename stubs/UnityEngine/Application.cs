// Stand-in for the Unity engine: UnityEngine.Application, only the members the game calls.
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        static string _persistent;

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>A writable folder, created on first use; the setter is stand-in only.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(_persistent ?? Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName;
            set => _persistent = value;
        }

        /// <summary>Stand-in only: set by Quit so that the host can stop.</summary>
        public static bool IsQuitting { get; internal set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            IsQuitting = true;
        }
    }
}
