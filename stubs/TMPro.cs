// Stand-in for TextMesh Pro (TMPro): a UI text that holds its text and font size.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36;
    }
}
