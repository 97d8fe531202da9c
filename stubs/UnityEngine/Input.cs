/*
 * Stand-in for the game engine (UnityEngine): time, touch and key input, saved preferences and
 * the browser. The start sets the touches and keys for the next frame; preferences live in a file
 * (the PLAYERPREFS environment variable names another one); a URL that is opened is printed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float time;
    }

    public struct Touch
    {
        public Vector2 deltaPosition;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        /// <summary>The fingers on the screen in the next frame; the start sets them.</summary>
        public static List<Touch> touches = new List<Touch>();
        /// <summary>The key released in the next frame; the start sets it, and a frame clears it.</summary>
        public static KeyCode keyUp;

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyUp(KeyCode key) { return keyUp == key; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "village-playerprefs.txt");
            }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] pair = line.Split('=');
                            values[pair[0]] = int.Parse(pair[1]);
                        }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { int v; return Values.TryGetValue(key, out v) ? v : 0; }
        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("[Browser] " + url); }
    }
}
