// Stand-in for Unity's UnityEngine.UI: the Text label.
namespace UnityEngine.UI;

public class Text : Behaviour {
    public string text = "";
    public RectTransform rectTransform = new ();
}
