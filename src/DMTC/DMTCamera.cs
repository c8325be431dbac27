/*
 * Frames every tracked target in one camera view while keeping the camera's pitch and yaw about a
 * chosen world axis. Targets come from a static list that tracker components fill and, if enabled,
 * from a tag search run each frame. Update reorients the camera when the axis changes and
 * refreshes the horizontal field of view when the aspect changes. It then applies mouse-drag
 * input, rebuilds the rotation from pitch and yaw, and moves the camera back along its forward
 * until all targets fit. In play mode this is written to a helper transform that FixedUpdate eases
 * the real camera toward; in the editor it is written to the camera directly.
 */
using UnityEngine;
using System.Collections.Generic;
using DMTCProperties;

namespace DMTC
{
    /// <summary>
    /// ExecuteInEditMode lets Update frame targets in the editor too, where it works on the
    /// camera's own transform.
    /// </summary>
    [DisallowMultipleComponent, ExecuteInEditMode]
    public class DMTCamera : MonoBehaviour
    {
        /// <summary>
        /// Turns on the Debug rays in SetPos and the gizmo box in OnDrawGizmos.
        /// </summary>
        [Header("DEBUGGING")]
        [SerializeField]
        private bool m_isDebugging;

        /// <summary>
        /// Size of the rectangle that encloses all buffered targets on the far plane; SetPos sets
        /// it and OnDrawGizmos draws it.
        /// </summary>
        private float m_planeHeight;
        private float m_planeWidth;

        #region INPUT PARAMETERS
        [Header("INPUT")]
        [SerializeField, Range(-89f, 89f)] private float m_pitch = 45f;
        /// <summary>
        /// Degrees around the axis's up, measured from its reference forward; CalculateMouseInput
        /// wraps it back toward -180..180.
        /// </summary>
        [SerializeField, Range(-179f, 180f)] private float m_yaw;

        [Tooltip("Set wether or not you can move the camera around with [alt + mouse input]")]
        [SerializeField]
        private bool m_mouseInput = true;

        /// <summary>
        /// Mouse positions from the previous and current CalculateMouseInput call; their difference
        /// drives yaw and pitch.
        /// </summary>
        private Vector3 m_lastMousePos;
        private Vector3 m_currentMousePos;

        [Tooltip("Sets the key required to push to move the camera with the mouse")]
        [SerializeField] private KeyCode m_mouseInputTriggerKey = KeyCode.LeftAlt;
        #endregion INPUT PARAMETERS

        #region CLAMPERS
        /// <summary>
        /// In the pitch limit below, x is the minimum and y the maximum pitch in degrees; Setup and
        /// SetCameraRotation clamp to it.
        /// </summary>
        [Header("CLAMPERS")]
        [Boundary(-89f, 89f, "PitchBoundary", "Set the camera's pitch boundary in degrees")]
        [SerializeField] private Vector2 m_camPitchBoundary = new Vector2(10f, 89f);

        /// <summary>
        /// x and y clamp how far SetPos places the camera back from the center of the framed
        /// rectangle.
        /// </summary>
        [Boundary(1f, 1000f, "DistanceBoundary", "Set the camera's distance boundary")]
        [SerializeField] private Vector2 m_zoomDistBoundary = new Vector2(15f, 500f);

        /// <summary>
        /// Added to each target's half-height and half-width on the far plane, so targets keep a
        /// margin from the frame edge.
        /// </summary>
        [Tooltip("How large the buffer is between each target and their projections"), Range(5f, 100f)]
        [SerializeField] private float m_baseBuffer = 10f;

        /// <summary>
        /// Multiplied by the fixed timestep to give the Lerp fraction in FixedUpdate; 12 × 0.02 s
        /// closes 24% of the remaining gap per step.
        /// </summary>
        [Tooltip("How quickly the camera moves"), Range(1f, 20f)]
        [SerializeField] private float m_moveSpeed = 12f;

        /// <summary>
        /// Same use for rotation: 30 × 0.02 s turns 60% of the remaining angle per step, and a
        /// product of 1 or more snaps straight to the target.
        /// </summary>
        [Tooltip("How quickly the camera rotates"), Range(1f, 40f)]
        [SerializeField]
        private float m_rotSpeed = 30f;

        #endregion CLAMPERS

        #region TRACKING STUFF
        /// <summary>
        /// When set, Update fetches every object with m_trackableTag once per frame.
        /// </summary>
        [Header("TRACKING")]
        [Tooltip("Choose whether or not to track by tags (this option is more expensive).")]
        [SerializeField]
        private bool m_trackTags = true;

        [Tooltip("Choose whether or not to track by scripts (DMTCTracker scripts on prefabs automatically get tracked by DMTC).")]
        [SerializeField]
        private bool m_trackScripts = true;

        [Tag(null, "The tag for targets to be tracked by the camera.")]
        [SerializeField]
        private string m_trackableTag = "Player";

        /// <summary>
        /// Shared by every DMTCamera instance; DMTTracker adds and removes its own object here on
        /// enable and disable.
        /// </summary>
        public static List<GameObject> m_scriptTrackedTargets = new List<GameObject>();
        /// <summary>
        /// Refreshed each Update; null when tag tracking is off, and SetPos reads it only when tag
        /// tracking is on.
        /// </summary>
        private GameObject[] m_tagTargets;
        #endregion TRACKING STUFF

        #region AXIS LOOKING
        [Header("AXIS ORIENTATION")]
        [Tooltip("Select the axis you want to orient your camera around (chooses which axis is up for the camera)")]
        [SerializeField] private Axis m_axis = Axis.Yaxis;
        /// <summary>
        /// Axis the transform was last oriented to; Setup compares it with m_axis to catch
        /// inspector changes.
        /// </summary>
        private Axis m_lastAxis;

        /// <summary>
        /// Pairs an up vector with the reference forward that yaw zero faces, for one axis choice.
        /// </summary>
        private struct Orientation
        {
            private Vector3 up;
            private Vector3 forward;
            public Orientation(Vector3 up, Vector3 forward)
            {
                this.up = up;
                this.forward = forward;
            }

            public Vector3 Up { get { return up; } }
            public Vector3 Forward { get { return forward; } }
        }
        private enum Axis { Xaxis, Yaxis, Zaxis };

        //maps each axis into their vectors that will be used as the "up" for that axis orientation
        private Dictionary<Axis, Orientation> m_vecAxis = new Dictionary<Axis, Orientation>
        {
            { Axis.Xaxis, new Orientation(Vector3.right, Vector3.forward)   },
            { Axis.Yaxis, new Orientation(Vector3.up, Vector3.forward)      },
            { Axis.Zaxis, new Orientation(Vector3.forward, Vector3.down)  }
        };

        #endregion AXIS LOOKING

        /// <summary>
        /// Camera on this object, read for fieldOfView and aspect; fetched in Start.
        /// </summary>
        private Camera m_cam;
        /// <summary>
        /// World-space center of the framed rectangle; SetPos sets it and ReOrientToAxis looks at
        /// it.
        /// </summary>
        private Vector3 m_centralFocus;

        /// <summary>
        /// Faces trans toward the last framed center using the new axis's up, then records the axis
        /// so Setup does this only once per change.
        /// </summary>
        private void ReOrientToAxis(Transform trans)
        {
            trans.LookAt(m_centralFocus, m_vecAxis[m_axis].Up);
            trans.LookAt(m_centralFocus, m_vecAxis[m_axis].Up);
            m_lastAxis = m_axis;
        }

        #region CALCULATIONS

        /// <summary>
        /// Angle from the axis's up to the forward, minus 90: a level forward gives 0, straight
        /// down gives 90 and straight up gives -90.
        /// </summary>
        private float CalculatePitch(Transform trans)
        {
            return Vector3.Angle(m_vecAxis[m_axis].Up, trans.forward) - 90f;
        }

        /// <summary>
        /// Turns input into world motion relative to the camera's heading: z moves along the camera
        /// forward flattened onto the axis plane, x along the matching right, y along the axis up.
        /// With the Y axis and a yaw of 90°, the flattened forward is world +X, so input (0,0,1)
        /// yields (1,0,0). The result is not normalized, so diagonal input has length √2.
        /// </summary>
        public Vector3 TopDownMovement(Vector3 inputMovement)
        {
            Vector3 camInvertedForward = Vector3.ProjectOnPlane(transform.forward, m_vecAxis[m_axis].Up).normalized;
            // In Unity's left-handed space, forward × up points left: (0,0,1) × (0,1,0) =
            // (-1,0,0), which is negated to right.
            Vector3 rightMovement = -Vector3.Cross(camInvertedForward, m_vecAxis[m_axis].Up) * inputMovement.x;
            Vector3 upMovement = m_vecAxis[m_axis].Up * inputMovement.y;
            camInvertedForward *= inputMovement.z;

            //returns full vector to move in
            return camInvertedForward + rightMovement + upMovement;
        }

        /// <summary>
        /// Takes the unsigned angle from the axis's reference forward to the flattened forward,
        /// then signs it by which side of that forward it lies on around up, giving -180..180.
        /// </summary>
        private float CalculateYaw(Transform trans)
        {
            Vector3 forwardPlane = Vector3.ProjectOnPlane(trans.forward, m_vecAxis[m_axis].Up);
            float yaw = Vector3.Angle(m_vecAxis[m_axis].Forward, forwardPlane);
            if (Vector3.Dot(Vector3.Cross(m_vecAxis[m_axis].Forward, forwardPlane), m_vecAxis[m_axis].Up) < 0)
            {
                yaw = -yaw;
            }

            return yaw;
        }
        #endregion CALCULATIONS

        /// <summary>
        /// Horizontal field of view in radians, while the camera's vertical fieldOfView is in
        /// degrees.
        /// </summary>
        private float m_HFOV;
        /// <summary>
        /// Starts at 0, so the first Setup call computes m_HFOV.
        /// </summary>
        private float m_lastCamAspect;
        /// <summary>
        /// Derives the horizontal angle from the vertical one and the aspect: 60° at 16:9 gives
        /// 2·atan(tan 30° × 1.778) ≈ 91.5°, about 1.60 radians.
        /// </summary>
        private void SetHFOV()
        {
            float vFOVInRads = m_cam.fieldOfView * Mathf.Deg2Rad;
            m_HFOV = 2 * Mathf.Atan(Mathf.Tan(vFOVInRads / 2) * m_cam.aspect);
            m_lastCamAspect = m_cam.aspect;
        }

        /// <summary>
        /// Runs first in each Update. After an axis change it faces the old focus with the new up,
        /// then reads pitch and yaw back from that facing, so the next rebuild starts where the
        /// camera now points; the pitch read back is clamped to the boundary. It also recomputes
        /// m_HFOV when the aspect changes, for example on a window resize.
        /// </summary>
        private void Setup(Transform trans)
        {
            if (m_axis != m_lastAxis)
            {
                ReOrientToAxis(trans);
                m_pitch = Mathf.Clamp(CalculatePitch(trans), m_camPitchBoundary.x, m_camPitchBoundary.y);
                m_yaw = CalculateYaw(trans);
            }

            if (m_cam.aspect != m_lastCamAspect)
            {
                SetHFOV();
            }
        }

        Transform m_nextTransform;
        /// <summary>
        /// In play mode, creates a separate root GameObject whose transform Update writes to and
        /// FixedUpdate eases toward. Seeding both mouse positions prevents a jump on the first
        /// drag, and matching m_lastAxis skips reorientation at start.
        /// </summary>
        private void Start()
        {
            if (m_cam == null)
            {
                m_cam = GetComponent<Camera>();
            }

            if (m_nextTransform == null && Application.isPlaying)
            {
                m_nextTransform = new GameObject().transform;
                m_nextTransform.gameObject.name = "Camera'sNextTransform";
            }

            m_lastMousePos = Input.mousePosition;
            m_currentMousePos = m_lastMousePos;
            m_lastAxis = m_axis;
        }

        /// <summary>
        /// The order matters: SetPos measures targets along the transform's forward, up and right,
        /// so the rotation must be rebuilt first.
        /// </summary>
        private void Update()
        {
            //this is in the event that the actual transform or the "next" transform needs the ReOrient or Clamping.
            if (Application.isPlaying)
            {
                Setup(m_nextTransform);
            }
            else if (Application.isEditor)
            {
                Setup(transform);
            }

            // The tag search scans the scene every frame, and the array must be current before
            // SetPos adds it.
            m_tagTargets = m_trackTags ? GameObject.FindGameObjectsWithTag(m_trackableTag) : null;
            //calculates pitch and yaw (in degrees) without messing up actual transform.rot
            if (m_mouseInput && Application.isPlaying)
            {
                CalculateMouseInput();
            }

            //set camera's rotation based on pitch and yaw
            if (Application.isPlaying)
            {
                SetCameraRotation(m_nextTransform);
            }
            else if (Application.isEditor)
            {
                SetCameraRotation(transform);
            }

            //set camera's position based on targets and limitations
            if (Application.isPlaying)
            {
                SetPos(m_nextTransform);
            }
            else if (Application.isEditor)
            {
                SetPos(transform);
            }
        }
        
        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so each step covers a set
        /// fraction of the remaining gap and the motion slows as the camera nears m_nextTransform.
        /// </summary>
        private void FixedUpdate()
        {
            //Change rotation and position towards next transform
            transform.rotation  = Quaternion.Lerp(transform.rotation, m_nextTransform.rotation, m_rotSpeed  * Time.deltaTime);
            transform.position  = Vector3.Lerp(transform.position, m_nextTransform.position, m_moveSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Reads motion only while the trigger key and left mouse button are both held; otherwise
        /// delta stays zero. One pixel of motion equals one degree. Dragging right makes delta.x
        /// negative and so raises yaw; dragging up lowers pitch and tilts the view upward.
        /// </summary>
        public void CalculateMouseInput()
        {
            m_currentMousePos = Input.mousePosition;
            Vector2 delta = Vector2.zero;
            if (Input.GetKey(m_mouseInputTriggerKey) && Input.GetMouseButton(0))
            {
                delta.x = m_lastMousePos.x - m_currentMousePos.x;
                delta.y = m_lastMousePos.y - m_currentMousePos.y;
            }

            m_yaw -= delta.x;
            // Wraps yaw: 190 gives (370 % 360) - 180 = -170, 170 stays 170, 180 becomes -180 and
            // -190 becomes 170.
            m_yaw = m_yaw > -180 ? ((m_yaw + 180) % 360) - 180 : m_yaw < -180 ? m_yaw + 360 : m_yaw;

            // Pitch is not clamped here; SetCameraRotation clamps it later in the same Update.
            m_pitch += delta.y;

            // Stored on every call, even when not dragging, so a later drag starts from the
            // current position rather than a stale one.
            m_lastMousePos = m_currentMousePos;
        }

        /// <summary>
        /// Rebuilds the rotation from scratch each frame, so no error builds up: face the axis's
        /// reference forward, yaw about the world axis up, then pitch about the camera's own right.
        /// Pitching after yawing tilts around the right vector that has already turned.
        /// </summary>
        private void SetCameraRotation(Transform trans)
        {
            m_pitch = Mathf.Clamp(m_pitch, m_camPitchBoundary.x, m_camPitchBoundary.y);

            //sets up cams default orientation based on target axis (in this case, faces the world "forward" with an "up" of "target axis").
            trans.rotation = Quaternion.LookRotation(m_vecAxis[m_axis].Forward, m_vecAxis[m_axis].Up);

            //rotates camera around Up target axis and that's rotation around its parallel axis
            trans.Rotate(m_vecAxis[m_axis].Up, m_yaw, Space.World);

            //rotates the cam around its X axis which is parallel to the target axis
            trans.Rotate(Vector3.right, m_pitch, Space.Self);
        }

        /// <summary>
        /// Fits all targets in view. It takes the farthest target depth along forward as a far
        /// plane and grows each target's footprint there by how much the frustum widens over that
        /// target's depth gap, plus m_baseBuffer. It then bounds the footprints with a rectangle
        /// and backs the camera away from its center until both field-of-view angles cover it.
        /// Coordinates are dot products with the transform's axes from the world origin, so they
        /// recombine into a world point.
        /// </summary>
        private void SetPos(Transform trans)
        {
            List<GameObject> targets = new List<GameObject>();
            #region TRACKING LOGIC

            if (m_trackScripts)
            {
                targets.AddRange(m_scriptTrackedTargets);
            }

            if (m_trackTags)
            {
                targets.AddRange(m_tagTargets);
            }

            // With no targets, the transform keeps its last position and m_centralFocus is left
            // unchanged.
            if (targets.Count == 0) { return; }

            // Largest target depth along forward, measured from the world origin; it sets the far
            // plane.
            float maxDist = Vector3.Dot(targets[0].transform.position, trans.forward);
            for (int i = 1; i < targets.Count; ++i)
            {
                float nextDist = Vector3.Dot(targets[i].transform.position, trans.forward);
                if (nextDist > maxDist)
                {
                    maxDist = nextDist;
                }
            }

            // The target's point on the far plane and its depth gap to it: a target at depth 20
            // with maxDist 30 has dist 10, so at 60° vertical its half-height is 10 × tan 30° + 10
            // ≈ 15.8.
            Vector3 plane       = Vector3.ProjectOnPlane(targets[0].transform.position, trans.forward) + (trans.forward * maxDist);
            float dist          = (plane - targets[0].transform.position).magnitude;
            float height        = dist * Mathf.Tan(m_cam.fieldOfView / 2 * Mathf.Deg2Rad) + m_baseBuffer;
            float width         = dist * Mathf.Tan(m_HFOV / 2) + m_baseBuffer;
            
            // Seeds the extremes with the first target's footprint edges along up and right.
            float mostUp        = Vector3.Dot(targets[0].transform.position, trans.up) + height;
            float mostDown      = Vector3.Dot(targets[0].transform.position, trans.up) - height;
            float mostRight     = Vector3.Dot(targets[0].transform.position, trans.right) + width;
            float mostLeft      = Vector3.Dot(targets[0].transform.position, trans.right) - width;

            // Draws the first target's depth gap in blue, half-height in green, half-width in
            // yellow and buffer edges in black.
            if(m_isDebugging)
            {
                Debug.DrawRay(targets[0].transform.position, transform.forward * dist, Color.blue);
                Debug.DrawRay(plane, transform.up * height, Color.green);
                Debug.DrawRay(plane, transform.up * -height, Color.green);
                Debug.DrawRay(plane, transform.right * width, Color.yellow);
                Debug.DrawRay(plane, transform.right * -width, Color.yellow);
                Debug.DrawLine(targets[0].transform.position, targets[0].transform.position + (transform.up * m_baseBuffer), Color.black);
                Debug.DrawLine(targets[0].transform.position, targets[0].transform.position - (transform.up * m_baseBuffer), Color.black);
                Debug.DrawLine(targets[0].transform.position, targets[0].transform.position + (transform.right * m_baseBuffer), Color.black);
                Debug.DrawLine(targets[0].transform.position, targets[0].transform.position - (transform.right * m_baseBuffer), Color.black);
                Debug.DrawLine(targets[0].transform.position + (transform.up * m_baseBuffer), plane + (transform.up * height), Color.black);
                Debug.DrawLine(targets[0].transform.position - (transform.up * m_baseBuffer), plane + (transform.up * -height), Color.black);
                Debug.DrawLine(targets[0].transform.position + (transform.right * m_baseBuffer), plane + (transform.right * width), Color.black);
                Debug.DrawLine(targets[0].transform.position - (transform.right * m_baseBuffer), plane + (transform.right * -width), Color.black);
                Debug.DrawRay((transform.forward * maxDist) + Vector3.Project(targets[0].transform.position, transform.right), transform.up * mostUp, Color.magenta);
            }

            //stores the most up, down, left right along with the position of the origin of the 3d plane.
            for (int i = 1; i < targets.Count; ++i)
            {
                plane           = Vector3.ProjectOnPlane(targets[i].transform.position, trans.forward) + (trans.forward * maxDist);
                dist            = (plane - targets[i].transform.position).magnitude;
                height          = dist * Mathf.Tan(m_cam.fieldOfView / 2 * Mathf.Deg2Rad) + m_baseBuffer;
                width           = dist * Mathf.Tan(m_HFOV / 2) + m_baseBuffer;

                float upMaybe   = Vector3.Dot(targets[i].transform.position, trans.up)     + height;
                float downMaybe = Vector3.Dot(targets[i].transform.position, trans.up)     - height;
                float rightMay  = Vector3.Dot(targets[i].transform.position, trans.right)  + width;
                float leftMay   = Vector3.Dot(targets[i].transform.position, trans.right)  - width;

                if (m_isDebugging)
                {
                    Debug.DrawRay(targets[i].transform.position, transform.forward * dist, Color.blue);
                    Debug.DrawRay(plane, transform.up * height, Color.green);
                    Debug.DrawRay(plane, transform.up * -height, Color.green);
                    Debug.DrawRay(plane, transform.right * width, Color.yellow);
                    Debug.DrawRay(plane, transform.right * -width, Color.yellow);
                    Debug.DrawLine(targets[i].transform.position, targets[i].transform.position + (transform.up * m_baseBuffer), Color.black);
                    Debug.DrawLine(targets[i].transform.position, targets[i].transform.position - (transform.up * m_baseBuffer), Color.black);
                    Debug.DrawLine(targets[i].transform.position, targets[i].transform.position + (transform.right * m_baseBuffer), Color.black);
                    Debug.DrawLine(targets[i].transform.position, targets[i].transform.position - (transform.right * m_baseBuffer), Color.black);
                    Debug.DrawLine(targets[i].transform.position + (transform.up * m_baseBuffer), plane + (transform.up * height), Color.black);
                    Debug.DrawLine(targets[i].transform.position - (transform.up * m_baseBuffer), plane + (transform.up * -height), Color.black);
                    Debug.DrawLine(targets[i].transform.position + (transform.right * m_baseBuffer), plane + (transform.right * width), Color.black);
                    Debug.DrawLine(targets[i].transform.position - (transform.right * m_baseBuffer), plane + (transform.right * -width), Color.black);
                    Debug.DrawRay((transform.forward * maxDist) + Vector3.Project(targets[i].transform.position, transform.right), transform.up * mostUp, Color.magenta);
                }

                // Widens the bounding rectangle. An object that is both tagged and tracked appears
                // twice in the list, but it cannot change the extremes.
                if (upMaybe > mostUp)
                {
                    mostUp = upMaybe;
                }

                if (downMaybe < mostDown)
                {
                    mostDown = downMaybe;
                }

                if (rightMay > mostRight)
                {
                    mostRight = rightMay;
                }

                if (leftMay < mostLeft)
                {
                    mostLeft = leftMay;
                }
            }

            // Size and center of the rectangle; the center is rebuilt from its far-plane depth and
            // the midpoints along up and right.
            m_planeHeight = mostUp - mostDown;
            m_planeWidth = mostRight - mostLeft;
            m_centralFocus = (trans.forward * maxDist) + (((m_planeHeight / 2) + mostDown) * trans.up) + (((m_planeWidth / 2) + mostLeft) * trans.right);

            //find dist
            float heightDist    = ((m_planeHeight / 2) / Mathf.Tan(m_cam.fieldOfView / 2 * Mathf.Deg2Rad));
            // The distance back from the plane at which each field of view just spans the
            // rectangle; the larger one wins so both directions fit. Height 40 at 60° needs 20 /
            // tan 30° ≈ 34.6, and width 60 at 91.5° needs 30 / tan 45.75° ≈ 29.2, so 34.6 is used.
            float widthDist     = (m_planeWidth / 2) / Mathf.Tan(m_HFOV / 2);
            // Clamped to m_zoomDistBoundary, which is 15 to 500 by default, even for a single
            // close target.
            float resultDist    = Mathf.Clamp(widthDist > heightDist ? widthDist : heightDist,
                                                                        m_zoomDistBoundary.x,
                                                                        m_zoomDistBoundary.y);

            if (m_isDebugging)
            {
                Debug.DrawRay(m_centralFocus + (transform.up * (m_planeHeight / 2)), -transform.up * (m_planeHeight / 2) * 2, Color.cyan);
                Debug.DrawRay(m_centralFocus + (transform.right * (m_planeWidth / 2)), -transform.right * (m_planeWidth / 2) * 2, Color.green);
                Debug.DrawRay(m_centralFocus, transform.forward * -Mathf.Abs(resultDist));
            }

            // The camera sits resultDist behind the center along its own forward, so the center
            // lands in the middle of the view.
            trans.position = m_centralFocus - (trans.forward * resultDist);

            #endregion
        }

        /// <summary>
        /// Draws the framed rectangle as a flat red box, both translucent and outlined, at
        /// m_centralFocus and turned like the real camera, plus a translucent black sphere of
        /// radius 0.5 at its center.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (m_isDebugging)
            {
                Matrix4x4 mat = Matrix4x4.TRS(m_centralFocus, transform.rotation, transform.lossyScale);
                Gizmos.matrix = mat;
                Gizmos.color = new Color(1, 0f, 0f, 0.5f);
                Gizmos.DrawCube(Vector3.zero, (Vector3.up * (m_planeHeight / 2) * 2) + (Vector3.right * (m_planeWidth / 2) * 2));
                Gizmos.color = new Color(1, 0f, 0f, 1f);
                Gizmos.DrawWireCube(Vector3.zero, (Vector3.up * (m_planeHeight / 2) * 2) + (Vector3.right * (m_planeWidth / 2) * 2));
                Gizmos.color = new Color(0, 0f, 0f, 0.5f);
                Gizmos.DrawSphere(Vector3.zero, 0.5f);
            }
        }
    }
}
