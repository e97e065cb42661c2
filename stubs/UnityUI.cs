// Stand-in for Unity UI: a button whose click event runs when its object is clicked.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public readonly UnityEvent onClick = new();

        void OnMouseDown() => onClick.Invoke();
    }
}
