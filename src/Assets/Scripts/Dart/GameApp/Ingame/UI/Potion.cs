/*
 * Holds a potion type set in the inspector and, at Start, shows a fixed label followed by that
 * type's coin price from EPotionTypeInfo.GetCoin.
 */
namespace Dart.GameApp
{
    using UnityEngine;
    using UnityEngine.UI;

    public class Potion : MonoBehaviour
    {
        [SerializeField]
        private EPotionType mType;
        [SerializeField]
        private Text mPriceCoin;

        private void Start()
        {
            this.mPriceCoin.text = "1회 구입 : " + this.GetCoin();
        }

        public int GetCoin()
        {
            return EPotionTypeInfo.GetCoin(mType);
        }

        public EPotionType GetPotionType()
        {
            return this.mType;
        }
    }
}
