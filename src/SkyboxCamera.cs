/*
 * Draws the skybox with a second camera that copies the main camera's position and rotation each
 * frame, while the main camera stops clearing so it draws on top.
 */
using UnityEngine;

public class SkyboxCamera : MonoBehaviour 
{
    public Camera MainCamera;
    public Camera SkyCamera;
    public Vector3 SkyBoxRotation;

    // Use this for initialization
    private void Start()
    {
        SkyCamera = GetComponent<Camera>();
        MainCamera = Camera.main;
        // A zero culling mask renders no objects, and the lower depth makes this camera render
        // first.
        SkyCamera.cullingMask = 0;
        SkyCamera.depth = MainCamera.depth - 1;
        SkyCamera.clearFlags = CameraClearFlags.Skybox;
        MainCamera.clearFlags = CameraClearFlags.Nothing;
    }

    // Update is called once per frame
    private void Update()    
    {
        SkyCamera.transform.position = MainCamera.transform.position;
        SkyCamera.transform.rotation = MainCamera.transform.rotation;
        SkyCamera.transform.LookAt(SkyCamera.transform.position + SkyCamera.transform.rotation * Vector3.forward);
    }
}
