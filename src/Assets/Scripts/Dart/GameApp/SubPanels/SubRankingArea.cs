/*
 * Fills the ranking images with sprites and shows a ranking number when OnShow is called. Slot 0
 * always gets the first sprite, and the other slots cycle through the sprites starting at an
 * offset taken from the player's current navigation entry.
 */
using Dart.GameApp;
using Dart.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class SubRankingArea : MonoBehaviour
    {
        public Image[] mRankingImages;
        public Sprite[] mTempImage;
        public Text mMyRanking;

        void Start()
        {

        }

        void Update()
        {

        }

        public void OnShow()
        {
            // Random.Range with ints excludes the upper bound, so this value is 4 to 39 unless a
            // slot below overrides it.
            int myRanking = UnityEngine.Random.Range(4, 40);

            //temp id
            mRankingImages[0].sprite = mTempImage[0];
            int seedIndex = PlayerInfo.Instance.GetCurrentNavigationOrder();
            int navigationIndex = DataManager.SpotInfo.mNavigations[seedIndex].mNumber;
            int imageIndex = navigationIndex % mTempImage.Length;
            for (int i = 1; i < mRankingImages.Length; i++)
            {
                // The slot that receives sprite 0 again becomes the ranking. For example, with 5
                // sprites, 6 slots and navigation number 7, filling starts at index 2, slots 1 to
                // 5 get sprites 2, 3, 4, 0, 1, and the ranking is set to 4.
                if(imageIndex == 0)
                {
                    myRanking = i;
                }
                mRankingImages[i].sprite = mTempImage[imageIndex++];
                if (mTempImage.Length <= imageIndex)
                {
                    imageIndex = 0;
                }
            }

            mMyRanking.text = myRanking + "";
        }
    }
}
