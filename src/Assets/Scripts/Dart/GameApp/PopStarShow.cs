/*
 * Reveals result star icons one after another with a pop effect, and can either reset the stars to
 * their empty bases or hide everything.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Dart;

namespace Dart
{
	namespace GameApp
	{
		public class PopStarShow : MonoBehaviour
		{

			public GameObject[] mStars;
			public GameObject[] mStarsBases;

			public void ShowStarAndEffect(int starCount)
			{
				StartCoroutine(ShowingStarAndEffect(starCount));
			}

			private IEnumerator ShowingStarAndEffect(int starCount)
			{
				yield return new WaitForSeconds(0.2f);

				// After a 0.2 s delay, star i is turned on with a pop effect, 0.55 s after the
				// previous star. starCount must not exceed mStars.Length.
				for (int i = 0; i < starCount; ++i)
				{
					mStars[i].SetActive(true);
					EffectManager.ShowEffect(EEffectType.PopStarEffect, mStars[i].transform, new Vector3(0f, 0f, -1f));
					yield return new WaitForSeconds(0.55f);
				}
			}

			public void ClearStars()
			{
				for (int i = 0; i < mStars.Length; ++i) mStars[i].SetActive(false);
				// Both loops use mStars.Length, so mStarsBases needs at least as many entries as
				// mStars.
				for (int i = 0; i < mStars.Length; ++i) mStarsBases[i].SetActive(true);
			}

			public void CloseStars()
			{
				for (int i = 0; i < mStars.Length; ++i) mStars[i].SetActive(false);
				for (int i = 0; i < mStars.Length; ++i) mStarsBases[i].SetActive(false);
			}
		}
	}
}
