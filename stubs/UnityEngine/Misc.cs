// Stand-in for Unity's Debug, Application, Resources, TextAsset and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Every LogError and every exception caught by the loop.</summary>
        public static List<string> errors = new List<string>();

        public static void Log(object a_message) => Console.WriteLine(a_message);
        public static void Log(object a_message, Object a_context) => Log(a_message);
        public static void LogWarning(object a_message) => Console.WriteLine("Warning: " + a_message);
        public static void LogWarning(object a_message, Object a_context) => LogWarning(a_message);
        public static void LogError(object a_message)
        {
            errors.Add(a_message?.ToString() ?? "Null");
            Console.WriteLine("Error: " + a_message);
        }
        public static void LogError(object a_message, Object a_context) => LogError(a_message);
        public static void LogException(Exception a_exception) => _Exception(a_exception);

        /// <summary>Logs an exception as an error, without the engine's reflection frames.</summary>
        internal static void _Exception(Exception a_exception)
        {
            var lines = new List<string> { a_exception.GetType().Name + ": " + a_exception.Message };
            foreach (string l in (a_exception.StackTrace ?? "").Split('\n'))
                if (!l.Contains(" System.Reflection.") && !l.Contains(" InvokeStub_") && !l.Contains(" UnityEngine.MonoBehaviour._Send")) lines.Add(l.TrimEnd());
            LogError(string.Join("\n", lines));
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always "1.0" in this stub, while Unity returns the version set in the project's player
        /// settings.
        /// </summary>
        public static string version => "1.0";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void Quit() { EngineLoop.quitRequested = true; }
        public static void OpenURL(string a_url) => Console.WriteLine("OpenURL: " + a_url);
    }

    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset() : this("") { }
        public TextAsset(string a_text) { _text = a_text; }
        public string text => _text;
        public override string ToString() => _text;
    }

    public static class Resources
    {
        /// <summary>A TextAsset from the Resources folder beside the build output (any extension).</summary>
        public static Object Load(string a_path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", a_path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) };
            return null;
        }

        public static T Load<T>(string a_path) where T : Object => Load(a_path) as T;
    }

    public struct LayerMask
    {
        static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>Unity's built-in layers; any other name gets the next free layer from 8 on.</summary>
        public static int NameToLayer(string a_name)
        {
            if (string.IsNullOrEmpty(a_name)) return -1;
            int i = s_names.IndexOf(a_name);
            if (i >= 0) return i;
            // A name not yet known is added as a new layer here, so the first one gets 8, while
            // Unity returns -1 for any name not defined in the project's layer settings.
            if (s_names.Count >= 32) return -1;
            s_names.Add(a_name);
            return s_names.Count - 1;
        }
    }
}
