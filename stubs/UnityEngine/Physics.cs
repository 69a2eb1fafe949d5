// Stand-in for the game engine (UnityEngine), which cannot run here: box colliders, rays cast
// against them, and a rigidbody that only keeps its velocity. There is no physics simulation.
using System;

namespace UnityEngine {

	// An axis-aligned box about its object's position
	public class Collider : Behaviour {
		public Vector3 center;
		public Vector3 size;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;

		public void AddForce(float x, float y, float z) {
			velocity = velocity + new Vector3(x, y, z);
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
	}

	public struct LayerMask {
		public int value;

		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics {

		// The nearest hit, within maxDistance, among the enabled colliders of active objects on the
		// mask's layers
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask) {
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach(GameObject gameObject in GameObject.all) {
				Collider box = gameObject.GetComponent<Collider>();
				if(gameObject.activeSelf && box != null && box.enabled && (layerMask.value & 1 << gameObject.layer) != 0) {
					int axis;
					float distance = Enter(ray, gameObject.transform.position + box.center, box.size * 0.5f, out axis);
					if(distance >= 0 && distance <= maxDistance) {
						maxDistance = distance;
						hit = true;
						hitInfo.collider = box;
						hitInfo.point = ray.origin + ray.direction * distance;
						hitInfo.normal = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0) * -Math.Sign(ray.direction[axis]);
					}
				}
			}
			return hit;
		}

		// How far along the ray it enters the box, and through which axis' face; -1 when it misses
		// the box or starts inside it
		private static float Enter(Ray ray, Vector3 centre, Vector3 extents, out int axis) {
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			axis = 0;
			for(int i = 0; i < 3; i++) {
				float from = ray.origin[i] - centre[i], step = ray.direction[i];
				if(step == 0) {
					if(Math.Abs(from) > extents[i]) {
						return -1;
					}
					continue;
				}
				float near = (-Math.Sign(step) * extents[i] - from) / step, far = (Math.Sign(step) * extents[i] - from) / step;
				if(near > enter) {
					enter = near;
					axis = i;
				}
				exit = Math.Min(exit, far);
			}
			return enter <= exit && enter >= 0 ? enter : -1;
		}
	}
}
