/*
 * Clicking a size marker tagged Ball5, Ball6 or Ball7 sets the ball size to 0.5, 0.6 or 0.7. Game
 * then recolours the markers, recomputes the bounds and saves the size.
 */
using UnityEngine;

public class ChangeSize : MonoBehaviour
{
    private void OnMouseDown()
    {
        if (gameObject.tag == "Ball5")
        {
            Game.BallSize = .5f;
        } else if(gameObject.tag == "Ball6")
        {
            Game.BallSize = .6f;
        } else if (gameObject.tag == "Ball7")
        {
            Game.BallSize = .7f;
        }
        GameObject gameCamera = GameObject.Find("Main Camera");
        gameCamera.GetComponent<Game>().ChangeColorSettingBalls();
    }
}
