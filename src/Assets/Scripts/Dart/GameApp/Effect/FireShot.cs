/*
 * Runs a skill effect made of four fire beams, aura objects and eight spark strips, whose beam
 * length and damage scale with a skill value from 0 to 1. OnShow starts the ShowFire coroutine,
 * which grows the auras, stretches the beams and their trigger boxes, and then pulses and fades
 * them. Meanwhile UpdateAnimation blinks the sparks and counts mPlayTime down to zero. FireBeam
 * children report monsters that enter a beam through TriggerEnteredAtFireBeam, which collects each
 * monster once. When time runs out, EndAnimation returns the effect to the pool and deals each
 * collected monster damage equal to its Health times the skill value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Dart
{
	namespace GameApp
	{
		public class FireShot : EffectBehaviour
		{
			/// <summary>
			/// Awake replaces these entries with each fire object's own BoxCollider2D.
			/// </summary>
			public BoxCollider2D[] mBox = new BoxCollider2D[4];
			public GameObject[] mAura;
			public GameObject[] mFire;
            public GameObject[] mSpark;
			/// <summary>
			/// Fixed at four and eight entries. Awake fills them from mFire and mSpark.
			/// </summary>
			private readonly tk2dSlicedSprite[] mFireSprites = new tk2dSlicedSprite[4];
			private readonly tk2dTiledSprite[] mSparkSprites = new tk2dTiledSprite[8];

			/// <summary>
			/// Computed as half the initial height difference between a fire sprite and a spark
			/// sprite. ChangeSize then sets fire sprites to size + gap while sparks get size.
			/// </summary>
			private float mSparkGap;

			/// <summary>
			/// Seconds left until the effect ends. UpdateAnimation counts it down, and ShowFire
			/// reads it for its fade.
			/// </summary>
			private float mPlayTime;
			private float mTime;
			/// <summary>
			/// Phase of the spark blink: even-indexed sparks are shown when true and odd ones when
			/// false.
			/// </summary>
			bool mState = true;

            /// <summary>
            /// The skill ratio sets both the beam length and the share of Health dealt as damage.
            /// </summary>
            private float mSkill; //0~1

			private readonly List<DuelBehaviour> mList = new List<DuelBehaviour>();

			private void Awake()
			{
				mAura[0].SetActive(false);
				mAura[1].SetActive(false);
				mAura[2].SetActive(false);

				for (int i = 0; i < mFire.Length; ++i)
				{
					mFireSprites[i] = mFire[i].GetComponent<tk2dSlicedSprite>();
					mBox[i] = mFire[i].GetComponent<BoxCollider2D>();
				}

				for (int i = 0; i < mSpark.Length; ++i)
				{
					mSparkSprites[i] = mSpark[i].GetComponent<tk2dTiledSprite>();
				}

				mSparkGap = (mFireSprites[0].dimensions.y - mSparkSprites[0].dimensions.y) / 2f;
			}

			/// <param name="skill">0 ~ 1</param>
			public float OnShow(Transform parent, Vector3 localPosition, float skill)
			{
                Debug.Log("FireShot OnShow : " + mSkill);

                base.OnShow(parent, localPosition);

                mSkill = skill;

                // Beam length in pixels grows linearly with skill: 0 gives 80, 0.5 gives 305 and 1
                // gives 530.
                float size = 80f + 450f * mSkill;
				mDuration = 2.2f;
				// mDuration and mPlayTime start equal. UpdateAnimation compares them so that spark
				// blinking begins only after 0.4 s have passed.
				mPlayTime = 2.2f;
				StartCoroutine(ShowFire(size));
                
				// Returns the play time so the caller knows how long the effect runs.
				return mPlayTime;
			}

			protected override void UpdateAnimation()
			{
				if (mPlayTime < mDuration - 0.4f)
				{
					mTime += Time.deltaTime;
					// Every 0.1 s the visible sparks swap between the even and odd halves.
					if (0.1f < mTime)
					{
						mSpark[0].SetActive(mState);
						mSpark[1].SetActive(!mState);
						mSpark[2].SetActive(mState);
						mSpark[3].SetActive(!mState);
						mSpark[4].SetActive(mState);
						mSpark[5].SetActive(!mState);
						mSpark[6].SetActive(mState);
						mSpark[7].SetActive(!mState);

						mState = !mState;
						mTime = 0f;
					}
				}

				mPlayTime -= Time.deltaTime;
				if (mPlayTime <= 0f)
				{
					// Fires once mPlayTime reaches zero, about 2.2 s after OnShow. EndAnimation
					// clears mShow, so UpdateAnimation stops being called.
					EndAnimation();
				}
			}

			#region Coroutine
			/// <summary>
			/// Scales the three auras up from their start sizes over about 0.3 s, then shrinks the
			/// first one from 0.9 back to 0.6 over another 0.3 s.
			/// </summary>
			private IEnumerator ShowAura()
			{
				mAura[0].SetActive(true);
				mAura[1].SetActive(true);
				mAura[2].SetActive(true);

				foreach (GameObject o in mAura)
				{
					o.transform.localScale = Vector3.zero;
				}

				float percentage = 0f;
				while (percentage <= 1f)
				{
					mAura[0].transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.9f, 0.9f, 0.9f), Mathf.Min(percentage, 1f));
					mAura[1].transform.localScale = Vector3.Lerp(new Vector3(0.2f, 0.2f, 0.2f), Vector3.one, Mathf.Min(percentage, 1f));
					mAura[2].transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(0.9f, 0.9f, 0.9f), Mathf.Min(percentage, 1f));
					yield return null;

					// Dividing by 0.3 makes each phase take about 0.3 s of smoothed frame time.
					percentage += Time.smoothDeltaTime / 0.3f;
				}

				percentage = 0f;
				while (percentage <= 1f)
				{
					mAura[0].transform.localScale = Vector3.Lerp(new Vector3(0.9f, 0.9f, 0.9f), new Vector3(0.6f, 0.6f, 0.6f), Mathf.Min(percentage, 1f));
					yield return null;

					percentage += Time.smoothDeltaTime / 0.3f;
				}
			}

			/// <summary>
			/// Runs in this order: size the fire and show it at zero scale, wait for ShowAura, grow
			/// the beams over about 0.4 s while shrinking auras 1 and 2 away, then pulse and fade
			/// the beams until mPlayTime reaches zero.
			/// </summary>
			private IEnumerator ShowFire(float size)
			{
				mTime = 0f;
				// ChangeSize also hides all sparks and sets their final length. The fire height it
				// sets is overwritten by the grow loop below.
				ChangeSize(size);
				mFire[0].SetActive(true);
				mFire[1].SetActive(true);
				mFire[2].SetActive(true);
				mFire[3].SetActive(true);
				ChangeColor(new Color(1f, 1f, 1f, 1f));

				foreach (GameObject o in mFire)
				{
					o.transform.localScale = Vector3.zero;
				}

				// Waiting on the nested coroutine delays beam growth by the roughly 0.6 s of the
				// aura animation, while mPlayTime keeps counting down in UpdateAnimation.
				yield return StartCoroutine(ShowAura());

				foreach (GameObject o in mFire)
				{
					o.transform.localScale = Vector3.one;
				}

				float percentage = 0f;
				while (percentage <= 1f)
				{
					// size 100 to size
					Vector2 scale = Vector2.Lerp(new Vector3(mFireSprites[0].dimensions.x, 100f + mSparkGap), new Vector2(mFireSprites[0].dimensions.x, size + mSparkGap), Mathf.Min(percentage, 1f));
					mFireSprites[0].dimensions = scale;
					mFireSprites[1].dimensions = scale;
					mFireSprites[2].dimensions = scale;
					mFireSprites[3].dimensions = scale;

					// Each trigger box is half the sprite width and the full sprite height.
					// Offsetting it up by half the height makes it span from the object's origin
					// up to the top of the beam.
					mBox[0].size = new Vector2(mFireSprites[0].dimensions.x / 2f, mFireSprites[0].dimensions.y);
					mBox[1].size = new Vector2(mFireSprites[1].dimensions.x / 2f, mFireSprites[1].dimensions.y);
					mBox[2].size = new Vector2(mFireSprites[2].dimensions.x / 2f, mFireSprites[2].dimensions.y);
					mBox[3].size = new Vector2(mFireSprites[3].dimensions.x / 2f, mFireSprites[3].dimensions.y);
					mBox[0].offset = new Vector2(0f, mFireSprites[0].dimensions.y / 2f);
					mBox[1].offset = new Vector2(0f, mFireSprites[1].dimensions.y / 2f);
					mBox[2].offset = new Vector2(0f, mFireSprites[2].dimensions.y / 2f);
					mBox[3].offset = new Vector2(0f, mFireSprites[3].dimensions.y / 2f);

					Vector3 scale2 = Vector3.Lerp(Vector3.one, Vector3.zero, Mathf.Min(percentage, 1f));
					mAura[1].transform.localScale = scale2;
					mAura[2].transform.localScale = scale2;
					yield return null;
					percentage += Time.smoothDeltaTime / 0.4f;
				}

				percentage = 0f;
				bool state = false;

				// Remaining time at the start of this phase, used as the divisor for the fade.
				float showTime = mPlayTime;
				while (0f < mPlayTime)
				{
					// percentage bounces between 0 and 1 every 0.3 s, so each beam pulses between
					// normal scale and a scale of 0.95 wide by 1.05 tall.
					Vector3 scaleFire = Vector3.Lerp(new Vector3(1f, 1f, 1f), new Vector3(0.95f, 1.05f, 1f), Mathf.Min(percentage, 1f));
					mFire[0].transform.localScale = scaleFire;
					mFire[1].transform.localScale = scaleFire;
					mFire[2].transform.localScale = scaleFire;
					mFire[3].transform.localScale = scaleFire;

					if (state)
					{
						percentage += Time.smoothDeltaTime / 0.3f;
						if (1f <= percentage)
						{
							state = false;
						}
					}
					else
					{
						percentage -= Time.smoothDeltaTime / 0.3f;
						if (percentage <= 0f)
						{
							state = true;
						}
					}

					// Alpha is (mPlayTime + 0.3) / showTime. With showTime at 1.0, alpha is 1.3 at
					// the start of this phase and falls to 0.3 as mPlayTime reaches 0.
					float pct = (mPlayTime + 0.3f) / showTime;
					Color color = new Color(1f, 1f, 1f, pct);
					ChangeColor(color);
					yield return null;
				}
			}
			#endregion
            
			private void ChangeColor(Color color)
			{
				mFireSprites[0].color = color;
				mFireSprites[1].color = color;
				mFireSprites[2].color = color;
				mFireSprites[3].color = color;
			}

			/// <summary>
			/// Hides all sparks, then sets fire sprite heights to sizePixel + mSparkGap and spark
			/// heights to sizePixel, keeping their widths.
			/// </summary>
			public void ChangeSize(float sizePixel)
			{
				mSpark[0].SetActive(false);
				mSpark[1].SetActive(false);
				mSpark[2].SetActive(false);
				mSpark[3].SetActive(false);
				mSpark[4].SetActive(false);
				mSpark[5].SetActive(false);
				mSpark[6].SetActive(false);
				mSpark[7].SetActive(false);

				foreach (tk2dSlicedSprite ss in mFireSprites)
				{
					ss.dimensions = new Vector2(ss.dimensions.x, sizePixel + mSparkGap);
				}

				foreach (tk2dTiledSprite ss in mSparkSprites)
				{
					ss.dimensions = new Vector2(ss.dimensions.x, sizePixel);
				}
			}

			public void TriggerEnteredAtFireBeam(DuelBehaviour monster)
			{
				// Each monster is recorded once per show, even if it enters several beams or
				// re-enters one.
				if (!mList.Contains(monster))
				{
					mList.Add(monster);
                    monster.ChangeFaceType(EActorStatus.beatt); //파이어샷에 맞으면 beatt 상태가 된다.
                }
			}

			/// <summary>
			/// Damage is applied after the base call has already returned the effect to the pool
			/// through its listener.
			/// </summary>
			protected override void EndAnimation()
			{
				base.EndAnimation();

				ShowDamageFireBeam();
			}

			private void ShowDamageFireBeam()
			{
                Debug.Log("FireShot ShowDamageFireBeam " + mList.Count);

                foreach (DuelBehaviour ba in mList)
				{
					// Damage is a share of Health: a monster with 200 Health hit at skill 0.5
					// takes 100.
					float damage = ba.Health * mSkill;
					ba.SetConstantDamage(damage);

					// The damage is truncated to an int for the score popup.
					CollisionScoreProxy.SendScore((int)damage, ba.transform.localPosition);
				}

				mList.Clear();
			}

			public override void ForceStop()
			{
				base.ForceStop();
				// A forced stop clears the collected monsters without dealing any damage.
				mList.Clear();
			}
		}
	}
}
