// Stand-in for Unity's UI (UnityEngine.UI): components that hold what would be drawn - a colour,
// a sprite, a text - without drawing it.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        /// <summary>Placeholder art has no size of its own, so the rect keeps its size.</summary>
        public void SetNativeSize()
        {
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
