/*
 * Shows a rising arrow image chosen by potion type, with an optional colored percentage label,
 * moving up 30 units over 0.8 s. EffectManager calls OnShow and then SetPotionType.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart
{
	namespace GameApp
	{
		public class PotionArrow : MoveUpAndFadeOut
		{
			public Sprite[] mPotionArrows;
			public Image mArrowImage;
			public Text mText;

			private Vector2 mArrowPosition;

			private void Awake()
			{
				// The arrow's placed position is saved once so it can be restored after a Potion5
				// show has moved the arrow to the center.
				mArrowPosition = mArrowImage.rectTransform.anchoredPosition;

				SetTargetObject(gameObject);
				SetDistance(30f);
				SetDuration(0.8f);
			}

			public void SetPotionType(EPotionType type)
			{
				// The enum value indexes mPotionArrows, so the array needs an entry for every
				// potion type that is shown.
				mArrowImage.sprite = mPotionArrows[(int)type];
				mArrowImage.SetNativeSize();

				if (type == EPotionType.Potion5)
				{
					mArrowImage.rectTransform.anchoredPosition = Vector2.zero;
					mText.enabled = false;
				}
				else
				{
					mArrowImage.rectTransform.anchoredPosition = mArrowPosition;
					mText.enabled = true;
					SetText(type); //물약 종류에 따라 숫자 바꾸기
				}
			}

			private void SetText(EPotionType type)
			{
				// Both tables are indexed by (int)type and hold five entries, which covers type
				// values 0 to 4.
				string[] texts = new string[]
				{
					string.Empty, "50%", "50%", "20%", "50%"
				};

				Color[] colors = new Color[]
				{
					Color.clear, new Color(1f, 0f, 0f), new Color(0f, 0.72f, 1f), new Color(1f, 0f, 0.84f), new Color(1f, 1f, 1f)
				};

				mText.text = texts[(int)type];
				mText.color = colors[(int)type];
			}
		}
	}

}
