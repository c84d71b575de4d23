/*
 * Plays a frame-by-frame sprite effect on this object's own tk2dSprite by changing its sprite ID
 * as time passes. OnShow resets the counters, and the base class's Update drives UpdateAnimation
 * each frame. GetDuration falls back to a length derived from the sprite count and frame rate.
 */
using UnityEngine;

namespace Dart
{
    namespace GameApp
    {
        public class AnimationSprite : EffectBehaviour
        {
            public int mSpriteCount;
            public string mPreSpriteName;
            public int mFrameCount;

            private tk2dSprite mSprite;

            private float mPercentage;
            private int mCurrentIndex;


            private void Awake()
            {
                mSprite = GetComponent<tk2dSprite>();
            }

            public override void OnShow(Transform parent, Vector3 localPosition)
            {
                base.OnShow(parent, localPosition);

                mCurrentIndex = 0;
                mPercentage = 0f;
            }

            protected override void UpdateAnimation()
            {
                // mFrameCount acts as frames per second. The fractional remainder is kept when a
                // frame step happens.
                mPercentage += Time.smoothDeltaTime * mFrameCount;
                if (1f <= mPercentage)
                {
                    mPercentage -= 1f;
                    ++mCurrentIndex;

                    if (mSpriteCount <= mCurrentIndex)
                    {
                        if (mLooping)
                        {
                            mCurrentIndex = 0;
                            mPercentage = 0f;
                            // On wrap-around the first frame is shown again: prefix00 when there
                            // are several sprites, otherwise the bare prefix.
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

            /// <summary>
            /// When no explicit duration is set, the duration is the sprite count divided by the
            /// frame rate, so 12 sprites at 24 fps give 0.5 s. The count is cast to float first so
            /// the division is not truncated.
            /// </summary>
            public override float GetDuration()
            {
                float duration = base.GetDuration();
                if(duration <= 0f)
                {
                    duration = (float)mSpriteCount / mFrameCount;
                }
                return duration;
            }
        }
    }
}
