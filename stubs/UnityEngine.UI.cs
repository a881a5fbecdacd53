// Stand-in for Unity's UI package (UnityEngine.UI), which no registry serves: plain components
// that hold what the game's scripts and example/ set and read.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Its text is shown in its text component, as in Unity.
    /// </summary>
    public class InputField : Component
    {
        public Text textComponent;

        public string text
        {
            get => textComponent.text;
            set => textComponent.text = value;
        }
    }
}
