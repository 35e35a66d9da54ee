/*
 * Plain record of one pointer event: its state, drag direction, positions and drag measures; Reset
 * returns every field to its initial value.
 */
using UnityEngine;

namespace Polo
{
	public class InputState
	{
		/// <summary>
		/// A single shared instance whose fields are public and mutable, so any change to it is
		/// seen by every reader of none.
		/// </summary>
		public static InputState none = new InputState();

		public enum STATE
		{
			NONE,
			
			CLICK_LEFT,
			DBCLICK_LEFT,
			
			PUSHED_LEFT,
			DRAG_LEFT,
			
			RELEASE_LEFT,
			DRAG_RELEASE_LEFT,
			PUSHED_RELEASE_LEFT,
			
			CLICK_RIGHT,
			DBCLICK_RIGHT,
			
			PUSHED_RIGHT,
			DRAG_RIGHT,
			
			RELEASE_RIGHT,
			DRAG_RELEASE_RIGHT,
		}

		public enum DRAG_DIRECTION
		{
			NONE,
			
			LEFT,
			RIGHT,
			UP,
			DOWN
		}
		
		// Fill value only when button is pushed.
		public STATE state = STATE.NONE;
		public DRAG_DIRECTION dragDir = DRAG_DIRECTION.NONE;
		public Vector2 pos = Vector2.zero;	// Relative screen position [0, 1]
		public Vector3 originPos = Vector3.zero;
		public Vector3 dragStartPos = Vector3.zero;
		public int dragCount = 0;
		public double dragAccSpeed = 0.0f;
		public float dragAvgSpeed = 0.0f;
		public float eventTime = 0.0f;
		public float dragWeight = 0.0f;
		/// <summary>
		/// GameObjectScroller scales this value for camera movement while dragging and for the
		/// fling speed on release, so both its sign and its size matter there.
		/// </summary>
		public float dragDistanceX = 0.0f;
		public float dragDistanceY = 0.0f;
		
		public void Reset()
		{
			state = STATE.NONE;
			dragDir = DRAG_DIRECTION.NONE;
			
			pos = Vector2.zero;
			originPos = Vector3.zero;
			dragStartPos = Vector3.zero;
			
			dragCount = 0;
			dragAccSpeed = 0.0f;
			dragAvgSpeed = 0.0f;
			eventTime = 0.0f;
			dragWeight = 0.0f;
			dragDistanceX = 0.0f;
			dragDistanceY = 0.0f;
		}
	}
}
