using UnityEngine;

namespace mset
{
	// Corners.
	public enum Corner { TopLeft, TopRight, BottomLeft, BottomRight };
}
