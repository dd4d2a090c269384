// Stand-in for UnityEngine.Application and RuntimePlatform: the persistent folder that the host sets, the
// platform (this machine, not a phone), Quit (which sends OnApplicationQuit) and OpenURL (recorded and
// printed, not opened).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();

        public static string persistentDataPath
        {
            get
            {
                System.IO.Directory.CreateDirectory(Host.PersistentDataPath);
                return Host.PersistentDataPath;
            }
        }

        public static void Quit()
        {
            quitRequested = true;
            Host.Broadcast("OnApplicationQuit");
        }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Host.Log.WriteLine("[Host] OpenURL " + url);
        }
    }
}
