/*
 * Plays a frame-by-frame sprite effect on a child object named "Spread" by swapping its sprite ID
 * over time, with an optional rotation when shown. OnShow resets the counters. The base class's
 * Update then calls UpdateAnimation every frame until the last frame either ends the effect or,
 * when looping, restarts it.
 */
using UnityEngine;

namespace Dart
{
    namespace GameApp
    {
        public class AnimationChildSprite : EffectBehaviour
        {
            public int mSpriteCount;
            public string mPreSpriteName;
            public int mFrameCount;

            private tk2dSprite mSprite;

            private float mPercentage;
            private int mCurrentIndex;


            private void Awake()
            {
                // Requires a direct child named Spread that carries a tk2dSprite.
                mSprite = transform.Find("Spread").GetComponent<tk2dSprite>();
            }


            public override void OnShow(Transform parent, Vector3 localPosition)
            {
                base.OnShow(parent, localPosition);

                mCurrentIndex = 0;
                mPercentage = 0f;
            }

            public void OnShow(Transform parent, Vector3 localPosition, float dir)
            {
                OnShow(parent, localPosition);

                transform.localRotation = Quaternion.identity;
                // The rotation is reset first so that repeated shows of a pooled object do not
                // accumulate. dir is in degrees about the Z axis.
                transform.Rotate(Vector3.forward, dir);
            }

            protected override void UpdateAnimation()
            {
                // mFrameCount works as frames per second. At 20 fps and 0.016 s per frame,
                // mPercentage gains 0.32 per frame, so the index advances about every fourth
                // frame.
                mPercentage += Time.smoothDeltaTime * mFrameCount;
                if (1f <= mPercentage)
                {
                    // Subtracting 1 instead of zeroing keeps the leftover fraction, so the frame
                    // timing does not drift.
                    mPercentage -= 1f;
                    ++mCurrentIndex;

                    if (mSpriteCount <= mCurrentIndex)
                    {
                        if (mLooping)
                        {
                            mCurrentIndex = 0;
                            mPercentage = 0f;
                            // With more than one sprite the names are mPreSpriteName plus a
                            // two-digit index (prefix00, prefix01, and so on). With a single
                            // sprite the bare prefix is used.
                            mSprite.spriteId = mSprite.GetSpriteIdByName(1 < mSpriteCount ? mPreSpriteName + mCurrentIndex.ToString("D2") : mPreSpriteName);
                        }
                        else
                        {
                            EndAnimation();
                        }
                    }
                    else
                    {
                        if (1 < mSpriteCount)
                        {
                            mSprite.spriteId = mSprite.GetSpriteIdByName(mPreSpriteName + mCurrentIndex.ToString("D2"));
                        }
                        else
                        {
                            mSprite.spriteId = mSprite.GetSpriteIdByName(mPreSpriteName);
                        }
                    }
                }
            }
        }
    }
}
