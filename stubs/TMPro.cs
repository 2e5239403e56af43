// Stand-in for the TextMesh Pro package (TMPro): a text holds its string and nothing is drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
