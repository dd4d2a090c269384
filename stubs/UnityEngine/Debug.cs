// Stand-in for UnityEngine.Debug: logs go to the host's output; errors are also kept for the host to read.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild = true;

        public static void Log(object message)
        {
            Host.Log.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Host.Log.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Host.Errors.Add(Convert.ToString(message));
            Host.Log.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Host.Errors.Add(exception.ToString());
            Host.Exceptions.Add(exception);
            Host.Log.WriteLine("Exception: " + exception);
        }
    }
}
