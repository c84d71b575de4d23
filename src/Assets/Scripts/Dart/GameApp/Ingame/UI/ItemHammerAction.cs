/*
 * Animates a hammer UI element in two steps. First, FocusHammer places the body and shrinks and
 * rotates a focus ring. Then AttackHammer swings the joint from a tilted base rotation to upright
 * and back, and finally starts ReturnHammer, which hides the body again. Both steps are
 * IEnumerators that callers run as coroutines, one after the other, and they depend on the
 * rotations set by ResetPosition. CloseAction stops every coroutine running on this component.
 */
namespace Dart.GameApp
{
    using System.Collections;
    using UnityEngine;

    public class ItemHammerAction : MonoBehaviour
    {
        public RectTransform mBody;
        public RectTransform mJoint;
        public GameObject mFocusRing;

        private Quaternion mBaseRotation;
        private Quaternion mTargetRotation;

        private const float cRotation = -55.0f;
        private const float cFocusDuration = 0.5f;
        private const float cAttackDuration = 0.3f;
        private const float cReturnDuration = 0.4f;
        private const float cDelayDuration = 0.1f;

        private void Awake()
        {
            this.gameObject.GoPool();
            // The hammer is moved under the game UI transform so its anchored positions are taken
            // in that space.
            this.transform.SetParent(AppLogic.Instance.GetGameUiTransform());
            this.ResetPosition();
        }

        public void ResetPosition()
        {
            this.mFocusRing.SetActive(false);

            // The base rotation is -55 degrees about z and the target is identity, so every swing
            // and ring turn covers 55 degrees.
            this.mBaseRotation.eulerAngles = new Vector3(0.0f, 0.0f, cRotation);
            this.mTargetRotation = Quaternion.identity;

            // The body stays hidden at zero scale until FocusHammer scales it back to one.
            this.mBody.transform.localScale = Vector3.zero;
        }

        public void CloseAction()
        {
            this.StopAllCoroutines();
        }

        public void ShowReturnAnimation()
        {
            this.StartCoroutine(this.ReturnHammer());
        }

        public IEnumerator FocusHammer(Vector2 position)
        {
            this.mBody.anchoredPosition = position;

            this.mBody.transform.localScale = Vector3.one;
            this.mJoint.transform.localScale = Vector3.zero;
            this.mFocusRing.SetActive(true);

            // Only x and y shrink, from 1 to 0.7; the ring keeps its current z scale.
            Vector3 start = new Vector3(1.0f, 1.0f, this.mFocusRing.transform.localScale.z);
            Vector3 end = new Vector3(0.7f, 0.7f, this.mFocusRing.transform.localScale.z);
            float percentage = 0.0f;
            // Percentage is increased before use, so the last frame passes a value above 1; Slerp
            // and Lerp clamp it, so the ring lands exactly on its end pose after about 0.5 s.
            while (percentage <= 1.0f)
            {
                percentage += Time.smoothDeltaTime / cFocusDuration;

                this.mFocusRing.transform.rotation = Quaternion.Slerp(this.mBaseRotation, this.mTargetRotation, percentage);
                this.mFocusRing.transform.localScale = Vector3.Lerp(start, end, percentage);

                yield return null;
            }
        }

        public IEnumerator AttackHammer(Vector2 position)
        {
            this.mJoint.transform.localScale = Vector3.one;
            this.mJoint.rotation = this.mBaseRotation;

            float percentage = 0.0f;
            while (percentage <= 1.0f)
            {
                percentage += Time.smoothDeltaTime / cAttackDuration;

                this.mJoint.rotation = Quaternion.Slerp(this.mBaseRotation, this.mTargetRotation, percentage);

                yield return null;
            }

            // The ring is hidden as soon as the hammer lands, before the 0.1 s pause and the 0.4 s
            // swing back.
            this.mFocusRing.SetActive(false);

            yield return new WaitForSeconds(cDelayDuration);

            percentage = 0.0f;
            while (percentage <= 1.0f)
            {
                percentage += Time.smoothDeltaTime / cReturnDuration;

                this.mJoint.rotation = Quaternion.Slerp(this.mTargetRotation, this.mBaseRotation, percentage);

                yield return null;
            }

            yield return new WaitForSeconds(cDelayDuration);

            // The sequence ends by hiding the body through the ReturnHammer coroutine.
            this.ShowReturnAnimation();
        }

        protected IEnumerator ReturnHammer()
        {
            // Waits one frame, then hides the body by scaling it to zero and turns off the ring.
            yield return null;
            this.mBody.localScale = Vector3.zero;

            this.mFocusRing.SetActive(false);
        }
    }
}
