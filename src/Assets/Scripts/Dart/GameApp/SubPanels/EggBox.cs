/*
 * Shows one actor's portrait, level number and a horizontal level bar, and animates the bar and a
 * level-up pop. Ready fills the box. With growUp it shows the previous level and a static bar, and
 * a later ShowEffects call runs the level-up sequence. In that sequence the bar fills to full
 * width, then GrowUpLevelUp plays the pop effects, enlarges the level-up image while draining the
 * bar, and finally writes the current level. The bar's full width is captured once into
 * mOriginalSize, and every size change scales from it.
 */
using Dart.GameApp;
using Dart.Utility;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace Dart.GameApp
{
    public class EggBox : MonoBehaviour
    {
        public RawImage mCharacterImage;
        public Image mLevelBar;
        public Text mLevel;
        public Image mImageLevelUp;

        bool mSetSize;
        /// <summary>
        /// Full-width bar size. InitSize reads it after Awake has set it to (100, 14), and every
        /// bar width is a fraction of its x.
        /// </summary>
        Vector2 mOriginalSize;

        EActorType mActorType;

        void Awake()
        {
            // Fixed placement of the bar inside the box, applied before InitSize reads the size.
            mLevelBar.rectTransform.anchoredPosition = new Vector2(-35f, -54f);
            //온전히 4개일 때 보여지는 크기 ==> (100, 14)
            mLevelBar.rectTransform.sizeDelta = new Vector2(100f, 14f);
        }

        void InitSize()
        {
            // Later calls return early, so a bar already shrunk by Remove or by an animation is
            // never taken as the full width.
            if (mSetSize)
                return;
            mSetSize = true;
            mOriginalSize = mLevelBar.rectTransform.sizeDelta;
        }

        public void Ready(EActorType actorType)
        {
            this.Ready(actorType, false);
        }

        public void Ready(EActorType actorType, bool growUp)
        {
            InitSize();

            mActorType = actorType;

            mCharacterImage.enabled = true;
            // The team texture array is indexed by the actor type's integer value, so it needs an
            // entry for every actor passed in.
            mCharacterImage.texture = AppLogic.Instance.mZalronixTeamTextures[(int)actorType];
            mCharacterImage.SetNativeSize();

            float p = PlayerInfo.Instance.GetRemainPercentageToNextLevel(actorType);
            int level = PlayerInfo.Instance.GetLevel(actorType);
            // With growUp the old level (level - 1) stays shown until GrowUpLevelUp writes the new
            // one; for example, level 5 shows 5 normally but 4 during a level-up.
            mLevel.text = (growUp ? level - 1 : level) + "";

            // Unity's object test skips this step when the level-up image field is unassigned or
            // destroyed.
            if (mImageLevelUp)
            {
                // Zero size hides the level-up image until GrowUpLevelUp grows it.
                mImageLevelUp.rectTransform.sizeDelta = Vector3.zero;
            }

            // growUp sets the bar at once to the remaining percentage; otherwise the bar animates
            // from zero to that width over 0.4 seconds.
            if (growUp)
                SetLevelBarSize(p);
            else
                SetLevelBarSize(p, false, 0);
        }

        public void Remove()
        {
            mCharacterImage.enabled = false;
            mCharacterImage.texture = null;
            mLevel.text = string.Empty;
            // Width zero empties the bar, and the height stays at the captured value.
            SetLevelBarSize(0);
        }

        public void SetLevelBarSize(float percentage)
        {
            // Only the upper end is clamped: on a 100-wide bar, 1.4 gives the full 100 and 0.35
            // gives 35.
            percentage = Mathf.Min(1, percentage);
            Vector2 v = mOriginalSize;
            v.x = mOriginalSize.x * percentage;
            mLevelBar.rectTransform.sizeDelta = v;
        }

        void SetLevelBarSize(float percentage, bool growUp, int index)
        {
            percentage = Mathf.Min(1, percentage);
            // A grow-up run always targets the full width and does not use percentage.
            float size = growUp ? mOriginalSize.x : mOriginalSize.x * percentage;
            StartCoroutine(SettingLevelBarSize(size, growUp, index));
        }

        IEnumerator SettingLevelBarSize(float size, bool growUp, int index)
        {
            float duration = growUp ? 1.7f : 0.4f;
            float percentage = 0;
            // percentage runs from 0 past 1 in steps of smoothDeltaTime / duration; at about 60
            // frames per second and 0.4 seconds, that is roughly 24 frames.
            while (percentage <= 1)
            {
                Vector2 newSize = mOriginalSize;
                // Bounce easing for a level-up fill and back easing (a slight overshoot) for a
                // normal fill, both starting from width 0.
                newSize.x = growUp ? Easing.EaseOutBounce(0, size, percentage) : Easing.EaseOutBack(0, size, percentage);
                mLevelBar.rectTransform.sizeDelta = newSize;

                percentage += Time.smoothDeltaTime / duration;

                yield return null;
            }

            if (growUp)
            {
                //레벨업 Effect 보여주기-레벨업 폰트가 아래에서 점점 커지면서 튀어나온다.
                yield return StartCoroutine(GrowUpLevelUp(index));
            }
        }

        public void ShowEffects(bool growUp, int index)
        {
            if (growUp)
            {
                // Only the growUp path does anything. Its percentage argument is replaced by the
                // full-width target, and index staggers this box's effect.
                SetLevelBarSize(PlayerInfo.Instance.GetRemainPercentageToNextLevel(mActorType), true, index);
            }
        }

        IEnumerator GrowUpLevelUp(int index)
        {
            // Index 0 starts at once, while index 2 waits 0.5 * 2 = 1 second.
            if (0 < index)
            {
                //차례대로 레벨업 Effect 보여주기 위해서 지연 시간을 준다.
                yield return new WaitForSeconds(0.5f * index);
            }

            // Waits for the pop effect's own duration before the image and bar animate.
            EffectBehaviour popLevelUp = EffectManager.ShowEffect(EEffectType.PopLevelUp, transform, new Vector3(0, 0, -1));
            yield return new WaitForSeconds(popLevelUp.GetDuration());

            // Level-up image target: width fixed at 82, height eased from 0 to 119.
            Vector2 upSize = new Vector2(82, 119);
            Vector2 barSize = mOriginalSize;
            float originalWidth = barSize.x;
            SetLevelBarSize(0);
            float percentage = 0;
            // Over 1.5 seconds the image height bounces up while the bar width eases from full
            // down to 0 in the same frames.
            while (percentage <= 1)
            {
                upSize.y = Easing.EaseOutBounce(0, 119, percentage);
                mImageLevelUp.rectTransform.sizeDelta = upSize;

                barSize.x = Easing.EaseOutCubic(originalWidth, 0, percentage);
                mLevelBar.rectTransform.sizeDelta = barSize;

                percentage += Time.smoothDeltaTime / 1.5f;
                yield return null;
            }

            // Reads the level again, so the text now shows the new level that Ready held back.
            int currentLevel = PlayerInfo.Instance.GetLevel(mActorType);
            mLevel.text = currentLevel + "";

            // 4레벨 마크 터지는 Effect
            // Pop_StarClear_Effect(x, y) ==> (70, 100) 
            EffectBehaviour popStarClearEffect = EffectManager.ShowEffect(EEffectType.PopStarClearEffect, mLevel.transform, new Vector3(70, 100, -1));
            yield return new WaitForSeconds(popStarClearEffect.GetDuration());
        }

        public EActorType GetActorType()
        {
            return mActorType;
        }
    }
}
