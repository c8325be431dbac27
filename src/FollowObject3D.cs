using UnityEngine;

/// <summary>
/// Camera that moves to a new position over a set time, then eases toward its target position,
/// always looking at the object it follows.
/// </summary>
public class FollowObject3D : MonoBehaviour
{
    public Transform objectToFollow;
    public Transform myTargetPosition;
    public float followSpeed = 5;

    private Vector3 startPosition;
    private Transform newPosition;
    private float changeTime;
    private float changeT = 1;

    public void GoToNewTarget(Transform newObjectToFollow, Transform camPosition, float positionChangeTime)
    {
        objectToFollow = newObjectToFollow;
        newPosition = camPosition;
        changeTime = positionChangeTime;
        startPosition = transform.position;
        changeT = 0;
    }

    void LateUpdate()
    {
        if (!objectToFollow)
            return;

        if (changeT < 1)
        {
            // Goes from where the camera was to the new position in changeTime seconds.
            changeT += Time.deltaTime / changeTime;
            transform.position = Vector3.Lerp(startPosition, newPosition.position, changeT);
        }
        else if (myTargetPosition)
        {
            transform.position = Vector3.Lerp(transform.position, myTargetPosition.position, followSpeed * Time.deltaTime);
        }
        transform.LookAt(objectToFollow);
    }
}
