/*
 * A button for one potion type. Init stores the type, writes its coin price into the label and
 * tints the potion effect with the type's colour from EPotionTypeInfo. GetCoin reads the price
 * from the current mType, so it reflects whatever type Init or the inspector set last.
 */
using UnityEngine;

namespace Dart.GameApp
{
    using UnityEngine.UI;


    public class PotionButton : MonoBehaviour
    {
        public EPotionType mType;

        public Image mCoinImage;
        public Text mCoinAmount;
        public Button mButton;
        public PotionEffect mPotionEffect;

        public void Init(EPotionType type)
        {
            this.mType = type;
            this.mCoinAmount.text = EPotionTypeInfo.GetCoin(type) + string.Empty;
            this.mPotionEffect.SetColor(this.GetEffectColor());
        }

        public Button GetButton()
        {
            return this.mButton;
        }
        
        public Vector2 GetAnchoredPosition()
        {
            // Assumes this object's transform is a RectTransform; on a plain Transform the as-cast
            // yields null and reading anchoredPosition throws.
            return (this.transform as RectTransform).anchoredPosition;
        }

        public void SetDisable()
        {
            
        }

        public void SetEnable()
        {
            
        }

        public int GetCoin()
        {
            return EPotionTypeInfo.GetCoin(this.mType);
        }

        private Color GetEffectColor()
        {
            return EPotionTypeInfo.GetColor(this.mType);
        }

        public void ChangeToFree()
        {
        }

        public void ChangeToPay()
        {
            
        }

        public void ShowPotionEffect(bool show)
        {
            // Passes the flag straight to the potion effect, which does the showing or hiding.
            this.mPotionEffect.OnShow(show);
        }
    }
}
