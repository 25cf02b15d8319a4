using UnityEngine;

/// <summary>
/// Helpers that the scenes share.
/// </summary>
public static class Utils {

	public static void setRectBasedOnPixelInset(GUITexture texture, Rect rect) {
		texture.pixelInset = rect;
	}
}
