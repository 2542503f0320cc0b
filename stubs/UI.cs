// Stand-in for Unity's UI (UnityEngine.UI): images and texts hold what the game sets on them;
// nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        /// <summary>The height of one line of text, in canvas units.</summary>
        private const float LineHeight = 40f;

        public string text { get; set; } = string.Empty;

        /// <summary>Counted from the text's lines.</summary>
        public float preferredHeight { get { return text.Split('\n').Length * LineHeight; } }
    }
}
