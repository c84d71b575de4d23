/*
 * Animates a stage unlocking: it labels the stage with the number for navOrder, shows the disabled
 * sprite for one second, then the enabled sprite for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class StageDisableToChallenge : ButtonChangeAnimation
    {
        public Sprite mDisable;
        public Sprite mEnable;
        public Text mText;

        private Image mImage;

        /// <summary>
        /// Caches the Image on this object for ShowChangeAnim, so the object must have one.
        /// </summary>
        private void Awake()
        {
            mImage = GetComponent<Image>();
        }

        public override IEnumerator ShowChangeAnim(int navOrder)
        {
            int stageNum = DataManager.SpotInfo.mNavigations[navOrder].mNumber;

            mText.text = stageNum + string.Empty;

            mImage.sprite = mDisable;
            yield return new WaitForSeconds(1.0f);

            mImage.sprite = mEnable;
            yield return new WaitForSeconds(1.0f);
        }
    }
}
