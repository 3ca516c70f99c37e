// Stand-in for SeltaVex's transform extensions: setting one axis of a local position.
using UnityEngine;

namespace SeltaVex
{
	public static class TransformExtensions
	{
		public static void SetLocalPositionX(this Transform t, float x)
		{
			var p = t.localPosition;
			p.x = x;
			t.localPosition = p;
		}

		public static void SetLocalPositionY(this Transform t, float y)
		{
			var p = t.localPosition;
			p.y = y;
			t.localPosition = p;
		}

		public static void SetLocalPositionZ(this Transform t, float z)
		{
			var p = t.localPosition;
			p.z = z;
			t.localPosition = p;
		}
	}
}
