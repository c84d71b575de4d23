/*
 * Hands out pooled effects and tracks which of them are active. Each effect taken through
 * GetEffectBehaviour gets the single manager instance as its listener and is added to
 * cUsingEffects. When the effect ends or is force-stopped, OnEndListener removes it from the list
 * and returns it to ObjectPool. HideAllEffects force-stops every effect still in use, and the
 * clock effect is kept in its own field so it can be stopped alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Dart
{
    namespace GameApp
    {
        public class EffectManager : IEffectEvent
        {
			private static readonly EffectManager cInstance = new EffectManager();
			private static readonly List<EffectBehaviour> cUsingEffects = new List<EffectBehaviour>();
            
			private static EffectBehaviour sClockEffect;

			private static EffectBehaviour GetEffectBehaviour(EEffectType type)
			{
                EffectBehaviour effect = ObjectPool.Instance.GetEffect(type);
                effect.AddListener(cInstance);

				cUsingEffects.Add(effect);
				return effect;
			}

			public static EffectBehaviour ShowEffect(EEffectType type, Transform parent, Vector3 localPosition)
			{
				EffectBehaviour effect = GetEffectBehaviour(type);
				effect.OnShow(parent, localPosition);

				return effect;
			}

			/// <summary>
			/// Registers the effect without showing it. The caller must call its OnShow, which may
			/// be a subclass overload such as FireShot's.
			/// </summary>
			public static EffectBehaviour GetEffect(EEffectType type)
			{
				return GetEffectBehaviour(type);
			}

			public static void ShowCollisionScore(Transform parent, Vector3 localPosition, int score)
			{
				CollisionScore cs = GetEffectBehaviour(EEffectType.CollisionScore) as CollisionScore;
				cs.OnShow(parent, localPosition);
				cs.SetScore(score);
			}

			public static void ShowPotionArrow(Transform parent, Vector3 localPosition, EPotionType type)
			{
				PotionArrow pa = GetEffectBehaviour(EEffectType.PotionArrow) as PotionArrow;
				pa.OnShow(parent, localPosition);
				pa.SetPotionType(type);
			}

			public static void HideAllEffects()
			{
				if (0 < cUsingEffects.Count)
				{
					// Iterates over a copy because each ForceStop calls OnEndListener, which
					// removes the effect from cUsingEffects during the loop.
					List<EffectBehaviour> effectList = new List<EffectBehaviour>(cUsingEffects);

					for (int i = 0; i < effectList.Count; ++i)
					{
						EffectBehaviour eb = effectList[i];
                        eb.ForceStop();
                    }

					cUsingEffects.Clear();
				}
			}

			public void OnEndListener(EffectBehaviour eb)
			{
				cUsingEffects.Remove(eb);

				ObjectPool.Instance.ReturnEffect(eb);
			}

			public static void ShowClockEffect(Transform parent, Vector3 localPosition)
			{
				sClockEffect = ShowEffect(EEffectType.BrokenMapLock, parent, localPosition);
			}

			public static void StopClockEffect()
			{
				// Contains skips an effect that has already ended and gone back to the pool,
				// because its listener would already be cleared.
				if(sClockEffect != null && cUsingEffects.Contains(sClockEffect))
					sClockEffect.ForceStop();
				sClockEffect = null;
			}

			public static void Easing(Transform from, Transform to)
			{
			}

			public static FireShot GetFireShotEffect(EEffectType type, Transform parent, Vector3 localPosition)
			{
				return GetEffectBehaviour(EEffectType.SkillFireShotShounFire) as FireShot;
			}

			public static void ReturnEffect(EffectBehaviour eb)
			{
                // Removes the effect first. ForceStop then calls OnEndListener, whose second
                // Remove finds nothing, and returns the object to the pool.
                cUsingEffects.Remove(eb);
				eb.ForceStop();
			}
        }
    }
}
