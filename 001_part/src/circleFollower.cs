using UnityEngine;

public interface circleFollower
{
    void followInCircle(Vector3 pos);

    void goToPositionInCircleImmediately(Vector3 pos);

    void startToFollowInCircle(CircleLeader leader);
}
