using UnityEngine;

//after a delay turns its object in place from edge-on to facing the viewer along a curve; the owner
//advances it with CustomUpdate
public class RotateInPlaceWithCurve : MonoBehaviour
{
    public Vector3 invisibleEulerAngles = new Vector3(90, 0, 0);
    public Vector3 visibleEulerAngles;
    public AnimationCurve rotationCurve;
    public float appearingDuration = 0.8f;

    bool rotating;
    float delayLeft;
    float timePassed;

    public void rotateToVisibility(float delay, bool nearlyNewRecord, bool newRecord = false)
    {
        transform.localEulerAngles = invisibleEulerAngles;
        rotating = true;
        delayLeft = delay;
        timePassed = 0;
    }

    public void CustomUpdate()
    {
        if (!rotating)
        {
            return;
        }
        if (delayLeft > 0)
        {
            delayLeft -= GlobalData.getRealTimePassed();
            return;
        }
        timePassed += GlobalData.getRealTimePassed();
        rotating = timePassed < appearingDuration;
        float progress = rotating ? rotationCurve.Evaluate(timePassed / appearingDuration) : 1;
        transform.localEulerAngles = invisibleEulerAngles + (visibleEulerAngles - invisibleEulerAngles) * progress;
    }
}
