// Stand-in for TextMeshPro (TMPro), which can't be had here: a UI text that keeps what it is set to.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
