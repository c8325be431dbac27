using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        /// <summary>
        /// Offset along the surface normal, not along world up.
        /// </summary>
        public float surfaceOffset = 1.5f; // We'll position the target just above the hit point.

        void Update()
        {
            // See if there has been a left-click this frame
            if (!Input.GetMouseButtonDown(0))
                return;

            // Create a ray from a point on-screen based on the mouse's location
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // See if that ray intersects with any colliders in the scene
            RaycastHit hit;
            // With no hit, the object stays where it was.
            if (!Physics.Raycast(ray, out hit))
                return;

            // Move this object to just above the hit point
            transform.position = hit.point + (hit.normal * surfaceOffset);

            // SendMessage reaches every component on setTargetOn. By default, a missing SetTarget
            // receiver logs an error.
            if (setTargetOn != null)
                setTargetOn.SendMessage("SetTarget", transform);
        }
    }
}
