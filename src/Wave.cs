/*
 * Makes a mesh ripple by moving each original vertex's z by sines, a cosine and Perlin noise of
 * time and position each step. It starts again from the stored vertices, so offsets never build
 * up.
 */
using UnityEngine;

public class Wave : MonoBehaviour {
	private float t = 0;
	private Vector3[] grid;
	private Mesh mesh;

	private void Start() {
		mesh = GetComponent<MeshFilter>().mesh;
		grid = mesh.vertices;
	}
	
	void FixedUpdate () {
		t += 0.01f;
		Vector3[] gridNew = new Vector3[grid.Length];
		for (var i = 0; i < gridNew.Length; i++) {
			Vector3 v = grid[i];
			float f = Mathf.Sin(t + (v.x + v.y) * 10.0f) * (2 + 0.5f*Mathf.Sin(t*4.7f) + 0.31f * Mathf.Cos(t* 3.7f));
			f += Mathf.Cos(t * 1.3f + (v.x - 1.71f * v.y) * 7.0f) * 0.4f;
			f += Mathf.PerlinNoise(t*2f+v.x*5f, t*3f-3f*v.y);
			v.z += f;
			gridNew[i] = v;
		}
		mesh.vertices = gridNew;
		mesh.RecalculateNormals();
	}
}
