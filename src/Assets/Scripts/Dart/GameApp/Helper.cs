namespace Dart.GameApp
{
	using UnityEngine;
	
	/// <summary>
	/// 화면(월드) 크기. 캡쳐를 위해 아이폰5 화면(640 x 1136 픽셀)에 맞추고,
	/// 1픽셀을 월드 1단위로 쓴다.
	/// </summary>
	public static class Helper
	{
		// #. Static Field
		private		const		float			cScreenWidth			= 640f;		// 아이폰5 가로 픽셀
		private		const		float			cScreenHeight			= 1136f;	// 아이폰5 세로 픽셀
		private		const		float			cPixelsPerUnit			= 1f;		// 월드 1단위 = 1픽셀
		
		// 월드 크기와 화면 가장자리 (SetCameraSize에서 카메라로부터 다시 계산한다)
		public		static		float			mDeviceWorldWidth		= cScreenWidth / cPixelsPerUnit;
		public		static		float			mDeviceWorldHeight		= cScreenHeight / cPixelsPerUnit;
		public		static		float			mLeft					= -mDeviceWorldWidth / 2f;
		public		static		float			mRight					= mDeviceWorldWidth / 2f;
		public		static		float			mTop					= mDeviceWorldHeight / 2f;
		public		static		float			mBottom					= -mDeviceWorldHeight / 2f;
		
		
		/// <summary>
		/// 메인 카메라가 아이폰5 화면 높이만큼 보이게 하고 월드 크기와 가장자리를 구한다.
		/// </summary>
		public static void	SetCameraSize()
		{
			Camera		camera		= Camera.main;
			
			// 직교 카메라의 orthographicSize는 보이는 높이의 절반
			camera.orthographicSize	= cScreenHeight / 2f / cPixelsPerUnit;
			
			// orthographicSize is half the visible height, so 1136 / 2 = 568, and doubled again
			// this gives 1136 world units.
			mDeviceWorldHeight		= camera.orthographicSize * 2f;
			// The width follows the fixed 640 x 1136 ratio, not the device's real aspect: 1136 *
			// 640 / 1136 = 640.
			mDeviceWorldWidth		= mDeviceWorldHeight * cScreenWidth / cScreenHeight;
			
			Vector3		center		= camera.transform.position;
			
			// The edges are measured from the camera's position, so they move if the camera is
			// moved.
			mLeft					= center.x - mDeviceWorldWidth / 2f;
			mRight					= center.x + mDeviceWorldWidth / 2f;
			mTop					= center.y + mDeviceWorldHeight / 2f;
			mBottom					= center.y - mDeviceWorldHeight / 2f;
		}
	}
}
