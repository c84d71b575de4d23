/*
 * Base class for effects that slide a target object upward by a set distance over a set duration
 * and then end. Subclasses set the target, distance and duration in Awake. OnShow records the
 * starting height, and ReceivePercentage is a hook that receives the progress value each frame.
 */
using UnityEngine;

namespace Dart
{
	namespace GameApp
	{
		public class MoveUpAndFadeOut : EffectBehaviour
		{
			protected GameObject mTargetObject;
            
			private float mPercentage;
			private float mStartY;
			private float mDistance;

			public override void OnShow(Transform parent, Vector3 localPosition)
			{
				base.OnShow(parent, localPosition);

				mPercentage = 0f;
				mStartY = localPosition.y;
			}

			protected void SetTargetObject(GameObject target)
			{
				mTargetObject = target;
			}

			protected void SetDistance(float distance)
			{
				mDistance = distance;
			}

			protected void SetDuration(float duration)
			{
				mDuration = duration;
            }

			protected virtual void ReceivePercentage(float percentage)
			{
                // Action 같은 역할을 해 주는 부분
			}

			protected override void UpdateAnimation()
			{
				if (mPercentage <= 1f)
				{
					// Progress is added before it is used, so at a 1 s duration and 0.02 s per
					// frame the first drawn value is already 0.02. Mathf.Lerp clamps t, so the
					// last pass, with progress above 1, still stops at exactly start + distance.
					// The next frame then ends the effect.
					mPercentage += Time.smoothDeltaTime / mDuration;

					float y = Mathf.Lerp(mStartY, mStartY + mDistance, mPercentage);
					Vector3 position = mTargetObject.transform.localPosition;
					mTargetObject.transform.localPosition = new Vector3(position.x, y, position.z);

					ReceivePercentage(mPercentage);
				}
				else
				{
					EndAnimation();
                }
			}
		}
	}
}
