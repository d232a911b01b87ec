/*
 * Passes each relocation offset on to its assigned Relocatable.
 */
using UnityEngine;

public class Relocator : MonoBehaviour {

	public Relocatable r;

	public virtual void Relocate(Vector3 dy) {
		r.Relocate( dy );
	}
}
