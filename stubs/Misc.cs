// Stand-in for the small UnityEngine types the scripts call (attributes, enums, Debug, Random,
// Application, GUIUtility, WaitForSeconds): Unity is not here.
using System;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Random
    {
        static System.Random _random = new System.Random();

        /// <summary>
        /// min inclusive, max exclusive.
        /// </summary>
        public static int Range(int min, int max)
        {
            return _random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The working directory unless the host sets it.
        /// </summary>
        public static string persistentDataPath = Environment.CurrentDirectory;

        /// <summary>
        /// Stands in for the platform's link handler: writes the address to standard output.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL " + url);
        }

        /// <summary>
        /// Like the Unity editor, does not end the process.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Kept in memory, standing in for the system clipboard.
        /// </summary>
        public static string systemCopyBuffer = "";
    }
}
