using UnityEngine;

public class CGesture 
{

	public enum EType
	{
		none,
		tap,
		longTap,
		doubleTap,
		swipe,
		point,
	}
	
	// Start point of the touch
	public Vector2 startPoint;
	// End point of the touch
	public Vector2 endPoint;
	public Vector2 deltaPos;
	// Timer of the touch
	public float timeTap;
	// Count of taps
	public int tapCount;
	// Type of the touch
	public EType type;
	// Phase of the touch
	public TouchPhase phase;

	//Minimal distance for checking Tap or Swipe
	private float minTouchDistance = 25.0f;
	
	// Constructor
	public CGesture()
	{
		startPoint = Vector2.zero;
		endPoint = Vector2.zero;
		timeTap = 0.0f;
		tapCount = 0;
		type = EType.none;
	}

	public CGesture(Vector2 start, Vector2 end, float time, int taps)
	{
		startPoint = start;
		endPoint = end;
		timeTap = time;
		tapCount = taps;
		SetType();
	}

	//Determining of the type of the touch
	public bool SetType()
	{
		if (phase == TouchPhase.Ended)
		{
			// Ends within 25 screen units of the start count as a tap, farther as a swipe; a finger
			// held down or moving is a point, and the touch that begins is not typed.
			if (Vector2.Distance(startPoint, endPoint) <= minTouchDistance)
				type = EType.tap;
			else
				type = EType.swipe;
		}
		else if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
		{
			type = EType.point;
		}
		else
		{
			type = EType.none;
		}
		
		// True only for taps, which lets the caller run double-tap detection.
		if (type == EType.tap) return true;
		else return false;
	}
}
