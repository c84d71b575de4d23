/*
 * Base class for pooled visual effects. OnShow parents the object, activates it and turns on the
 * per-frame UpdateAnimation. Subclasses finish through EndAnimation, which notifies the listener
 * set by AddListener and then drops it. ForceStop does the same from outside the effect.
 */
using UnityEngine;

namespace Dart
{
    namespace GameApp
    {
        public class EffectBehaviour : MonoBehaviour
        {
            /// <summary>
            /// Set by AddListener before each show. EndAnimation and ForceStop both call it and
            /// then clear it, so AddListener must run first and only one end call can follow each
            /// show.
            /// </summary>
            private IEffectEvent mEventListener;
            private EEffectType mType;

            /// <summary>
            /// Gates Update so that a pooled, hidden effect does nothing.
            /// </summary>
            private bool mShow;
            protected float mDuration;
            public bool mLooping;

            public void Constructor(EEffectType type)
            {
                mType = type;
            }

            public EEffectType GetEffectType()
            {
                return mType;
            }

            public virtual void OnShow(Transform parent, Vector3 localPosition)
            {
                transform.SetParent(parent);
                transform.localPosition = localPosition;
                gameObject.SetActive(true);

                mShow = true;
            }

            private void Update()
            {
                if (mShow)
                {
                    UpdateAnimation();
                }
            }

            protected virtual void UpdateAnimation()
            {

            }

            protected virtual void EndAnimation()
            {
                mShow = false;
                mEventListener.OnEndListener(this);
                mEventListener = null;
            }

            public void AddListener(EffectManager manager)
            {
                mEventListener = manager;
            }

            public virtual void ForceStop()
            {
                mShow = false;
                mEventListener.OnEndListener(this);
                mEventListener = null;
            }

            public virtual float GetDuration()
            {
                return mDuration;
            }
        }
    }
}
