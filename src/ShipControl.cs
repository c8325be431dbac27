/*
 * Switches between named control positions, each with a camera target and a set of objects to
 * show. GoToControlPosition walks every entry: matching ones turn their objects on and retarget
 * the main camera's FollowObject3D, and all others turn their objects off. Start selects "Ship" as
 * the initial position.
 */
using UnityEngine;

public class ShipControl : MonoBehaviour
{
    public ControlPosition[] controlPositions;
    /// <summary>
    /// Must match a controlName in controlPositions; with no match every position is deactivated
    /// and the camera is not moved.
    /// </summary>
    private string currentPosition = "Ship";

    [System.Serializable]
    public class ControlPosition
    {
        public string controlName;
        public Transform objectToFollow;
        public Transform camPosition;
        public float cameraSpeed;
        public GameObject[] objectsToActivate;
        public float positionChangeTime = 1;
    }

    private void Start()
    {
        GoToControlPosition(currentPosition);
    }

    private void Update()
    {
    }

    public void GoToControlPosition(string positionName)
    {
        for (int i = 0; i < controlPositions.Length; i++)
        {
            // If several entries share the name, each is activated in turn and the camera ends on
            // the last one.
            if (controlPositions[i].controlName == positionName)
            {
                ActivatePosition(i);
            }
            else
            {
                DeactivatePosition(i);
            }
        }
    }

    void ActivatePosition(int pos_index)
    {
        FollowObject3D myCamScript = Camera.main.GetComponent<FollowObject3D>();
        myCamScript.objectToFollow = controlPositions[pos_index].objectToFollow;
        myCamScript.myTargetPosition = controlPositions[pos_index].camPosition;
        myCamScript.followSpeed = controlPositions[pos_index].cameraSpeed;

        myCamScript.GoToNewTarget(controlPositions[pos_index].objectToFollow,controlPositions[pos_index].camPosition,controlPositions[pos_index].positionChangeTime);
        for (int i = 0; i < controlPositions[pos_index].objectsToActivate.Length; i++)
        {
            controlPositions[pos_index].objectsToActivate[i].SetActive(true);
        }
    }

    void DeactivatePosition(int pos_index)
    {
        for (int i = 0; i < controlPositions[pos_index].objectsToActivate.Length; i++)
        {
            controlPositions[pos_index].objectsToActivate[i].SetActive(false);
        }
    }
    
}
