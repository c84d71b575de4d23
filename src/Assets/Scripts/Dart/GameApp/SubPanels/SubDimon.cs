/*
 * Builds the Dimon shop list the same way as the coin list, but takes each product's count and
 * price from the ProductSpecManager specs. Cloned panels are stacked under the template and filled
 * through SubProductPanel.
 */
using Dart.GameApp;
using Dart.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class SubDimon : MonoBehaviour
    {
        public Image mPanel;
        public Sprite[] mDimonSprites;
        Image[] mPanels;
        Money[] mDimonPrices;

        public void Awake()
        {
            mDimonPrices = new Money[mDimonSprites.Length];
            var products = ProductSpecManager.GetSpecs();
            // The count is fixed at five products, so both the specs and mDimonSprites need at
            // least five entries.
            for (int i = 0; i < 5; ++i)
            {
                // mPrice is a string, and int.Parse throws if it is not a whole number.
                mDimonPrices[i] = Money.AddDimon("dimon_product_" + i, products[i].mCount[0], int.Parse(products[i].mPrice), mDimonSprites[i]);
            }

            mPanels = new Image[mDimonSprites.Length];
            float x = mPanel.rectTransform.anchoredPosition.x;
            float y = mPanel.rectTransform.anchoredPosition.y;
            float deltaHeight = mPanel.rectTransform.sizeDelta.y;
            for (int i = 0; i < mDimonSprites.Length; ++i)
            {
                if (i == 0)
                {
                    this.mPanels[0] = mPanel;
                }
                else
                {
                    mPanels[i] = UnityEngine.Object.Instantiate(mPanel.gameObject).GetComponent<Image>();
                    mPanels[i].rectTransform.SetParent(mPanel.rectTransform.parent);
                    // Same stacking as the coin list: panel height plus 16 per row.
                    mPanels[i].rectTransform.anchoredPosition = new Vector2(x, y - (deltaHeight + 16f) * i);
                }

            }
            for (int i = 0; i < mDimonSprites.Length; ++i)
            {
                var panel = mPanels[i].GetComponent<SubProductPanel>();
                panel.SetData(mDimonPrices[i]);
            }
        }
    }
}
