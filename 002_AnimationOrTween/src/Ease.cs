/*
 * Easing curves for the tweens: t runs from 0 to 1 between start and end. InQuad starts slowly
 * and speeds up; OutQuad starts fast and slows down.
 */
using UnityEngine;

public class Ease
{
	public enum Easing
	{
		InQuad,
		OutQuad
	};

	public static float InQuad( float start, float end, float t )
	{
		return start + (end - start)*t*t;
	}

	public static Vector3 EaseByType( Easing easing, Vector3 start, Vector3 end, float t )
	{
		switch( easing )
		{
			case Easing.OutQuad:
				return start + (end - start)*(t*(2.0f - t));
			default:
				return start + (end - start)*(t*t);
		}
	}
}
