// Stand-in for EasyTouch (HedgehogTeam touch input): Gesture and the touch events that the host's `tap` raises
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture
	{
		public Vector2 position, startPosition;
		// The host's taps land on the game world, never on the UI.
		public bool IsOverUIElement() => false;
	}

	public static class EasyTouch
	{
		public delegate void TouchHandler(Gesture gesture);
		public static event TouchHandler On_TouchStart, On_TouchUp;

		internal static void Tap(Vector2 position)
		{
			var g = new Gesture { position = position, startPosition = position };
			On_TouchStart?.Invoke(g);
			On_TouchUp?.Invoke(g);
		}
		internal static void Clear() => On_TouchStart = On_TouchUp = null;
	}
}
