/*
 * A debug row that ties two UI sliders to one actor type's level and capacity in PlayerInfo. Init
 * wires the sliders, and OnShow loads the stored values into them. Every later slider change
 * truncates the value to an integer, writes it back to PlayerInfo and rewrites the matching label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class DebugLevelActorLine : MonoBehaviour
    {
        //액터들의 수치를 제어하도록 지원.
        public Text mLevelText;
        public Text mLevelCapacity;

        public Slider mLevelSlider;
        public Slider mCapacitySlider;

        EActorType mActorType;
        string mActorName;

        /// <summary>
        /// Must run before OnShow: it fixes the actor type used as the PlayerInfo key and label
        /// prefix. Each call adds another listener, so calling it twice would run every handler
        /// twice per change.
        /// </summary>
        public void Init(EActorType actorType)
        {
            this.mActorType = actorType;
            mActorName = actorType.ToString();

            mLevelSlider.onValueChanged.AddListener(RaiseLevel);
            mCapacitySlider.onValueChanged.AddListener(RaiseCapacity);
        }

        public void OnShow()
        {
            mLevelSlider.value = PlayerInfo.Instance.GetLevel(mActorType);
            mCapacitySlider.value = PlayerInfo.Instance.GetCapacity(mActorType);

            // Assigning Slider.value fires onValueChanged only when the value actually changes, so
            // these explicit calls make sure the labels are drawn and the values written back even
            // when they are unchanged.
            SetLevel((int)mLevelSlider.value);
            SetCapacity((int)mCapacitySlider.value);
        }
        void SetLevel(int value)
        {
            mLevelText.text = mActorName + " 레벨: " + value;
            PlayerInfo.Instance.ForceSetLevel(mActorType, value);
        }
        void SetCapacity(int value)
        {
            mLevelCapacity.text = mActorName + " 능력: " + value;
            PlayerInfo.Instance.SetCapacity(mActorType, value);
        }

        #region publics

        /// <summary>
        /// Slider callback. The float is truncated toward zero, so a slider value of 3.9 is stored
        /// as level 3.
        /// </summary>
        public void RaiseLevel(float value)
        {
            SetLevel((int)value);
        }
        public void RaiseCapacity(float value)
        {
            SetCapacity((int)value);
        }

        #endregion
    }

}
