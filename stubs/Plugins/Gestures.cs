/*
 * Stand-in of the touch-gesture plug-in: its static events, and the methods the host calls to
 * raise them from the touches it is fed.
 */
using UnityEngine;

public class Tap
{
	public Vector2 pos;
	public int fingerCount = 1;
}

public class DragInfo
{
	public Vector2 pos;
}

public class PinchInfo
{
	public float magnitude;
}

public static class Gesture
{
	public delegate void MultiTapHandler(Tap tap);
	public delegate void DraggingHandler(DragInfo dragInfo);
	public delegate void PinchHandler(PinchInfo pinchInfo);

	public static event MultiTapHandler onMultiTapE;
	public static event DraggingHandler onDraggingStartE;
	public static event DraggingHandler onDraggingE;
	public static event DraggingHandler onDraggingEndE;
	public static event PinchHandler onPinchE;

	public static void MultiTap(Tap tap) { if (onMultiTapE != null) onMultiTapE(tap); }
	public static void DraggingStart(DragInfo dragInfo) { if (onDraggingStartE != null) onDraggingStartE(dragInfo); }
	public static void Dragging(DragInfo dragInfo) { if (onDraggingE != null) onDraggingE(dragInfo); }
	public static void DraggingEnd(DragInfo dragInfo) { if (onDraggingEndE != null) onDraggingEndE(dragInfo); }
	public static void Pinch(PinchInfo pinchInfo) { if (onPinchE != null) onPinchE(pinchInfo); }
}
