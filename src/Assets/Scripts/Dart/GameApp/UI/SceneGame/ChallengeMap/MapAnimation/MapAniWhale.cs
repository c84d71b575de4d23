/*
 * Rocks a whale with one cosine cycle every 1.5 s at 240° per second. The whale tilts up to 2°
 * each way, the wave widens up to 2% at both extremes, and the water bobs 4 units around its Awake
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class MapAniWhale : MonoBehaviour
    {
        public Image mWhale;
        public Image mWave;

        public GameObject mWater;
        private Vector3 mWaterOrgPos;

        private float mAngle = 0;
        private float mAngleRegion = 2;
        private float mSpeed = 240.0f;

        private void Awake()
        {
            mWaterOrgPos = mWater.transform.localPosition;
        }

        private void Update()
        {
            mAngle += (Time.smoothDeltaTime * mSpeed);

            if (360 < mAngle)
            {
                mAngle -= 360;
            }
            float cosResult = Mathf.Cos(Mathf.Deg2Rad * mAngle);

            // Resetting the rotation before Rotate keeps the tilt absolute rather than
            // accumulating. At 180° the whale sits at -2° and the water 4 units up.
            mWhale.transform.localRotation = Quaternion.identity;
            float angle = cosResult * mAngleRegion;
            mWhale.transform.Rotate(Vector3.forward, angle);

            float scaleX = Mathf.Lerp(1.0f, 1.02f, Mathf.Abs(cosResult));
            mWave.transform.localScale = new Vector3(scaleX, 1.0f, 1.0f);

            Vector3 pos = mWater.transform.localPosition;
            pos.y = mWaterOrgPos.y - (cosResult * 4.0f);
            mWater.transform.localPosition = pos;
        }
    }
}
