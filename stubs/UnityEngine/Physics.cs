// Stand-in for Unity's camera and physics queries (Camera, Ray, Physics.Raycast, BoxCollider): an
// orthographic camera of one unit per pixel on a 1080x1920 screen, and rays against the boxes of
// enabled colliders. It is not Unity: only what the game's scripts and the start program call.
using System;
using System.Linq;

namespace UnityEngine {

	public class Camera : Behaviour {

		/// <summary>
		/// The first enabled camera in the scene.
		/// </summary>
		public static Camera main {
			get {
				return Player.objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled);
			}
		}

		/// <summary>
		/// The screen's centre is on the camera's axis; the ray starts at the camera and looks
		/// where it looks.
		/// </summary>
		public Ray ScreenPointToRay (Vector3 position) {
			Vector3 offset = new Vector3 (position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0);
			return new Ray (transform.position + transform.rotation * offset, transform.forward);
		}

		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 d = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			return new Vector3 (d.x + Screen.width / 2f, d.y + Screen.height / 2f, d.z);
		}
	}

	public struct Ray {

		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction / direction.magnitude;
		}

		public Vector3 GetPoint (float distance) {
			return origin + direction * distance;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;

		public Transform transform {
			get { return collider != null ? collider.transform : null; }
		}
	}

	public class Collider : Behaviour {
	}

	public class BoxCollider : Collider {

		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Distance along the ray to the box (axis-aligned, scaled by the object's lossy scale),
		/// or -1 when it misses.
		/// </summary>
		internal float Hit (Vector3 origin, Vector3 direction) {
			Vector3 c = transform.position + Vector3.Scale (center, transform.lossyScale);
			Vector3 half = Vector3.Scale (size, transform.lossyScale) / 2;
			float near = 0, far = float.MaxValue;
			for (int axis = 0; axis < 3; axis++) {
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
				float m = axis == 0 ? c.x : axis == 1 ? c.y : c.z;
				float h = Math.Abs (axis == 0 ? half.x : axis == 1 ? half.y : half.z);
				if (Math.Abs (d) < 1e-9) {
					if (o < m - h || o > m + h) {
						return -1;
					}
				} else {
					float t1 = (m - h - o) / d, t2 = (m + h - o) / d;
					near = Math.Max (near, Math.Min (t1, t2));
					far = Math.Min (far, Math.Max (t1, t2));
				}
			}
			return near <= far ? near : -1;
		}
	}

	public static class Physics {

		/// <summary>
		/// The nearest enabled collider within maxDistance on an active object of a layer in
		/// layerMask.
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit ();
			direction = direction / direction.magnitude;
			float best = float.MaxValue;
			foreach (GameObject go in Player.objects) {
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0) {
					foreach (BoxCollider box in go.components.OfType<BoxCollider> ()) {
						float t = box.enabled ? box.Hit (origin, direction) : -1;
						if (t >= 0 && t <= maxDistance && t < best) {
							best = t;
							hitInfo.collider = box;
							hitInfo.distance = t;
						}
					}
				}
			}
			return hitInfo.collider != null;
		}
	}
}
