// Stand-in for SeltaVex's camera extensions: screen lengths (pixels, millimetres) in world units under an orthographic camera.
using UnityEngine;

namespace SeltaVex
{
	public static class CameraExtensions
	{
		/// <summary>The screen's dots per inch: the stand-in device has no screen to ask, so a common phone density.</summary>
		public const float Dpi = 320f;

		/// <summary>A length of screen pixels in world units: the camera shows 2 × orthographicSize over its pixel height.</summary>
		public static float ConvertPixelToWorldLength(this Camera camera, float pixel)
		{
			return pixel * 2f * camera.orthographicSize / camera.pixelHeight;
		}

		public static float ConvertMillimeterToWorldLength(this Camera camera, float millimeter)
		{
			return camera.ConvertPixelToWorldLength(millimeter / 25.4f * Dpi);
		}
	}
}
