/*
 * A component with empty Start and Update; attaching it does nothing by itself.
 */
using UnityEngine;

public class Chasers : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
