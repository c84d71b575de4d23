/*
 * Breakable ice block. Its stamina starts at Health each stage and falls with collisions, constant
 * damage and explosions. Each hit shows a hit effect and swaps in the crack frame matching the
 * share lost. At zero it shows the shatter effect, dies and is moved to local position
 * -2000,-2000. Collisions and explosions report the damage as score, plus BreakScore on the blow
 * that breaks it. Collision score counts only when a Zalronix-team actor struck.
 */
using UnityEngine;

namespace Dart.GameApp
{
	public class IceBehaviour : ActorBehaviour
	{
		private tk2dSprite mIceSprite;

		private int[] mCrackSpriteIds;
		private int mStemina;

		public override void Constructor()
		{
			base.Constructor();

			mIceSprite = GetComponent<tk2dSprite>();

			// Frame ids are looked up once by name. The name puts a 0 before the step index, so
			// indexes 0 to 9 give two-digit names.
			mCrackSpriteIds = new int[SpriteId.cIceBlockCrackStep];

			for(int i = 0; i < mCrackSpriteIds.Length; i++)
			{
				string name = "iceblock_status_idle_0" + i;
				mCrackSpriteIds[i] = mIceSprite.GetSpriteIdByName(name);
			}
		}

		public override void ReadyForStage()
		{
			base.ReadyForStage();

			mIceSprite.spriteId = mCrackSpriteIds[0];
			mStemina = Health;

		}

		public override void SetDead()
		{
			base.SetDead();

			this.transform.localPosition = new Vector3(-2000,-2000, this.transform.localPosition.z);
		}

		protected override void Hit( Collision2D collision )
		{
			base.Hit(collision);

			ActorBehaviour actor = collision.gameObject.GetComponent<ActorBehaviour>();

			// Collisions between obstacles do no damage.
			if(actor.TeamType == ETeamType.TeamObstacle)
				return;

			bool zalronixBool = (actor.TeamType == ETeamType.TeamZalronix);
			DuelBehaviour duel = actor as DuelBehaviour;

			Debug.Log("IceBehaviour GetDamage db : " + duel + 
			          ", DefencePower : " + DefencePower + 
			          ", Collision : " + collision );
			// The int cast truncates, so 10.7 becomes 10, and Max keeps the floor at 10 after the
			// cast.
			int damage = Mathf.Max(10, (int)ActorBehaviour.GetDamage(duel, DefencePower, collision));

			mStemina -= damage;

			if(mStemina <= 0)
			{
				EffectManager.ShowEffect( EEffectType.IceblockDestroyPiece, transform.parent, transform.position - new Vector3(0,0,10) );

				if(zalronixBool)
					CollisionScoreProxy.SendScore( damage + this.BreakScore, transform.localPosition );

				SetDead();
			}
			else
			{
				EffectManager.ShowEffect( EEffectType.IceblockHitPiece, transform.parent, transform.position - new Vector3(0,0,10) );

				int crackStep = GetCrackStep();

				mIceSprite.spriteId = mCrackSpriteIds[crackStep];

				if(zalronixBool)
					CollisionScoreProxy.SendScore( damage, transform.localPosition );
			}
		}

		/// <summary>
		/// Same break and crack handling as a collision, but no score is reported.
		/// </summary>
		public override void SetConstantDamage(float damage)
		{
			int tempDamage = Mathf.Max(10, (int)damage);

			mStemina -= tempDamage;
			
			if(mStemina <= 0)
			{
				EffectManager.ShowEffect( EEffectType.IceblockDestroyPiece, transform.parent, transform.position - new Vector3(0,0,10) );
				SetDead();
			}
			else
			{
				EffectManager.ShowEffect( EEffectType.IceblockHitPiece, transform.parent, transform.position - new Vector3(0,0,10) );

				int crackStep = GetCrackStep();
				
				mIceSprite.spriteId = mCrackSpriteIds[crackStep];
			}
		}

		public override void CheckExplosionForce( float explosionForce,Vector3 explosionPosition, float radius )
		{
			base.CheckExplosionForce( explosionForce, explosionPosition, radius );

			CheckEffectAndScore(explosionForce);
		}

		public override void CheckExplosionForce( float explosionForce,Vector3 explosionPosition, float radius, float upLiftModifier  )
		{
			base.CheckExplosionForce( explosionForce, explosionPosition, radius, upLiftModifier );

			CheckEffectAndScore(explosionForce);
		}

		/// <summary>
		/// Unlike collisions, explosion damage is scored whatever caused the explosion.
		/// </summary>
		private void CheckEffectAndScore( float explosionForce )
		{
			int damage = (int)ActorBehaviour.GetExplosionDamage(explosionForce);
			
			mStemina -= damage;
			
			if(mStemina <= 0)
			{
				EffectManager.ShowEffect( EEffectType.IceblockDestroyPiece, transform.parent, transform.position - new Vector3(0,0,10) );

				CollisionScoreProxy.SendScore(damage + this.BreakScore, transform.localPosition);

				SetDead();
			}
			else
			{
				EffectManager.ShowEffect( EEffectType.IceblockHitPiece, transform.parent, transform.position - new Vector3(0,0,10) );

				int crackStep = GetCrackStep();
				
				mIceSprite.spriteId = mCrackSpriteIds[crackStep];

				CollisionScoreProxy.SendScore(damage, transform.localPosition);
			}
		}

		/// <summary>
		/// Maps lost stamina to a frame. With 4 frames and 30 of 100 left, (1-0.3)*4 = 2.8, which
		/// truncates to step 2. Clamping keeps the index inside the array.
		/// </summary>
		private int GetCrackStep()
		{
			float percentage = (float)mStemina / Health;

			int crackStep = (int)((1-percentage) * mCrackSpriteIds.Length);
			crackStep = Mathf.Clamp(crackStep, 0, mCrackSpriteIds.Length - 1);

			return crackStep;
		}
	}
}
