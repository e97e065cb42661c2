/*
 * Moves a ball at constant speed inside bounds kept in Game's static fields, bouncing off the
 * edges while a round runs. Once movement stops, clicks decide the round: blue balls (status
 * "can-click") become "clicked", and clicking a green ball loses. Win scans balls named Ball_2,
 * Ball_4 and so on, and ChangeColors repaints every ball tagged "Ball" at once.
 */
using System;
using UnityEngine;

public class Ball : MonoBehaviour
{
    [SerializeField]
    private float angle;
    public string status;

    private float vx_float;
    private float vy_float;

    /// <summary>
    /// SpawnBalls calls this for both new and reused balls. Angle is in units of 256 per π radians,
    /// so 128 gives π/2 and, with speed 5, a velocity of (0, 5).
    /// </summary>
    public void Init(float angle, string status)
    {
        this.angle = angle;
        this.status = status;

        float speed = Game.BallSpeed;

        this.vx_float = (float)(Math.Cos(this.angle / 256 * Math.PI) * speed);

        this.vy_float = (float)(Math.Sin(this.angle / 256 * Math.PI) * speed);
    }

    // Update is called once per frame
    void Update()
    {
        // Movement freezes as soon as Game.Update ends the round by clearing isStart.
        if (!Game.isStart) {
            return;
        }

        // wall collision check

        if (transform.position.x >= Game.x_max && vx_float > 0)
        {
            // Flipping only while moving outward keeps a ball that has overshot the edge from
            // reversing again on the next frame.
            vx_float = -vx_float;
        }
        else if (transform.position.x <= -Game.x_max && vx_float < 0)
        {
            vx_float = -vx_float;
        }

        if (transform.position.y >= Game.y_max && vy_float > 0)
        {
            vy_float = -vy_float;
        }
        else if (transform.position.y <= -Game.y_max && vy_float < 0)
        {
            vy_float = -vy_float;
        }

        // Движемся по координатам 
        transform.position += new Vector3(vx_float * Time.deltaTime, vy_float * Time.deltaTime, 0);
    }

    private void OnMouseDown()
    {
        GameObject gameCamera = GameObject.Find("Main Camera");

        // Clicks count only after movement stops; before that the balls are still coloured. Once a win or loss
        // shows the main screen the round is decided, and clicks count again only in the next round.
        if (gameObject.tag == "Ball" && !Game.isStart && !gameCamera.GetComponent<Game>().MainScreen.activeSelf) {
            // A second click on the same ball is ignored.
            if (this.status == "clicked") return;

            if (this.status == "green")
            {
                // Clicking a green ball reveals all colours and ends the round as a loss.
                ChangeColors("turnOn");
                gameCamera.GetComponent<Game>().ShowPlayButton("Ошибка", false);
                return;
            }

            if (this.status == "can-click")
            {
                this.status = "clicked";
                if (Win())
                {
                    ChangeColors("turnOn");
                    gameCamera.GetComponent<Game>().ShowPlayButton("Вы выиграли", true);
                    // The next round spawns two more balls, one green and one blue, which keeps
                    // the odd/even pairing.
                    Game.NumberOfBalls += 2;
                }
                else
                {
                    // A correct pick that is not the last one turns only this ball blue.
                    gameObject.GetComponent<SpriteRenderer>().material.color = new Color(0f, 0f, 1f, 1f);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only if every even-numbered ball is "clicked". With NumberOfBalls 4 it checks
    /// Ball_2 and Ball_4, and with fewer than 2 the loop never runs and it returns true.
    /// </summary>
    public static bool Win()
    {
        bool res = true;
        for (int i = 2; i <= Game.NumberOfBalls; i += 2) {
            GameObject b = GameObject.Find("Ball_" + i);
            if (b.GetComponent<Ball>().status != "clicked") {
                res = false;
                break;
            }
        }
        return res;
    }

    public void ChangeColors(string mode)
    {
        Color greenColor = new Color(0.15f, 0.75f, 0.00f, 1f);
        Color blueColor = new Color(0f, 0f, 1f, 1f);
        Color darkColor = new Color(.25f, .25f, .25f, 1f);

        GameObject[] allBalls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject ball in allBalls)
        {
            string status = ball.GetComponent<Ball>().status;

            if (mode == "turnOff")
            {
                ball.GetComponent<SpriteRenderer>().material.color = darkColor;
            }
            else if (status == "green")
            {
                ball.GetComponent<SpriteRenderer>().material.color = greenColor;
            }
            else
            {
                ball.GetComponent<SpriteRenderer>().material.color = blueColor;
            }
        }
    }
}
