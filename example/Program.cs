using System.Globalization;
using UnityEngine;

namespace Example
{
    // The start: plays the Unity player's part. It registers the game's scenes, loads scene 0 and runs
    // frames at 60 per second of game time for the seconds given (default 10).
    public static class Program
    {
        public static void Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
            GameScenes.Setup();
            Host.LoadScene(0);
            Host.Run(seconds);
            Host.Log.WriteLine("[Host] Ran " + seconds + " s of game time in scene " + Host.ActiveSceneIndex + " (" + Host.ActiveSceneName + ")");
        }
    }
}
