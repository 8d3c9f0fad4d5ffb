/*
 * Keeps a ball moving at a constant speed in the XY plane. CustomStart launches it in a random
 * direction, and FixedUpdateCustom, called by the controller on each physics step, rescales the
 * Rigidbody velocity back to speed.
 */
using System;
using UnityEngine;

public class BouncingBall : MonoBehaviour {
    private BouncingBallGraphic graphic;
    public float speed;
    public float maxXPosition;
    public float maxYPosition;

    private Vector3 lastVelocity = Vector3.zero;

    public void CustomStart()
    {
        graphic = GetComponentInChildren<BouncingBallGraphic>();
        graphic.CustomStart();
        // Each component is random in [-1, 1]. Normalizing before scaling makes the launch speed
        // equal to speed in any direction.
        Vector3 direction = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0);
        GetComponent<Rigidbody>().velocity = direction.normalized * speed;
    }

    void Update () {
        
    }

    internal void FixedUpdateCustom()
    {
        // If the ball has stopped, it gets back the velocity from the previous step, so a
        // collision that zeroes its velocity does not halt it.
        if(GetComponent<Rigidbody>().velocity.magnitude <= 0f)
        {
            GetComponent<Rigidbody>().velocity = lastVelocity;
        }
        GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * speed;
        lastVelocity = GetComponent<Rigidbody>().velocity;
    }
}
