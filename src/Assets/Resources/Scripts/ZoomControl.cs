/*
 * Pans and zooms an orthographic camera from touch gestures. OnEnable subscribes the drag and
 * pinch handlers and OnDisable removes them. Each handler returns early while a dialog, chat or
 * menu is open. Drags shift the camera position and pinches change its orthographic size. Both
 * then call ClampBorders, which narrows the allowed pan area as the view grows larger. A Pinching
 * flag stops drags from moving the camera during a pinch.
 */
using UnityEngine;



public class ZoomControl : MonoBehaviour
{
    public const float pinchScaleFactor = 1f;
    public const float moveFactor = 0.75f;
    private static ZoomControl s_Instance;
    /// <summary>
    /// Set only when a pinch begins with both moving and zooming allowed; while it is true, drags
    /// are ignored.
    /// </summary>
    private bool Pinching;

    public float zoomNearLimit = 5f;
    public float zoomFarLimit = 12f;
    public float zoomScreenToWorldRatio = 3f;
    public float orbitScreenToWorldRatio = 1f;
    public float twistScreenToWorldRatio = 5f;
    public float orthographicSizeMax = 384f;
    public float orthographicSizeMin = 250f;

    public Vector3 cameraDefaultPosition = new Vector3(0f ,0f ,-10f );


    /// <summary>
    /// Corner of the pan area when the orthographic size is at its minimum; ClampBorders reads only
    /// its xMin and yMin.
    /// </summary>
    public Rect cameraBoundary = new Rect(-180, -134, 360, 268);
    /// <summary>
    /// Only the width and height are read, as the pan area's size when the orthographic size is at
    /// its maximum.
    /// </summary>
    public Rect cameraMinBoundary = new Rect(52, -36, 3, 72);
    public Rect bounds;

    public static bool allowMoving = true;
    public static bool allowZooming = true;

    public static ZoomControl instance
    {
        get
        {
            // Looked up once in the scene and cached; it stays null, with a log message, when none
            // exists.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(ZoomControl)) as ZoomControl;
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an ZoomControl object. You have to have exactly one ZoomControl in the scene.");
                }
            }

            return s_Instance;
        }
    }


    /// <summary>
    /// Static and set in Start, so the handlers use whichever ZoomControl started last.
    /// </summary>
    public static Camera theCamera;

    void OnEnable()
    {
        FingerGestures.OnPinchBegin += FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchMove += FingerGestures_OnPinchMove;
        FingerGestures.OnPinchEnd += FingerGestures_OnPinchEnd;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;

    }

    void OnDisable()
    {
        FingerGestures.OnPinchBegin -= FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchMove -= FingerGestures_OnPinchMove;
        FingerGestures.OnPinchEnd -= FingerGestures_OnPinchEnd;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
    }

    void Start()
    {
        theCamera = (Camera)gameObject.GetComponent("Camera");
        ClampBorders();
    }


    private void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {

        if (Admin.CurrentGameDialog != null || Admin.CurrentGameChat != null || Admin.IsShowingMenu || (Admin.ArcadeHoScene != null && Admin.ArcadeHoScene.currentGameDialog != null))
        {
            return;
        }

        if (allowMoving)
        {
            if (!Pinching)
            {
                // When rotated, the camera follows the finger delta; otherwise it moves opposite
                // to it, scaled by moveFactor.
                if (Globals.IsRotated())
                    theCamera.transform.position += new Vector3(delta.x * moveFactor, delta.y * moveFactor, 0);
                else
                    theCamera.transform.position -= new Vector3(delta.x * moveFactor, delta.y * moveFactor, 0);
                ClampBorders();
            }
        }
    }

    void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (Admin.CurrentGameDialog != null || Admin.CurrentGameChat != null || Admin.IsShowingMenu || (Admin.ArcadeHoScene != null && Admin.ArcadeHoScene.currentGameDialog != null))
        {
            return;
        }
        if (!allowZooming || !allowMoving)
            return;
        Pinching = true;
    }

    void FingerGestures_OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        if (Admin.CurrentGameDialog != null || Admin.CurrentGameChat != null || Admin.IsShowingMenu || (Admin.ArcadeHoScene != null && Admin.ArcadeHoScene.currentGameDialog != null))
        {
            return;
        }
        if (!allowZooming || !allowMoving)
            return;
        float d = delta * pinchScaleFactor; // *touch finger distance difference between frames

        if (theCamera != null && d != 0f)
        {
            // A positive delta shrinks the size, so less of the world is shown; for example, size
            // 255 with delta 10 gives 245, which is clamped up to 250.
            theCamera.orthographicSize -= d;
            theCamera.orthographicSize = Mathf.Clamp(theCamera.orthographicSize, orthographicSizeMin, orthographicSizeMax);
            ClampBorders();
        }
    }

    void FingerGestures_OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        // the pinch is over even when a dialog or menu came up during it
        Pinching = false;
        if (Admin.CurrentGameDialog != null || Admin.CurrentGameChat != null || Admin.IsShowingMenu || (Admin.ArcadeHoScene != null && Admin.ArcadeHoScene.currentGameDialog != null))
        {
            return;
        }
        if (Pinching)
        {
            Pinching = false;
        }
    }

    public void ClampBorders()
    {
        // Normalized zoom: 0 at orthographicSizeMin and 1 at orthographicSizeMax; for example,
        // size 317 gives 67/134 = 0.5.
        float zoom = (theCamera.orthographicSize - orthographicSizeMin) / (orthographicSizeMax - orthographicSizeMin);
        // The area shrinks as the size grows: at zoom 0, x spans -180 to 226 and y spans -134 to
        // 263; at zoom 1, x spans -20 to -17 and y spans 28 to 100.
        bounds = new Rect(cameraBoundary.xMin + 160f * (zoom), cameraBoundary.yMin + 162f * (zoom),
            cameraMinBoundary.width + 403 * (1 - zoom), cameraMinBoundary.height + 325 * (1 - zoom));

        float _x = Mathf.Clamp(theCamera.transform.position.x, bounds.xMin, bounds.xMax);
        float _y = Mathf.Clamp(theCamera.transform.position.y, bounds.yMin, bounds.yMax);

        theCamera.transform.position = new Vector3(_x, _y, theCamera.transform.position.z);
        Globals.CutFloatDecimals( theCamera.gameObject , 0);
        
    }
}
