/*
 * Blinks a skill-full indicator, made of background, bar and text images, on an actor. Start
 * builds a UniRx chain that runs CoActiveEffect and then CoInactiveEffect, and repeats until this
 * object is destroyed. While the parent actor's skill is full and the actor is alive, the images
 * alternate 0.3 s on and 0.3 s off; otherwise they stay hidden.
 */
using UnityEngine;
using System.Collections;
using Dart.GameApp;
using UnityEngine.UI;
using UniRx;
using System;
using UniRx.Operators;
using System.Collections.Generic;


namespace Dart
{
    namespace GameApp
    {
        public class SkillFullBar : MonoBehaviour
        {
            [SerializeField]
            Image mBackground;
            [SerializeField]
            Image mBar;
            [SerializeField]
            Image mText;

            const float cBlinkDelayTime = 0.3f;

 
            [SerializeField]
            ActorInfo mParent;

    

            private  void Awake()
            {
                // Overwrites the serialized reference with the ActorInfo on the direct parent.
                mParent = transform.parent.GetComponent<ActorInfo>();
         
            }

            void ActiveEffect()
            {
                mBackground.gameObject.SetActive(true);
                mBar.gameObject.SetActive(true);
                mText.gameObject.SetActive(true);
            }

            void InactiveEffect()
            {
                mBackground.gameObject.SetActive(false);
                mBar.gameObject.SetActive(false);
                mText.gameObject.SetActive(false);
            }


            void Start()
            {
                // SelectMany starts the second coroutine after the first completes.
                // RepeatUntilDestroy subscribes again on each completion and stops when this
                // object is destroyed, and the empty Subscribe starts the chain.
                Observable.FromCoroutine(()=>CoActiveEffect())
                .SelectMany(()=>CoInactiveEffect())
                .RepeatUntilDestroy(this)
                .Subscribe(_=>{});


            }

            IEnumerator CoActiveEffect()
            {
                // The state is checked once per half-cycle, so a change in skill or life state
                // shows up within about 0.3 s.
                if (mParent.GetActor().IsSkillFull() && !mParent.IsDead())
                {
                    ActiveEffect();
                    yield return Observable.Timer(TimeSpan.FromSeconds(cBlinkDelayTime)).ToYieldInstruction();
                }
                else InactiveEffect();

            }

            IEnumerator CoInactiveEffect()
            {
                if (mParent.GetActor().IsSkillFull() && !mParent.IsDead())
                {
                    InactiveEffect();
                    yield return Observable.Timer(TimeSpan.FromSeconds(cBlinkDelayTime)).ToYieldInstruction();
                }
                else InactiveEffect();

            }
            void OnEnable()
            {
                // The indicator starts hidden each time the object is enabled, until the next
                // cycle decides whether to show it.
                InactiveEffect();
            }
        }
    }
}
