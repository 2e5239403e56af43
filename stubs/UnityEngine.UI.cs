// Stand-in for Unity's UI package (UnityEngine.UI): only the members that the scripts call.
namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Image : Component
    {
        public float fillAmount = 1f;
    }
}
