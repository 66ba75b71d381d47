// Stand-in for the Unity engine, which does not run here: its clock, input, log, resources and yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double clock;

        public static float time => (float)clock;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { UpArrow, DownArrow }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            // An axis that was never set gives 0 here, unlike Unity, which throws an
            // ArgumentException for an axis name not set up in its input settings.
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        // The host's part: what the mouse and the keyboard would give.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Resources
    {
        // An AudioClip from Resources/<path>.wav beside the program, read from its PCM WAV header.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (!File.Exists(file))
            {
                return null;
            }
            using BinaryReader reader = new BinaryReader(File.OpenRead(file));
            reader.ReadBytes(12);
            AudioClip clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            int bytesPerSample = 1;
            while (true)
            {
                string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
                int size = reader.ReadInt32();
                if (chunk == "data")
                {
                    clip.samples = size / bytesPerSample;
                    return clip;
                }
                byte[] body = reader.ReadBytes(size + size % 2);
                if (chunk == "fmt ")
                {
                    clip.frequency = BitConverter.ToInt32(body, 4);
                    bytesPerSample = BitConverter.ToInt16(body, 2) * BitConverter.ToInt16(body, 14) / 8;
                }
            }
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public class AsyncOperation
    {
        internal int sceneBuildIndex;

        public bool isDone { get; internal set; }
    }
}
