// Stand-in for TextMeshPro (TMPro): a UI text with its colour, nothing drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
