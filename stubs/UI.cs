// Stand-in for Unity's UI and text (UnityEngine.UI, TMPro): an image's colour and a text, kept for
// the host to read; nothing is drawn. Written for this project's scripts; it is not the engine.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
