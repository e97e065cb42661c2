/*
 * Clicking this object returns from settings to the main screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Back : MonoBehaviour
{
    public GameObject Camera;
    private void OnMouseDown()
    {
        Camera.GetComponent<Game>().ShowMainScene();
    }
}
