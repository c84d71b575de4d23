/*
 * Builds static lookup tables once by loading a throwaway actor prefab, reading sprite IDs and
 * animation clips from its tk2d components, and then destroying it. Init must run before any table
 * is read. It fills mDefaultIds with one idle sprite ID per actor type, mIceBlockIds with one ID
 * per crack step, and cClipTables with a per-actor array of face clips whose wrap modes are
 * already set. ChangeAnimationClip later reads cClipTables to switch an animator to the clip for a
 * given actor type and face type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dart
{
    namespace GameApp
    {
        /// <summary>
        /// SpriteID를 이곳에 모두 모아 불러 자주 쓰이는 스프라이트들을 int 캐싱으로 불러오게 한다.
        /// 빙돌의 경우는 다른 캐릭터들과 다르게 여러개의 스프라이트가 필요로 하므로 그 정보도 이곳에 저장한다.
        /// </summary>
        public class SpriteId
        {
            /// <summary>
            /// Each value is indexed by (int)EActorFaceType. Entries exist only for the four actor
            /// types added in SetAnimationClipId, so the dictionary indexer throws
            /// KeyNotFoundException for any other key.
            /// </summary>
            private static readonly IDictionary<EActorType, tk2dSpriteAnimationClip[]> cClipTables = new Dictionary<EActorType, tk2dSpriteAnimationClip[]>(5);
            /// <summary>
            /// Indexed by actor type index, from 0 to EActorTypeInfo.GetCount() - 1, and filled by
            /// SetDefaultSptiteId.
            /// </summary>
            public static int[] mDefaultIds;
            /// <summary>빙돌의 갈라지는 애니메이션이 진행될 수 있는 단계</summary>
            public const int cIceBlockCrackStep = 5;
            /// <summary> 빙돌의 갈라지는 애니메이션을 위한 Sprite ID</summary>
            public static int[] mIceBlockIds;
          
            /// <summary>
            /// 초기화하면서 GameObject를 넣지 않고 SpriteId를 구한 다음에 Destroy시킨다.
            /// </summary>
            public static void Init()
            {
                // The prefab is used only as the source of its tk2dSprite and tk2dSpriteAnimator.
                // It is deactivated at once and destroyed at the end of Init.
                ActorBehaviour dummyActor = Prefab.LoadActor(EActorType.Zalronix);
                dummyActor.gameObject.SetActive(false);
                tk2dSprite dummySprite = dummyActor.GetComponent<tk2dSprite>();
                tk2dSpriteAnimator dummyAnimator = dummyActor.GetComponent<tk2dSpriteAnimator>();
                // The three setters only read from the components. All of them must run before the
                // dummy object is destroyed below.
                SetDefaultSptiteId(dummySprite);
                SetCrackSpriteId(dummySprite);
                SetAnimationClipId(dummyAnimator);
                UnityEngine.Object.Destroy(dummyActor.gameObject);
            }

            /// <summary>
            /// 빙돌을 제외한 다른 몬스터들의 기본에 사용할 수 있는 SpriteID를 구하는 부분
            /// </summary>
            /// <param name="sprite">Sprite 컴포넌트의 GameObject</param>
            private static void SetDefaultSptiteId(tk2dSprite sprite)
            {
                // Each name is the lowercase type name followed by "_status_idle_1". For a lower
                // name "abc" the lookup is "abc_status_idle_1".
                mDefaultIds = new int[EActorTypeInfo.GetCount()];

                for (int i = 0; i < EActorTypeInfo.GetCount(); ++i)
                {
                    string format = ("{0}{1}{2}");
                    string name = string.Format(format, EActorTypeInfo.GetLowerName(i), "_status_idle_", 1);
                    mDefaultIds[i] = sprite.GetSpriteIdByName(name);
                }
            }

            /// <summary>
            /// 빙돌의 알의 부서진 정도를 표시해주기 위한 빙돌알 스프라이트의 SpriteId를 구해서 넣기
            /// </summary>
            /// <param name="sprite">Sprite 컴포넌트의 GameObject</param>
            private static void SetCrackSpriteId(tk2dSprite sprite)
            {
                // The {2:00} format pads the step to two digits, so step 3 looks up "<ice
                // name>_status_idle_03". This differs from the unpadded "_1" in
                // SetDefaultSptiteId. With cIceBlockCrackStep = 5 the steps run from 00 to 04.
                mIceBlockIds = new int[cIceBlockCrackStep];

                for (int i = 0; i < mIceBlockIds.Length; ++i)
                {
                    string format = "{0}{1}{2:00}";
                    string name = string.Format(format, EActorTypeInfo.GetLowerName(EActorType.Ice), "_status_idle_", i);
                    mIceBlockIds[i] = sprite.GetSpriteIdByName(name);
                }
            }

            /// <summary>
            /// For each of four actor types, gathers one animation clip per face type, applies that
            /// face's wrap mode, and stores the array in cClipTables.
            /// </summary>
            private static void SetAnimationClipId(tk2dSpriteAnimator animator)
            {
                // 각 표정 상태마다 반복타입 적용 (Wrap Mode)
                tk2dSpriteAnimationClip.WrapMode[] wrapTypes = new tk2dSpriteAnimationClip.WrapMode[EActorFaceTypeInfo.GetCount()];
                wrapTypes[(int)EActorFaceType.IDLE] = tk2dSpriteAnimationClip.WrapMode.Once;
                wrapTypes[(int)EActorFaceType.IDLE2] = tk2dSpriteAnimationClip.WrapMode.Loop;
                wrapTypes[(int)EActorFaceType.ATTACK] = tk2dSpriteAnimationClip.WrapMode.Loop;
                wrapTypes[(int)EActorFaceType.ATTACK2] = tk2dSpriteAnimationClip.WrapMode.Once;
                wrapTypes[(int)EActorFaceType.HITTED] = tk2dSpriteAnimationClip.WrapMode.Loop;
                wrapTypes[(int)EActorFaceType.SUPRISE] = tk2dSpriteAnimationClip.WrapMode.Loop;
                wrapTypes[(int)EActorFaceType.WIN] = tk2dSpriteAnimationClip.WrapMode.Once;
                wrapTypes[(int)EActorFaceType.DIE] = tk2dSpriteAnimationClip.WrapMode.Once;
                wrapTypes[(int)EActorFaceType.ATTACK3] = tk2dSpriteAnimationClip.WrapMode.Loop;

                EActorType[] actorTypes = new EActorType[] { EActorType.Zalronix, EActorType.Uto, EActorType.Nora, EActorType.Jombi };

                for (int i = 0; i < actorTypes.Length; ++i)
                {
                    tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[EActorFaceTypeInfo.GetCount()];

                    for (int j = 0; j < EActorFaceTypeInfo.GetCount(); ++j)
                    {
                        // Clip names follow the pattern "<lower actor name>_status_<lower face
                        // name>".
                        string name = string.Format("{0}_{1}_{2}", EActorTypeInfo.GetLowerName(actorTypes[i]), "status", EActorFaceTypeInfo.GetLowerName(j));
                        tk2dSpriteAnimationClip clip = animator.GetClipByName(name);

                        // A missing clip is stored as null so the array stays aligned with the
                        // face index.
                        if (clip == null)
                        {
                            clips[j] = null;
                        }
                        else
                        {
                            clips[j] = clip;
                            clips[j].wrapMode = wrapTypes[j];
                        }
                    }
                    // Add throws ArgumentException if Init runs a second time, because the keys
                    // already exist.
                    cClipTables.Add(actorTypes[i], clips);
                }
            }

            /// <summary>
            /// Plays the cached clip for actorType and faceType on the given animator. A null
            /// animator and the Wood type are ignored.
            /// </summary>
            public static void ChangeAnimationClip(tk2dSpriteAnimator animator, EActorType actorType, EActorFaceType faceType)
            {
                if (animator == null)
                {
                    return;
                }

                if (actorType == EActorType.Wood)
                {
                    return;
                }

                // Requires Init to have run and actorType to be one of the four cached types.
                tk2dSpriteAnimationClip clip = cClipTables[actorType][(int)faceType];
                if (clip == null)
                {
                    Debug.Log("ActorType:" + (actorType));
                }

                animator.Play(clip);
            }
        }
    }
}
