/*
 * Builds the coin shop list. Five coin products are registered through Money.AddCoin, one panel
 * per sprite is laid out by cloning a template, and each panel's SubProductPanel receives its
 * product. The template itself serves as the first row.
 */
using Dart.GameApp;
using Dart.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class SubCoin : MonoBehaviour
    {

        public Image mPanel;
        public Sprite[] mCoinSprites;
        Image[] mPanels;
        Money[] mCoinPrices;

        public void Awake()
        {
            // Indices 0 to 4 are filled below, so mCoinSprites needs at least five entries.
            mCoinPrices = new Money[mCoinSprites.Length];

            mCoinPrices[0] = Money.AddCoin("coin_product_0", 1000, 1, mCoinSprites[0]);
            mCoinPrices[1] = Money.AddCoin("coin_product_1", 5000, 3, mCoinSprites[1]);
            mCoinPrices[2] = Money.AddCoin("coin_product_2", 11000, 5, mCoinSprites[2]);
            mCoinPrices[3] = Money.AddCoin("coin_product_3", 36000, 15, mCoinSprites[3]);
            mCoinPrices[4] = Money.AddCoin("coin_product_4", 120000, 45, mCoinSprites[4]);

            mPanels = new Image[mCoinSprites.Length];

            float x = mPanel.rectTransform.anchoredPosition.x;
            float y = mPanel.rectTransform.anchoredPosition.y;
            float deltaHeight = mPanel.rectTransform.sizeDelta.y;
            for (int i = 0; i < mCoinSprites.Length; ++i)
            {
                if (i == 0)
                {
                    this.mPanels[0] = mPanel;
                }
                else
                {
                    mPanels[i] = UnityEngine.Object.Instantiate(mPanel.gameObject).GetComponent<Image>();
                    mPanels[i].rectTransform.SetParent(mPanel.rectTransform.parent);
                    // Rows stack downward with a 16-unit gap: with a 100-high panel, row 2 sits
                    // 232 below the template.
                    mPanels[i].rectTransform.anchoredPosition = new Vector2(x, y - (deltaHeight + 16f) * i);
                }

                
            }
            for (int i = 0; i < mCoinSprites.Length; ++i)
            {
                // Each panel, whether the template or a clone, must carry a SubProductPanel.
                var panel = mPanels[i].GetComponent<SubProductPanel>();
                panel.SetData(mCoinPrices[i]);
            }
        }
    }
}
