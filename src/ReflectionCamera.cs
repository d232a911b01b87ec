/*
 * Renders the menu's reflected layer, seen from a view mirrored across y 0, into a screen-sized
 * texture. A second, orthographic camera then shows that texture on a full-screen quad drawn over
 * the frame.
 */
using UnityEngine;

public class ReflectionCamera : MonoBehaviour {

    public Menu m;
    Camera cam;
    RenderTexture tex;
    GameObject quad;

    void OnDestroy() {
        tex.Release();
        Destroy(tex);
    }

    void Start () {
        tex = new RenderTexture(Screen.width,Screen.height,16,RenderTextureFormat.ARGB32);
        // On failure the object is destroyed and neither camera nor quad is made.
        if (!tex.Create()) {
            Debug.Log("Couldn't create rendertexture");
            GameObject.Destroy(gameObject);
            return;
        }
        gameObject.layer = Menu.MenuLayerReflected;
        cam = gameObject.AddComponent<Camera>();
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.backgroundColor = Color.black;
        cam.fieldOfView = Camera.main.fieldOfView;
        cam.cullingMask = Menu.MenuLayerOnlyReflectedMask;
        cam.targetTexture = tex;

        GameObject g = new GameObject();
        // Layer 11 and mask 2048, which is 1 shifted left by 11, match, so this camera sees only
        // the quad.
        g.layer = 11;
        Camera c = g.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = 1;
        c.cullingMask = 2048;
        // Clearing nothing keeps the frame already drawn under the quad.
        c.clearFlags = CameraClearFlags.Nothing;

        quad = (GameObject) GameObject.Instantiate(Resources.Load("Models/Menu/ReflectionQuad"));
        quad.transform.parent = g.transform;
        quad.layer = 11;
        quad.GetComponent<Renderer>().material.mainTexture = tex;
        // Quad width 2*aspect and height 2 fill an orthographic view of size 1.
        quad.transform.localScale = new Vector3(2f * Screen.width / Screen.height,2,1);
    }

    /// <summary>
    /// Moves the main camera to −y with pitch −10 to copy its matrices, then restores its position
    /// but sets pitch 10 rather than a saved rotation.
    /// </summary>
    void OnPreCull() {
        Vector3 p = Camera.main.transform.position;
        Camera.main.transform.position = new Vector3(p.x,-p.y,p.z);
        Camera.main.transform.rotation = Quaternion.Euler(-10,0,0);
        cam.worldToCameraMatrix = Camera.main.worldToCameraMatrix;
        // Scaling y by −1 flips the image and the triangle winding, which OnPreRender offsets by
        // inverting culling.
        cam.projectionMatrix = Camera.main.projectionMatrix * Matrix4x4.Scale(new Vector3(1, -1, 1));
        Camera.main.transform.position = p;
        Camera.main.transform.rotation = Quaternion.Euler(10,0,0);
    }

    void OnPreRender () {
        GL.invertCulling = true;
    }

    void OnPostRender () {
        GL.invertCulling = false;
        // Rescaled every frame, so the quad still fills the view if the aspect changes.
        quad.transform.localScale = new Vector3(2f * Screen.width / Screen.height,2,1);
    }
    
}
