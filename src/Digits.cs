/*
 * Builds 3D numbers from ten digit prefabs that are loaded once and cached. add puts the digits
 * right to left under a new holder that copies the parent's layer.
 */
using UnityEngine;

class Digits {

    static Object[] pfLetters = null;
    /// <summary>
    /// i must be 0 to 9, as it indexes the ten cached prefabs.
    /// </summary>
    public static GameObject get (int i) {
        if (pfLetters == null) {
            pfLetters = new Object[10];
            for (int n = 0; n < 10; n++)
                pfLetters[n] = Resources.Load("Models/UI/Letter" + n + "Prefab");
        }
        return (GameObject)Object.Instantiate(pfLetters[i]);
    }

    public static void add (int num, GameObject parent, Vector3 p, Quaternion r, Vector3 s) {
        int layer = parent.layer;
        GameObject gg = new GameObject();       
        gg.transform.parent = parent.transform;
        gg.transform.localPosition = p;
        gg.transform.localRotation = r;
        gg.transform.localScale = s;
        gg.layer = layer;
        Vector3 pp = Vector3.zero;
        // do-while makes 0 still yield one digit. Each pass takes the lowest digit and steps 0.38
        // left, e.g. 205 puts 5 at 0, 0 at −0.38 and 2 at −0.76.
        do {
            GameObject g = get(num % 10);
            g.transform.parent = gg.transform;      
            g.layer = layer;      
            g.transform.localPosition = pp;
            // PI times Rad2Deg is 180 degrees, turning each digit round its y axis.
            g.transform.localRotation = Quaternion.Euler(0,Mathf.PI * Mathf.Rad2Deg,0);
            g.transform.localScale = new Vector3(1,1,1);
            pp -= new Vector3(0.38f,0,0);
            num /= 10;
        } while(num > 0);
    }
}
