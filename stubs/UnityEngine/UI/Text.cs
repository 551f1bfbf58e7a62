// Stand-in for the Unity engine: UnityEngine.UI.Text, a component holding a string, not drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        private string textValue = string.Empty;

        public virtual string text
        {
            get { return textValue; }
            set { textValue = value; }
        }
    }
}
