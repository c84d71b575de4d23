/*
 * Pulses the scale between the min and max width and height once every mDuration seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class MapAniYoyo : MonoBehaviour
    {
        public float mDuration = 1.0f;
        public float mMaxWidth = 1.0f;
        public float mMinWidth = 1.0f;
        public float mMaxHeight = 1.0f;
        public float mMinHeight = 1.0f;

        private float mPercentage = 0;

        private void Update()
        {
            mPercentage += Time.smoothDeltaTime / mDuration;

            if (1.0f < mPercentage)
            {
                mPercentage -= 1.0f;
            }

            // The absolute sine of the phase times 180° runs 0, 1, 0 across a cycle, so with
            // mDuration 1 the scale peaks at 0.5 s; with all defaults at 1 the scale never
            // changes.
            float val = Mathf.Abs(Mathf.Sin(mPercentage * 180.0f * Mathf.Deg2Rad));

            float width = Mathf.Lerp(mMinWidth, mMaxWidth, val);
            float height = Mathf.Lerp(mMinHeight, mMaxHeight, val);

            transform.localScale = new Vector3(width, height, 1.0f);
        }
    }
}
