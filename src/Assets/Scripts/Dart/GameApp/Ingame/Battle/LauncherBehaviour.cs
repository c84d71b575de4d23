/*
 * Drives the aiming launcher graphic, which has two sprite pairs: a straight arrow with a half
 * circle, and a curve arrow with a half circle. ShowDefaultLauncher chooses which pair is visible
 * by scaling the other pair to zero, and it stores the actor base power. GetCalculatedActorPower
 * uses that stored power to boost shot power, but only in curve mode. AdjustSize is called with
 * the focused actor, the aim direction and a scale, and it orients, places, stretches and tints
 * whichever pair is active.
 */
namespace Dart.GameApp
{
    using UnityEngine;

    public class LauncherBehaviour : MonoBehaviour
    {
        public GameObject mArrow;
        public GameObject mHalfCircle;
        public GameObject mArrowCurve;
        public GameObject mHalfCircleCurve;

        /// <summary>
        /// True while the straight pair is shown; false means curve mode, which
        /// IsCurveLauncherActivated reports.
        /// </summary>
        private bool mDefaultLauncherActivated = false;
        /// <summary>
        /// Base power from the last ShowDefaultLauncher call, read only by GetCalculatedActorPower
        /// in curve mode.
        /// </summary>
        private float mCurrentActorBasePower = 0.0f;

        private tk2dSlicedSprite mArrowSprite;
        private tk2dSprite mHalfCircleSprite;
        private tk2dSlicedSprite mArrowCurveSprite;
        private tk2dSprite mHalfCircleCurveSprite;

        private void Awake()
        {
            // Starts in straight mode with zero base power; this works before the sprite fields
            // are cached because ShowDefaultLauncher touches only transforms.
            this.ShowDefaultLauncher(true, 0.0f);

            this.mArrowSprite = this.mArrow.GetComponent<tk2dSlicedSprite>();
            this.mHalfCircleSprite = this.mHalfCircle.GetComponent<tk2dSprite>();
            this.mArrowCurveSprite = this.mArrowCurve.GetComponent<tk2dSlicedSprite>();
            this.mHalfCircleCurveSprite = this.mHalfCircleCurve.GetComponent<tk2dSprite>();
        }

        public void ShowDefaultLauncher(bool normal, float actorBasePower)
        {
            this.mCurrentActorBasePower = actorBasePower;

            this.mDefaultLauncherActivated = normal;

            // Pairs are hidden by zero scale rather than SetActive, so all four objects stay
            // active.
            if (normal)
            {
                this.mArrow.transform.localScale = Vector3.one;
                this.mHalfCircle.transform.localScale = Vector3.one;
                this.mArrowCurve.transform.localScale = Vector3.zero;
                this.mHalfCircleCurve.transform.localScale = Vector3.zero;
            }
            else
            {
                this.mArrow.transform.localScale = Vector3.zero;
                this.mHalfCircle.transform.localScale = Vector3.zero;
                this.mArrowCurve.transform.localScale = Vector3.one;
                this.mHalfCircleCurve.transform.localScale = Vector3.one;
            }
        }

        public bool IsCurveLauncherActivated()
        {
            return !this.mDefaultLauncherActivated;
        }

        public float GetCalculatedActorPower(float power)
        {
            if (this.IsCurveLauncherActivated())
            {
                // Example: power 8 and base power 2 give 8 + (8 / 4) * 2 = 12; a base power of 0
                // leaves the power unchanged.
                return power + (power / 4.0f) * this.mCurrentActorBasePower;
            }

            return power;
        }

        public void AdjustSize(Transform focusedActor, Vector3 direction, float scale, bool powerMode)
        {
            Transform launcherTransform = this.transform;

            launcherTransform.up = direction;
            // Follows the focused actor's local position, offset 10 units along negative z.
            launcherTransform.localPosition = focusedActor.localPosition + new Vector3(0.0f, 0.0f, -10.0f);
            // Width grows with scale but is capped: scale 0.25 gives 0.85, and any scale of 0.4 or
            // more gives 1.0.
            launcherTransform.localScale = new Vector3(0.6f + Mathf.Min(scale, 0.4f), 1.0f, 1.0f);

            Color color = Color.yellow;
            if (this.mDefaultLauncherActivated)
            {
                color = powerMode ? Color.red : Color.yellow;
                // Arrow length is 100 + 200 * scale and is not capped: scale 0.5 gives 200.
                this.mArrowSprite.dimensions = new Vector2(this.mArrowSprite.dimensions.x, 100f + 200 * scale);
                this.mArrowSprite.color = color;
                // Half circle x tops out at 1.0 (0.4 + 0.6) and y at 1.0 (0.3 + 0.7), so both
                // reach full size at scale 0.6 and 0.7 respectively.
                this.mHalfCircle.transform.localScale = new Vector3(0.4f + Mathf.Min(scale, 0.6f), 0.3f + Mathf.Min(scale, 0.7f), 1.0f);
                // Alpha follows scale up to the colour's own alpha, so at scale 0 the half circle
                // is fully transparent.
                this.mHalfCircleSprite.color = new Color(color.r, color.g, color.b, Mathf.Min(scale, color.a));
            }
            else
            {
                // Curve mode uses blue and cyan where straight mode uses red and yellow, so the
                // power and normal states of the two modes look different.
                color = powerMode ? Color.blue : Color.cyan;
                this.mArrowCurveSprite.dimensions = new Vector2(this.mArrowCurveSprite.dimensions.x, 100f + 200 * scale);
                this.mArrowCurveSprite.color = color;
                this.mHalfCircleCurve.transform.localScale = new Vector3(0.4f + Mathf.Min(scale, 0.6f), 0.3f + Mathf.Min(scale, 0.7f), 1.0f);
                this.mHalfCircleCurveSprite.color = new Color(color.r, color.g, color.b, Mathf.Min(scale, color.a));
            }
        }
    }
}
