// Stand-in for UnityEngine.Camera: an orthographic camera (size 320 = half the 640-pixel screen height, placed
// at z -10 by the runtime) doing the real screen <-> world arithmetic; main is the level's main camera.
namespace UnityEngine
{
	public class Camera : Component
	{
		public float orthographicSize = 320f;

		public static Camera main { get { return Engine.mainCamera; } }

		public static Camera mainCamera { get { return Engine.mainCamera; } }

		// world units per screen pixel
		private float Scale { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * Scale, c.y + (position.y - Screen.height / 2f) * Scale, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / Scale + Screen.width / 2f, (position.y - c.y) / Scale + Screen.height / 2f, position.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), new Vector3(0f, 0f, 1f));
		}
	}
}
