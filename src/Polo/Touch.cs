using UnityEngine;

namespace Polo
{
	/// <summary>
	/// Reads the mouse (or a single touch) into one InputState per frame.
	/// </summary>
	public class Touch : Singleton<Touch>
	{
		public enum TouchMode
		{
			CLASSIC,
		}

		public TouchMode CurTouchMode { get; set; }

		protected InputState curState = new InputState();
		protected Vector3 lastPos = Vector3.zero;
		protected bool isDrag = false;
		protected int lastFrame = -1;

		/// <summary>
		/// Filled once per frame on first use, so every reader sees the same state whatever the
		/// Update order.
		/// </summary>
		public InputState CurrentState
		{
			get
			{
				Refresh();
				return curState;
			}
		}

		void Update()
		{
			// Keeps the last position current in frames where nobody reads the state.
			Refresh();
		}

		protected void Refresh()
		{
			if(lastFrame == Time.frameCount)
				return;
			lastFrame = Time.frameCount;

			Vector3 mouse = Input.mousePosition;
			float moveX = mouse.x - lastPos.x;
			lastPos = mouse;
			curState.pos = new Vector2(mouse.x / Screen.width, mouse.y / Screen.height);

			if(Input.GetMouseButtonDown(0))
			{
				curState.state = InputState.STATE.PUSHED_LEFT;
				curState.dragStartPos = mouse;
				curState.dragDistanceX = 0f;
				isDrag = false;
			}
			else if(Input.GetMouseButton(0) && moveX != 0f)
			{
				// dragDistanceX is this frame's signed move in pixels; on release it keeps the
				// last one.
				curState.state = InputState.STATE.DRAG_LEFT;
				curState.dragDir = moveX < 0f ? InputState.DRAG_DIRECTION.LEFT : InputState.DRAG_DIRECTION.RIGHT;
				curState.dragDistanceX = moveX;
				isDrag = true;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				curState.state = isDrag ? InputState.STATE.DRAG_RELEASE_LEFT : InputState.STATE.CLICK_LEFT;
			}
			else
			{
				curState.state = InputState.STATE.NONE;
			}
		}
	}
}
