/*
 * Stores this object's Camera in a static field once Start runs.
 */
using UnityEngine;

public class ZoomMainCamera : MonoBehaviour
{

    public static Camera theCamera = null;
    // Use this for initialization
    void Start()
    {
        theCamera = (Camera)gameObject.GetComponent("Camera");
    }

}
