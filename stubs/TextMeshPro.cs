// Stand-in for TextMeshPro: the text and the input field that Game uses, holding their text without rendering it.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new(1, 1, 1, 1);
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public readonly UnityEvent onEndEdit = new();
    }
}
