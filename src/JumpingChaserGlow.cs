/*
 * In Start2, spawns a green-tinted blob parented to the chaser. After each base placement, it puts
 * this glow 0.75 units above the chaser, pushed away from the camera.
 */
using UnityEngine;

public class JumpingChaserGlow : JumpingChaser
{
	private ChaserGlow glow;

	protected override void updatePos()
	{
		base.updatePos();
		glow.place(base.transform.position + new Vector3(0f, 0.75f, 0f));
	}

	protected override void Start2()
	{
		GameObject blob = (GameObject)Object.Instantiate(Resources.Load("Models/Space/BlobPrefab"));
		blob.GetComponent<MeshRenderer>().material.SetColor("_TintColor", Color.green);
		glow = blob.AddComponent<ChaserGlow>();
		glow.transform.SetParent(base.transform);
	}
}
