/*
 * Animates a stage becoming cleared. It labels the stage with the number looked up from navOrder
 * and shows the zero-star sprite. It then reveals one star per earned star, each with its particle
 * effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class StageChallengeToEnable : ButtonChangeAnimation
    {
        public Sprite[] mStars;
        public ParticleSystem[] mParticle;
        public Text mText;
        public Image mStarImage;

        public override IEnumerator ShowChangeAnim(int navOrder)
        {
            int stageNum = DataManager.SpotInfo.mNavigations[navOrder].mNumber;
            int starCount = PlayerInfo.Instance.GetStarCount(stageNum);

            mText.text = stageNum + string.Empty;

            mStarImage.sprite = mStars[0];
            yield return new WaitForSeconds(0.5f);

            // Each star takes 0.5 s, plus a 0.5 s lead and a 0.5 s tail, so three stars take 2.5
            // s. mStars needs starCount + 1 sprites and mParticle needs starCount entries.
            for (int i = 1; i <= starCount; ++i)
            {
                mParticle[i - 1].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.25f);

                mStarImage.sprite = mStars[i];
                yield return new WaitForSeconds(0.25f);
            }

            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// Same sequence, with the label fixed at 1 and the star count passed in.
        /// </summary>
        public IEnumerator TestShowChangeAnim(int starCount)
        {
            mText.text = 1 + string.Empty;

            mStarImage.sprite = mStars[0];
            yield return new WaitForSeconds(0.5f);

            for (int i = 1; i <= starCount; ++i)
            {
                mParticle[i - 1].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.25f);

                mStarImage.sprite = mStars[i];
                yield return new WaitForSeconds(0.25f);
            }

            yield return new WaitForSeconds(0.5f);
        }
    }
}
