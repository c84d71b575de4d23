/*
 * Flipbook that cycles mImage through mSprite at mFrame frames per second, wrapping to the first
 * sprite after the last.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class MapAniSprite : MonoBehaviour
    {
        public Image mImage;
        public Sprite[] mSprite;
        public int mFrame = 5;

        private int mCurrentSpriteIndex = 0;

        private float mElapsedTime = 0;

        private void Update()
        {
            mElapsedTime += Time.smoothDeltaTime;

            if (1.0f / mFrame <= mElapsedTime)
            {
                // Subtracting one interval keeps the remainder, so timing does not drift; at 5
                // frames per second a sprite lasts 0.2 s.
                mElapsedTime -= 1.0f / mFrame;

                mCurrentSpriteIndex++;

                if (mSprite.Length - 1 < mCurrentSpriteIndex)
                {
                    mCurrentSpriteIndex = 0;
                }

                mImage.sprite = mSprite[mCurrentSpriteIndex];
            }
        }
    }
}
