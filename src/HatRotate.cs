/*
 * Spins the object two degrees per fixed step about its parent's y axis.
 */
using UnityEngine;

public class HatRotate : MonoBehaviour {

	void FixedUpdate () {
        transform.localRotation = Quaternion.Euler(0,2,0) * transform.localRotation;
	}
}
