/*
 * Moves the object by a fixed world offset each step, set by whoever adds it.
 */
using UnityEngine;

public class StarsWithSpeed : MonoBehaviour {

   public Vector3 speed;

   void FixedUpdate () {
        transform.position += speed;
   }
}
