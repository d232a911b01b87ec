/*
 * Swaps in dim ambient light and short black fog only for this camera's render.
 */
using UnityEngine;

public class MenuDemoCamera : MonoBehaviour {

    public Camera cam;
    Color col, fog;
    float s,e;

    /// <summary>
    /// Saves the global settings so OnPostRender can put them back for other cameras.
    /// </summary>
    void OnPreRender () {
        col = RenderSettings.ambientLight;
        fog = RenderSettings.fogColor;
        s = RenderSettings.fogStartDistance;
        e = RenderSettings.fogEndDistance;
        RenderSettings.ambientLight = new Color(0.15f,0.125f,0.1f);
        RenderSettings.fogColor = Color.black;
        RenderSettings.fogStartDistance = 4;
        RenderSettings.fogEndDistance = 9;
    }

    void OnPostRender () {
        RenderSettings.ambientLight = col;
        RenderSettings.fogColor = fog;
        RenderSettings.fogStartDistance = s;
        RenderSettings.fogEndDistance = e;
    }
}
