using UnityEngine;

//a cover on a player-select row that turns away after a delay and so uncovers the row; it turns towards
//the side of the screen where the row's touch button is
public class SimpleTurner : MonoBehaviour
{
    public float turningDuration = 0.25f;

    float direction = 1;
    Vector3 restingEulerAngles;
    bool restingEulerAnglesKnown;
    bool turning;
    float delayLeft;
    float timePassed;

    public void setupTurningDirectionForTouchButton(int buttonId)
    {
        //buttons 0 to 5 lie along one half of the screen's rim, 6 to 11 along the other
        direction = buttonId < 6 ? 1 : -1;
    }

    public void disappear(float delay)
    {
        if (!restingEulerAnglesKnown)
        {
            restingEulerAngles = transform.localEulerAngles;
            restingEulerAnglesKnown = true;
        }
        gameObject.SetActive(true);
        transform.localEulerAngles = restingEulerAngles;
        turning = true;
        delayLeft = delay;
        timePassed = 0;
    }

    void Update()
    {
        if (!turning)
        {
            return;
        }
        if (delayLeft > 0)
        {
            delayLeft -= Time.deltaTime;
            return;
        }
        timePassed += Time.deltaTime;
        transform.localEulerAngles = restingEulerAngles + new Vector3(90 * direction * Mathf.Min(timePassed / turningDuration, 1), 0, 0);
        if (timePassed >= turningDuration)
        {
            turning = false;
            gameObject.SetActive(false);
        }
    }
}
