using UnityEngine;

namespace Dart.GameApp
{
	/// <summary>
	/// 지금 화면을 누르고 있는 손가락(마우스) 수와 위치.
	/// </summary>
	public struct TouchInfo
	{
		public int mTouchCount;
		public Vector3 mPosition;		// 화면 좌표
	}
	
	public static class TouchManager
	{
		/// <summary>
		/// 지금의 누르기 상태. 터치가 있으면 터치 수, 없으면 마우스 왼쪽 버튼을 누르고 있는 동안 1.
		/// </summary>
		public static TouchInfo GetTouchInfo()
		{
			TouchInfo info;
			
			// Touches take priority. The mouse is checked only when there are no touches, so it
			// counts at most 1.
			if (0 < Input.touchCount)
			{
				info.mTouchCount = Input.touchCount;
			}
			else
			{
				info.mTouchCount = Input.GetMouseButton(0) ? 1 : 0;
			}
			
			// 모바일에서는 첫 번째 터치가 마우스 위치로도 들어온다.
			info.mPosition = Input.mousePosition;
			
			return info;
		}
	}
}
