// Stand-in for UnityEngine's Input and immediate-mode GUI (the engine is not available here): the
// host's commands press keys, hold and move the finger (reported as mouse button 0, as the engine
// does for the first touch), and click OnGUI buttons by their text.
namespace UnityEngine
{
    public enum KeyCode { None, Escape, Return, Space }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }

        public static bool GetMouseButton(int button) { return button == 0 && Host.mouseHeld; }

        public static Vector3 mousePosition { get { return Host.mousePosition; } }
    }

    public static class GUI
    {
        public static Color color = Color.white;

        public static string TextField(Rect position, string text) { return text; }

        /// <summary>True in the frame the host clicks the button with this text.</summary>
        public static bool Button(Rect position, string text)
        {
            if (text != Host.guiClick)
            {
                return false;
            }
            Host.guiClicked = true;
            return true;
        }
    }
}
