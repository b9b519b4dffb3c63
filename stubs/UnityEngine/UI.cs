// Stand-in for Unity's UI components (UnityEngine.UI): plain state holders, nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }
    public class Image : Graphic { public Sprite sprite; }
    public class Text : Graphic { public string text = ""; }
    public class Button : MonoBehaviour { public bool interactable = true; }
    public class InputField : MonoBehaviour { public string text = ""; }
    public class ScrollRect : MonoBehaviour
    {
        public bool moving;
        public void StopMovement() { moving = false; }
    }
}
