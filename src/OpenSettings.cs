/*
 * Clicking this object opens the settings screen through Game.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenSettings : MonoBehaviour
{
    public GameObject Camera;
    private void OnMouseDown()
    {
        Camera.GetComponent<Game>().ShowSettings();
    }
}
