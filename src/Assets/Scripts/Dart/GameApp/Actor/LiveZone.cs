/*
 * Static bounds of the play area plus a drag ratio per stage. SetZone must run before
 * IsValidPosition, which accepts only points strictly inside, so points on an edge count as
 * outside.
 */
using UnityEngine;

namespace Dart.GameApp
{
	public static class LiveZone
	{
		public static float mLeft;
		public static float mRight;
		public static float mTop;
		public static float mBottom;
		public static float mStageDragRatio;

		public static void SetDragRatio( EStageBackground index )
		{
			mStageDragRatio = EStageBackgroundInfo.GetDragRatio(index);
		}

		public static void SetZone(float left, float right, float top, float bottom)
		{
			mLeft = left;
			mRight = right;
			mTop = top;
			mBottom = bottom;
		}
		
		public static bool IsValidPosition(float x, float y)
		{
			if( mLeft < x && x < mRight && mBottom < y && y < mTop)
				return true;
			
			return false;
		}
	}
}
