// Stand-in for FingerGestures: finger 0 is the mouse; holding the left button and moving it drags,
// and the host's "pinch D" (SimulatePinch) raises a pinch around the mouse.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
	public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

	public class Finger
	{
		public Vector2 Position { get { return Input.mousePosition; } }
	}

	static Finger mouseFinger = new Finger();
	static FingerGestures ticker;
	static FingerDragMoveEventHandler dragMove;
	Vector2 lastPos;
	bool wasDown;

	public static event PinchEventHandler OnPinchBegin;
	public static event PinchMoveEventHandler OnPinchMove;
	public static event PinchEventHandler OnPinchEnd;

	// the first subscriber starts the object that watches the mouse each frame
	public static event FingerDragMoveEventHandler OnFingerDragMove
	{
		add
		{
			if (ticker == null)
				ticker = Engine.Singleton<FingerGestures>();
			dragMove += value;
		}
		remove { dragMove -= value; }
	}

	public static Finger GetFinger(int index)
	{
		return mouseFinger;
	}

	// two fingers 100 pixels apart around the mouse spread by delta
	public static void SimulatePinch(float delta)
	{
		Vector2 p = Input.mousePosition;
		Vector2 p1 = new Vector2(p.x - 50f, p.y);
		Vector2 p2 = new Vector2(p.x + 50f, p.y);
		if (OnPinchBegin != null)
			OnPinchBegin(p1, p2);
		p1.x -= delta / 2f;
		p2.x += delta / 2f;
		if (OnPinchMove != null)
			OnPinchMove(p1, p2, delta);
		if (OnPinchEnd != null)
			OnPinchEnd(p1, p2);
	}

	private void Update()
	{
		Vector2 pos = Input.mousePosition;
		bool down = Input.GetMouseButton(0);
		if (down && wasDown && (pos.x != lastPos.x || pos.y != lastPos.y) && dragMove != null)
			dragMove(0, pos, new Vector2(pos.x - lastPos.x, pos.y - lastPos.y));
		lastPos = pos;
		wasDown = down;
	}
}
