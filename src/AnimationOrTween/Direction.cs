/*
 * Playback direction values: reverse is -1, toggle is 0 and forward is 1.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
