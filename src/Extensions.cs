/*
 * Helpers for finding a transform by name in a hierarchy and for shortening UILabel text to a
 * printed width.
 */
using UnityEngine;

public static class Extensions {
	public static Transform Search(Transform target, string name) {
		// Depth-first search that checks the node itself before its children and returns the first
		// match, or null.
		if (target.name == name) return target;
		
		for (int i = 0; i < target.childCount; i++) {
			Transform result =  Search(target.GetChild(i), name);
			if (result != null)
				return result;
		}
		
		return null;
	}

	public static string ReplacePrintSize(this UILabel label, string text, float size) {
		// The size is converted into the label's unscaled units: size 100 at localScale.x 2 gives
		// 50; after a "..." width of 6, 44 remains, so characters 10 wide each leave "abcd...".
		float realsize = size / label.transform.localScale.x;
		UIFont font = label.font;

		if (font.CalculatePrintedSize(text, label.supportEncoding, label.symbolStyle).x > realsize) {
			realsize -= font.CalculatePrintedSize("...", label.supportEncoding, label.symbolStyle).x;
			char[] chars = text.ToCharArray();

			string newText = string.Empty;
			float width = 0.0f;
			for (int i = 0; i < chars.Length; i++) {
				width += font.CalculatePrintedSize(chars[i].ToString(), label.supportEncoding, label.symbolStyle).x;
				if (width > realsize)
					break;
				newText += chars[i];
			}
			newText += "...";

			return newText;
		}
		else {
			return text;
		}
	}
}
