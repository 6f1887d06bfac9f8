// Stand-in for UnityEngine's Application, Debug and AndroidJavaClass (the engine and the Android
// plugins behind it are not available here): what leaves the game is printed to the host's output.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, OSXEditor, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, whatever the machine, unlike Unity, which reports the
        /// platform the game runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }

        public static void LoadLevel(string name) { Host.LoadLevel(name); }
        public static void Quit() { Host.Out.WriteLine("quit"); Host.Quit(); }
        /// <summary>
        /// Only prints the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Host.Out.WriteLine("open url: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Out.WriteLine(message); }
        public static void LogWarning(object message) { Host.Out.WriteLine("warning: " + message); }
        public static void LogError(object message) { Host.Out.WriteLine("error: " + message); }
    }

    /// <summary>A service stand-in: prints each static call with its class, method and arguments.</summary>
    public class AndroidJavaClass : IDisposable
    {
        private readonly string mClassName;

        public AndroidJavaClass(string className) { mClassName = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Host.Out.WriteLine("android: " + mClassName + "." + methodName + "(" + string.Join(", ", args.Select(a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")");
        }

        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
