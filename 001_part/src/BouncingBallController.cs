/*
 * Spawns numberOfBalls bouncing balls by cloning initialBall under this object and starting each
 * one. Its own FixedUpdate then drives every ball's per-step speed correction; Unity runs Start,
 * which fills the list, before the first FixedUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class BouncingBallController : MonoBehaviour {
    public BouncingBall initialBall;
    private List<BouncingBall> balls;

    public int numberOfBalls = 10;

    // Use this for initialization
    void Start () {
        CustomStart();
    }
    void CustomStart()
    {
        Debug.Log("start");
        balls = new List<BouncingBall>();
        balls.Add(initialBall);
        initialBall.CustomStart();

        // Starts at 1 because initialBall already counts as the first ball; with the default of 10
        // this makes 9 clones.
        for (int i = 1; i < numberOfBalls; i++)
        {
            GameObject go = (GameObject)Instantiate(initialBall.gameObject);
            go.transform.parent = transform;
            go.transform.localPosition = initialBall.transform.localPosition;
            go.transform.localScale = initialBall.transform.localScale;
            BouncingBall newBall = go.GetComponent<BouncingBall>();
            // Each clone runs CustomStart itself, so it picks its own random direction and colour.
            newBall.CustomStart();
            balls.Add(newBall);
        }

    }
    void FixedUpdate()
    {
        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].FixedUpdateCustom();
        }
    }
}
