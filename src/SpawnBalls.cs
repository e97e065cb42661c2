/*
 * Spawns or reuses balls named Ball_1 to Ball_N, one per frame, giving each a random direction.
 * Even numbers become clickable blue balls and odd numbers green ones. A ball that already exists
 * under a name is reinitialised in place rather than duplicated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnBalls : MonoBehaviour
{
    public GameObject Ball;
    private GameObject newBall;
    private int _number;
    public void Start()
    {
        // Unity also calls Start at scene load, when isStart is false, so nothing spawns until
        // Restart calls it after PrepareToGame.
        if (!Game.isStart)
        {
            return;
        }
        this._number = 1;
        StartCoroutine(WorkWithBalls());
    }

    IEnumerator WorkWithBalls()
    {
        while (_number <= Game.NumberOfBalls)
        {
            // create the ball
            newBall = GameObject.Find("Ball_" + _number);

            if (newBall == null)
            {
                // Start positions are random within x −2..2 and y −4..4.
                newBall = Instantiate(Ball, new Vector2(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-4f, 4f)), Quaternion.identity);
                newBall.name = "Ball_" + _number;
                // Range 0..257 maps to roughly 0 to π radians in Ball.Init, so balls start moving
                // sideways or upward.
                float angle = UnityEngine.Random.Range(0f, 257f);
                
                
                if (_number % 2 == 0)
                {
                    newBall.GetComponent<SpriteRenderer>().material.color = new Color(0f, 0f, 1f, 1f);
                    // Blue balls get sorting order 2 and draw above sprites with a lower order.
                    newBall.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    newBall.GetComponent<Ball>().Init(angle, "can-click");
                } else
                {
                    newBall.GetComponent<SpriteRenderer>().material.color = new Color(0.15f, 0.75f, 0.00f, 1f);
                    newBall.GetComponent<Ball>().Init(angle, "green");
                }
            }
            else
            {
                
                float angle = UnityEngine.Random.Range(0f, 257f);
                if (_number % 2 == 0)
                {
                    newBall.GetComponent<Ball>().Init(angle, "can-click");                    
                }
                else
                {
                    newBall.GetComponent<Ball>().Init(angle, "green");
                }
            }

            _number += 1;

            yield return null;

        }
    }
}
