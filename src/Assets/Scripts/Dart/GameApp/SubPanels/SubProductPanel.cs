using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    /// <summary>
    /// 상점의 상품(코인, 다이몬 묶음) 한 칸. 수량, 가격, 그림을 보여준다.
    /// </summary>
    public class SubProductPanel : MonoBehaviour
    {
        public Text mAmount; // 수량
        public Text mPrice; // 가격 (통화 기호 + 값)
        public Image mPicture; // 상품 그림

        public void SetData(Money money)
        {
            // Invariant culture groups thousands with commas on every device locale. For example,
            // 11000 becomes "11,000".
            mAmount.text = money.mAmount.ToString("#,0", CultureInfo.InvariantCulture);
            mPrice.text = money.mCurrency + money.mPrice.ToString("#,0", CultureInfo.InvariantCulture);
            mPicture.sprite = money.mSprite;
        }
    }
}
