/*
 * Makes the camera follow the player with a fixed vertical offset and a horizontal lead toward the
 * joystick's facing, easing in with Lerp on each physics step. At start it collects closed doors
 * tagged CameraObstacles. Each FixedUpdate first marks which of those doors the camera sees and
 * then moves the camera, so the visibility flags and LockedDoorVisible are current when cameraMove
 * reads them. While a tracked door is in view, the horizontal lead drops to zero. The camera then
 * keeps its x until the player's target is more than 10 units from a visible door. On revive, the
 * position and offsets come from player settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class sceneCamera : MonoBehaviour
{
    /// <summary>
    /// Holds a closed door's transform and renderer, its freezY setting, and whether the camera saw
    /// it on the last check.
    /// </summary>
    public class SceneObstacles
    {
        public Transform thisTransform;
        public Renderer thisRenderer;
        public bool isVisible;
        public bool freezY;
        public SceneObstacles(Transform transform, Renderer renderer,bool freezY)
        {
            thisTransform = transform;
            thisRenderer = renderer;
            this.freezY = freezY;
        }
    }


    Transform playerTransform;
    Transform thisTransform;

    public float CameraOffsetY=1.6f;
    public float CameraOffsetX;
    public float CameraOffsetZ;
    public static bool IsCameralocked;

    bool LockedDoorVisible;
    List<SceneObstacles> sceneObstacles;
    List<GameObject> CloseItems;
    Camera thisCamera;

    GameObject upPanelCanvas;
    void Awake()
    {
        thisCamera = GetComponent<Camera>();
        // Converts a 35 degree horizontal angle into the vertical field of view Unity uses, so the
        // width shown stays the same across aspect ratios; at aspect 2, tan(17.5°)/2 ≈ 0.158,
        // giving about 17.9 degrees.
        thisCamera.fieldOfView = 2 * Mathf.Atan(Mathf.Tan(35f * Mathf.Deg2Rad / 2) / thisCamera.aspect) * Mathf.Rad2Deg;
    }

    void Start()
    {
        sceneObstacles = new List<SceneObstacles>();
        playerTransform = GameObject.Find("player").GetComponent<Transform>();
        thisTransform = GetComponent<Transform>();
        GetCameraObstacles(GameObject.FindGameObjectsWithTag("CameraObstacles"));
        upPanelCanvas = GameObject.Find("upPanel");
        if (MyPlayerSettings.instance.SetRivive)
        {
            thisTransform.position = MyPlayerSettings.instance.riviveCameraPosition;
            CameraOffsetX = MyPlayerSettings.instance.CameraOffsetX;
            CameraOffsetY = MyPlayerSettings.instance.CameraOffsetY;
            CameraOffsetZ = MyPlayerSettings.instance.CameraOffsetZ;
        }
    }

    void GetCameraObstacles(GameObject []obstacles)
    {
        foreach (GameObject obstacle in obstacles)
        {
            // Only doors closed at start are added, and the list is never changed afterwards, so a
            // door that opens later is still tracked.
            if (obstacle.GetComponent<door>().closed)
            {
                sceneObstacles.Add(new SceneObstacles(obstacle.GetComponent<Transform>(), obstacle.GetComponent<Renderer>(),obstacle.GetComponent<door>().freezY));
            }

        }
    }

    void FixedUpdate()
    {
        GetVisibleObstacles();
        cameraMove();
        if (upPanel.hideWeaponsScrollPanel) { upPanelCanvas.GetComponent<upPanel>().HideIfClickedOutside(); }
    }
    void GetVisibleObstacles()
    {
        if (sceneObstacles.Count > 0)
        {
            
            LockedDoorVisible = false;
            foreach (SceneObstacles Gobj in sceneObstacles)
            {
                if (Gobj.thisRenderer.IsVisibleFrom(thisCamera))
                {
                    LockedDoorVisible = true;
                    Gobj.isVisible = true;
                }
                else
                {
                    Gobj.isVisible = false;
                }
            }
            if (LockedDoorVisible)
            {
                CameraOffsetX = 0;
            }
            else
            {
                // With no tracked door in view, the lead follows the joystick direction again.
                CameraOffsetX = cameraOffset();
            }
        }
        else
        {
            CameraOffsetX = cameraOffset();
        }
    }
    void cameraMove()
    {
        Vector3 desiredPosition;
        float offsetClose = 0;
        bool FreezY=false;
        desiredPosition = new Vector3(playerTransform.position.x+CameraOffsetX,playerTransform.position.y+CameraOffsetY, thisTransform.position.z);
        if (LockedDoorVisible)
        {

            foreach (SceneObstacles Sobj in sceneObstacles)
            {
                if (Sobj.isVisible)
                {
                    if (Sobj.freezY) { FreezY = true;}
                    // If several doors are visible, the last one in list order decides
                    // offsetClose.
                    offsetClose = Mathf.Abs(Sobj.thisTransform.position.x - desiredPosition.x);
                }
            }
            // Beyond 10 units in x the camera follows the player fully. Nearer than that, it keeps
            // its x and only tracks the player's height, unless a visible door has freezY set.
            if (offsetClose > 10)
            {
                thisTransform.position = Vector3.Lerp(thisTransform.position, desiredPosition, 3f * Time.deltaTime);
            }
            else if(!FreezY) { thisTransform.position = Vector3.Lerp(thisTransform.position, new Vector3(thisTransform.position.x, playerTransform.position.y+CameraOffsetY, thisTransform.position.z), 3 * Time.deltaTime); }

        }
        else
        {
            thisTransform.position = Vector3.Lerp(thisTransform.position, desiredPosition, 3f * Time.deltaTime);
        }
    }
    float cameraOffset()
    {

        // A hipDirection below zero leads the camera 3.5 units to the left, and zero or above
        // leads it 3.5 units to the right.
        if (CnControls.SimpleJoystick.hipDirection < 0)
        {
            return -3.5f;
        }
        return 3.5f;
    }
}
