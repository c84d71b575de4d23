/*
 * Loops a rising, growing, fading puff: over 2.4 s alpha falls from 1 to 0, scale grows from 1 to
 * 1.8 and the object rises about 40 units, then everything snaps back and repeats.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class MapAniSmoke : MonoBehaviour
    {
        private const float cDuration = 2.4f;
        private const float cMaxSize = 1.8f;

        public Image mSmokeImage;

        private float mSize;

        private float mAlpha;

        private float mY;
        private float mElapsedY;

        private void Update()
        {
            mAlpha -= Time.smoothDeltaTime / cDuration;
            float percentage = 1.0f - mAlpha;

            // This branch is also taken on the first frame, since mAlpha starts at 0. The reset
            // moves the object down by the distance risen. Mid-cycle, after 1.2 s, alpha is 0.5,
            // scale 1.4 and the rise about 20.
            if (1.0f <= percentage)
            {
                mAlpha = 1.0f;
                mSize = 1.0f;

                mY = -mElapsedY;
                mElapsedY = 0;
            }
            else
            {
                mSize = Mathf.Lerp(1.0f, cMaxSize, percentage);
                mY = 40.0f * (Time.smoothDeltaTime / cDuration);
                mElapsedY += mY;
            }

            mSmokeImage.color = new Color(1.0f, 1.0f, 1.0f, mAlpha);
            transform.localScale = new Vector3(mSize, mSize, 1.0f);

            Vector3 pos = transform.localPosition;
            transform.localPosition = new Vector3(pos.x, pos.y + mY, pos.z);
        }

    }
}
