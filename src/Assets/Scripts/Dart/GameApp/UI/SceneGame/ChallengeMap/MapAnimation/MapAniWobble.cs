/*
 * Tilts the object back and forth by up to mAngleRegion degrees on a cosine. mSpeed is in degrees
 * per second, so 90 gives a 4 s swing, and with both at their default of 0 nothing moves.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class MapAniWobble : MonoBehaviour
    {
        public float mAngleRegion = 0;
        public float mSpeed = 0;

        private float mAngle = 0;

        public void Update()
        {
            mAngle += (Time.smoothDeltaTime * mSpeed);

            if (360 < mAngle)
            {
                mAngle -= 360;
            }
            float result = Mathf.Cos(Mathf.Deg2Rad * mAngle);

            this.transform.localRotation = Quaternion.identity;
            float angle = result * mAngleRegion;
            this.transform.Rotate(Vector3.forward, angle);
        }
    }
}
