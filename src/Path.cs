/*
 * Builds one path segment from a running offset, keeping its start and end frames, four corner
 * points and a midpoint frame. The constructor advances the caller's offset, so segments built in
 * turn join end to start.
 */
using UnityEngine;

public class Path {
	public Offset m1, m2, mid;
	public Vector3 s1, s2, s3, s4; // screen points
	public Decorator decorator;

	public class Offset {
		public Vector3 t;
		public Quaternion q;

		public Offset() {
			t = Vector3.zero;
			q = Quaternion.identity;
		}
		public Offset(Vector3 pos, Quaternion quat) {
			t = pos;
			q = quat;
		}
		public Offset(Offset o) {
			t = o.t;
			q = o.q;
		}
		public void Translate(float x, float y, float z) {
			t = TransformPoint(new Vector3(x,y,z));
		}
		public void RotateY(float r) {
			q = Quaternion.AngleAxis(r, Vector3.up) * q;
		}
		public Vector3 TransformPoint(Vector3 p) {
			return t + q * p;
		}
	}
	
	public Path(ref Offset m, Decorator d) {
		decorator = d;

		// screen space corner points
		m1 = new Offset(m);
		// The x, y and z of d.path move the offset within its own rotated frame, and w then turns
		// it about the vertical axis in degrees.
		m.Translate(d.path.x, d.path.y, d.path.z);
		m.RotateY(d.path.w);
		m2 = new Offset(m);
		s1 = m1.TransformPoint(Vector3.zero);
		s2 = m1.TransformPoint(new Vector3(1, 0, 0));
		s3 = m2.TransformPoint(new Vector3(-1, 0, 0));
		s4 = m2.TransformPoint(Vector3.zero);

		s2.y = s4.y; s3.y = s1.y;
		mid = new Offset(pos(0.5f), Quaternion.Lerp(m1.q, m2.q, 0.5f));
	}

	// Get the 3D position along the path.
	public Vector3 pos(float f) {
		// This is bilinear interpolation between the corners: f=0 gives s1, f=1 gives s4, and
		// f=0.5 gives the average of all four.
		return
			(
			 		 (s1 * (1-f) + s2 * f) * (1-f) +
				 	 (s3 * (1-f) + s4 * f) * f
			);
	}
}
