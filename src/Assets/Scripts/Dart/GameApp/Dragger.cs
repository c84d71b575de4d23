using UnityEngine;

namespace Dart.GameApp
{
	/// <summary>
	/// 자기 오브젝트 위에서 시작한 누르기(마우스 왼쪽 버튼, 터치)를 따라가며
	/// 누름, 끌기, 뗌, 취소를 알린다.
	/// Collider2D가 있으면(영웅) 그 콜라이더 위를 눌렀을 때,
	/// 없으면(스테이지 배경) Dragger가 붙은 콜라이더가 없는 곳을 눌렀을 때 누르기를 잡는다.
	/// </summary>
	public class Dragger : MonoBehaviour
	{
		public delegate void FingerEvent(Dragger dragger, Vector2 screenPosition);
		
		private FingerEvent mDown;
		private FingerEvent mMove;
		private FingerEvent mUp;
		private FingerEvent mCancel;
		
		private bool mPressed;					// 이 Dragger가 누르기를 잡고 있는가
		private Vector2 mLastPosition;			// 마지막으로 알린 화면 좌표
		
		public void InitDelegate(FingerEvent down, FingerEvent move, FingerEvent up, FingerEvent cancel)
		{
			mDown = down;
			mMove = move;
			mUp = up;
			mCancel = cancel;
		}
		
		private void Update()
		{
			// By default Unity also drives the mouse position and button 0 from the first touch,
			// so this covers touch input too.
			Vector2 screenPosition = Input.mousePosition;
			
			if (!mPressed)
			{
				if (!Input.GetMouseButtonDown(0) || !IsPointerOver(screenPosition))
				{
					return;
				}
				
				// mPressed is set before notifying. If the down handler disables this object,
				// OnDisable calls Cancel and clears it, and the check below then stops here.
				mPressed = true;
				mLastPosition = screenPosition;
				Notify(mDown, screenPosition);
				
				// 누른 프레임에 바로 떼었을 수도 있으니 아래에서 이어 본다.
				if (!mPressed)
				{
					return;
				}
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				mPressed = false;
				Notify(mUp, screenPosition);
			}
			else if (Input.GetMouseButton(0))
			{
				// Move is sent only when the position changed, so a finger held still produces no
				// move events.
				if (screenPosition != mLastPosition)
				{
					mLastPosition = screenPosition;
					Notify(mMove, screenPosition);
				}
			}
			else
			{
				// 뗐다는 알림 없이 누르기가 끝났다. (앱이 포커스를 잃은 경우 등)
				Cancel();
			}
		}
		
		private void OnDisable()
		{
			// 누르는 중에 꺼지면 누르기를 잃는다.
			Cancel();
		}
		
		private void Cancel()
		{
			if (mPressed)
			{
				mPressed = false;
				// Cancel reports the last notified position, not the current pointer position.
				Notify(mCancel, mLastPosition);
			}
		}
		
		private void Notify(FingerEvent fingerEvent, Vector2 screenPosition)
		{
			if (fingerEvent != null)
			{
				fingerEvent(this, screenPosition);
			}
		}
		
		/// <summary>
		/// 화면 좌표가 이 오브젝트 위인가.
		/// </summary>
		private bool IsPointerOver(Vector2 screenPosition)
		{
			// Needs a camera tagged MainCamera. Without one, Camera.main is null and this throws.
			Vector2 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
			Collider2D ownCollider = GetComponent<Collider2D>();
			
			if (ownCollider != null)
			{
				// 콜라이더를 잠시 꺼 둔 동안에는 누를 수 없다.
				return ownCollider.enabled && ownCollider.OverlapPoint(worldPoint);
			}
			
			// 콜라이더 없는 배경: 그 자리에 Dragger가 붙은 콜라이더(영웅)가 있으면 그쪽에 양보한다.
			RaycastHit2D hit = Physics2D.Raycast(worldPoint, Vector2.zero);
			
			// A zero-direction raycast returns only the topmost collider at the point. Only that
			// one decides whether the background yields.
			return hit.collider == null || hit.collider.GetComponent<Dragger>() == null;
		}
	}
}
