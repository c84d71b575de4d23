/*
 * Each hit shows a dust effect at most once per second. During a Zalronix attack, a throttled hit
 * on a monster-team actor also sends CollisionScore at the wood's position.
 */
using UnityEngine;
using Dart.Utility;

namespace Dart.GameApp
{
	public class WoodBehaviour : RigidbodyBehaviour
	{
		private float mCollisionTime = 0f;

		protected override void Hit(Collision2D collision)
		{
			base.Hit(collision);

			// base.Hit still runs on every hit, and only the effect and the score are limited to
			// one per second.
			if(Time.time - mCollisionTime < 1f)
				return;

			EffectManager.ShowEffect(EEffectType.WoodHitDust, transform.parent, transform.position - new Vector3(0, 0, 10));
			mCollisionTime = Time.time;

			if(GameStatus.IsZalronixAttack())
			{
				var target = collision.gameObject.GetComponent<ActorBehaviour>();
				if(target.TeamType == ETeamType.TeamMonster)
				{
					CollisionScoreProxy.SendScore(CollisionScore, transform.localPosition); 
				}
			}
		}
	}
}
