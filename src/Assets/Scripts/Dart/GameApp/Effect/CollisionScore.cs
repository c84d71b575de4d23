/*
 * Shows a red "+score" text that rises 80 units over 1 second through the base rise-and-fade
 * animation. EffectManager calls OnShow and then SetScore.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart
{
	namespace GameApp
	{
		public class CollisionScore : MoveUpAndFadeOut
		{
			private static Color sTextColor = new Color(1f, 0f, 0f, 1f);

			public Text mText;

			private void Awake()
			{
				SetTargetObject(gameObject);
				SetDistance(80f);
				SetDuration(1f);

				mText.color = sTextColor;
			}

			public void SetScore(int score)
			{
				mText.text = "+" + score + string.Empty;
			}
		}
	}
}
