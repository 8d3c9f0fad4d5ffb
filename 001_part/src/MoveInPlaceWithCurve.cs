using System;
using UnityEngine;

//slides its object between an invisible and a visible local position along a curve; the owner advances it
//with CustomUpdate. A slide out ends with the object switched off.
public class MoveInPlaceWithCurve : MonoBehaviour
{
    public enum InPlaceState
    {
        invisible,
        appearing,
        visible,
        disappearing
    }

    public Vector3 visiblePosition;
    public Vector3 invisiblePosition;
    public AnimationCurve movementCurve;
    public float movementDuration = 0.5f;
    public InPlaceState state;

    //raised once whenever a slide has ended
    public event Action MovementStoppedEventHandler;

    Vector3 startPosition;
    float delayLeft;
    float timePassed;

    public void moveToVisiblePosition(float delay)
    {
        gameObject.SetActive(true);
        transform.localPosition = invisiblePosition;
        startMoving(InPlaceState.appearing, delay);
    }

    public void moveToInvisiblePosition()
    {
        startMoving(InPlaceState.disappearing, 0);
    }

    void startMoving(InPlaceState newState, float delay)
    {
        startPosition = transform.localPosition;
        state = newState;
        delayLeft = delay;
        timePassed = 0;
    }

    public void putAtVisiblePositionImmediately()
    {
        gameObject.SetActive(true);
        transform.localPosition = visiblePosition;
        state = InPlaceState.visible;
    }

    public void Hide()
    {
        transform.localPosition = invisiblePosition;
        state = InPlaceState.invisible;
        gameObject.SetActive(false);
    }

    public bool IsVisible()
    {
        return state == InPlaceState.appearing || state == InPlaceState.visible;
    }

    public bool IsDisappearing()
    {
        return state == InPlaceState.disappearing;
    }

    public void CustomUpdate()
    {
        if (state != InPlaceState.appearing && state != InPlaceState.disappearing)
        {
            return;
        }
        if (delayLeft > 0)
        {
            delayLeft -= GlobalData.getRealTimePassed();
            return;
        }
        timePassed += GlobalData.getRealTimePassed();
        Vector3 target = state == InPlaceState.appearing ? visiblePosition : invisiblePosition;
        if (timePassed < movementDuration)
        {
            transform.localPosition = startPosition + (target - startPosition) * movementCurve.Evaluate(timePassed / movementDuration);
            return;
        }
        transform.localPosition = target;
        if (state == InPlaceState.disappearing)
        {
            state = InPlaceState.invisible;
            gameObject.SetActive(false);
        }
        else
        {
            state = InPlaceState.visible;
        }
        if (MovementStoppedEventHandler != null)
        {
            MovementStoppedEventHandler();
        }
    }
}
