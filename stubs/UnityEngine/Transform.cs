// Stand-in for the game engine (UnityEngine), which cannot run here: an object's position and
// rotation, moved and turned in its own local space.
namespace UnityEngine {

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(float x, float y, float z) {
			position = position + TransformDirection(x, y, z);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void Rotate(Vector3 eulers) {
			Rotate(eulers.x, eulers.y, eulers.z);
		}

		public Vector3 TransformDirection(float x, float y, float z) {
			return rotation * new Vector3(x, y, z);
		}
	}
}
