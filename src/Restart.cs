/*
 * Clicking starts a round: Game enables play first, then SpawnBalls creates the balls.
 */
using UnityEngine;
using UnityEngine.UI;

public class Restart : MonoBehaviour
{
    public GameObject Camera;
    private void OnMouseDown()
    {
        Camera.GetComponent<Game>().PrepareToGame();
        Camera.GetComponent<SpawnBalls>().Start();
    }
}
