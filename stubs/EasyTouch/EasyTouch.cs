// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): static touch events, raised by the host's touches through RaiseTouchStart/Down/Up.
using UnityEngine;
using UnityEngine.EventSystems;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture
	{
		public Vector2 position;
		public bool isOverGui;

		public bool IsOverUIElement() { return PointerInput.IsOverUI(position); }
	}

	public class EasyTouch
	{
		public delegate void TouchStartHandler(Gesture gesture);
		public delegate void TouchDownHandler(Gesture gesture);
		public delegate void TouchUpHandler(Gesture gesture);

		public static event TouchStartHandler On_TouchStart;
		public static event TouchDownHandler On_TouchDown;
		public static event TouchUpHandler On_TouchUp;

		// Engine side: a finger touches the screen (first frame), stays down (each frame / move), and lifts.
		public static void RaiseTouchStart(Vector2 pos) { TouchStartHandler h = On_TouchStart; if (h != null) h(Make(pos)); }
		public static void RaiseTouchDown(Vector2 pos) { TouchDownHandler h = On_TouchDown; if (h != null) h(Make(pos)); }
		public static void RaiseTouchUp(Vector2 pos) { TouchUpHandler h = On_TouchUp; if (h != null) h(Make(pos)); }

		static Gesture Make(Vector2 pos)
		{
			Gesture g = new Gesture();
			g.position = pos;
			g.isOverGui = PointerInput.IsOverUI(pos);
			return g;
		}
	}
}
