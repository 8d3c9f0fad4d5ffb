using System.Collections.Generic;
using UnityEngine;

//the avatar that circles around this object's centre on a menu screen, followed by its trail components;
//avatar and trail are children of this object. It circles only while its screen rests, and while the
//screen moves in or out the trail keeps its distance to the avatar.
public class CircleAvatar : MonoBehaviour
{
    public static float avatarScaleFactor = 0.5f;
    public static float screenHeightInWorldUnits = 500;

    public GameObject avatar;
    public List<OpticalFollowingTrailComponent> trailComponents = new List<OpticalFollowingTrailComponent>();
    public Color32 color;
    public float radius = 150;
    public float startAngle = 90;
    public float degreesPerSecond = 60;
    public float degreesBetweenTrailComponents = 8;

    float angle;
    bool moving;

    public void StartCustom()
    {
        for (int i = 0; i < trailComponents.Count; i++)
        {
            trailComponents[i].initializeFirstOneInMenu(color);
        }
        ResetForAppearingStartPosition();
    }

    public void ResetForAppearingStartPosition()
    {
        moving = false;
        angle = startAngle;
        placeAvatar();
        for (int i = 0; i < trailComponents.Count; i++)
        {
            float trailAngle = trailComponentAngle(i);
            trailComponents[i].takeInitialPosition(pointOnCircle(trailAngle), headingAt(trailAngle), avatar.transform.localPosition);
        }
    }

    public void stopMoving()
    {
        moving = false;
        for (int i = 0; i < trailComponents.Count; i++)
        {
            trailComponents[i].stopMoving();
        }
    }

    public void adjustDistanceToCenter()
    {
        for (int i = 0; i < trailComponents.Count; i++)
        {
            trailComponents[i].adjustDistanceToCenter(1);
        }
    }

    public void moveAgain()
    {
        moving = true;
    }

    public void UpdateCustom()
    {
        if (moving)
        {
            angle += degreesPerSecond * Time.deltaTime;
            placeAvatar();
        }
    }

    public void FixedUpdateCustom(bool duringStart, bool trailFollows)
    {
        if (moving && trailFollows)
        {
            for (int i = 0; i < trailComponents.Count; i++)
            {
                float trailAngle = trailComponentAngle(i);
                trailComponents[i].followAndStartRotationInMenu(pointOnCircle(trailAngle), headingAt(trailAngle), duringStart);
            }
        }
    }

    //world units per second along the circle
    public float GetCurrentSpeed()
    {
        return moving ? degreesPerSecond * Mathf.PI / 180 * radius : 0;
    }

    void placeAvatar()
    {
        avatar.transform.localPosition = pointOnCircle(angle);
        avatar.transform.localEulerAngles = headingAt(angle);
    }

    float trailComponentAngle(int index)
    {
        return angle - (index + 1) * degreesBetweenTrailComponents;
    }

    Vector3 pointOnCircle(float degrees)
    {
        return Quaternion.Euler(0, 0, degrees) * new Vector3(radius, 0, 0);
    }

    Vector3 headingAt(float degrees)
    {
        return new Vector3(0, 0, degrees + 90);
    }
}
