// Stand-in for the Unity engine: immediate-mode GUI without drawing. Every button drawn in an
// OnGUI pass is listed in Engine.GuiLabels; Button(label) is true once after Engine.PressGui(label).
namespace UnityEngine
{
    public static class GUILayout
    {
        public static bool Button(string text)
        {
            return Engine.GuiButton(text);
        }
    }
}
