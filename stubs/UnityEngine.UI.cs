// Stand-in for Unity's UI (UnityEngine.UI), not Unity itself: Text, Image and RawImage with only
// the members the game calls. Nothing is drawn; the start prints visible texts and sprites.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class RawImage : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}
