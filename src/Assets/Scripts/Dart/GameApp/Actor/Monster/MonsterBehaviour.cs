/*
 * Enemy actor that takes collision damage only while the Zalronix team attacks, and that can be
 * frozen. Freezing makes the body kinematic, attaches an ice effect and starts a count of 2. Each
 * of the monster's coming turns lowers the count, and at zero the ice shatters. SetDead clears any
 * ice, removes the monster from GameStatus and pays 3 coins before setting the base death flags.
 */
using UnityEngine;


namespace Dart.GameApp
{
	public class MonsterBehaviour : DuelBehaviour
	{
		private const int cFreezeCount = 2;

		[SerializeField][DisableInEditor]
		private EAiType mAiType;
		public EAiType AiType { get{ return mAiType; } private set{ mAiType = value;} }

		private EffectBehaviour mIceEffect;
		private int mFreezeCount = 0;
		
		public override void ReadyForStage()
		{
			base.ReadyForStage();

			// 지난 스테이지의 얼음 이펙트는 스테이지와 함께 정리되었다
			mIceEffect = null;
			mFreezeCount = 0;
			GetComponent<Rigidbody2D>().isKinematic = false;

			// Refills health to the maximum for each stage.
			ChangeHealth( this.Health );
		}

		public override void SetDead()
		{
			Debug.Log("MonsterBehaviour SetDead ! ");

			if( IsIced() )
				ClearIce(false);

			GameStatus.RemoveMonster(this);
			CollisionScoreProxy.SendCoin(3, transform.localPosition);
			base.SetDead();
		}

		public override void AfterTurn()
		{
			base.AfterTurn();

		}

		public override void BeforeTurn()
		{
			base.BeforeTurn();

			// The count drops only on this monster team's coming turn. Reaching zero shatters the
			// ice with the break effect.
			if( GameStatus.IsMyBeforeTurn(TeamType) && 0 < mFreezeCount )
			{
				mFreezeCount--;
				
				if(mFreezeCount <= 0 )
				{
					ClearIce(true);
				}
			}
		}

		private void ClearIce( bool aliveEffect )
		{
			GetComponent<Rigidbody2D>().isKinematic = false;

			if(mIceEffect != null)
				EffectManager.ReturnEffect(mIceEffect);

			mFreezeCount = 0;
			mIceEffect = null;

			if(aliveEffect )
			{
				EffectManager.ShowEffect( EEffectType.IceblockDestroyPiece, transform.parent, transform.position - new Vector3(0,0,10) );
			}
		}
		
		public void DropHealthToHalf()
		{
			Debug.Log("Before CurrentHealth : " + GetCurrentHealth() );
			SetCurrentHealth( GetCurrentHealth()/2f );
			Debug.Log("After  CurrentHealth : " + GetCurrentHealth() );
		}

		protected override void Hit(Collision2D collision)
		{
			// 팅보 팀일때만 체력감소 처리
			if( GameStatus.IsZalronixAttack() )
			{
				// A hit in the turn the monster froze (count still 2) does nothing. A hit after
				// its next turn (count 1) kills it outright.
				if(IsIced())
				{
					if(mFreezeCount < cFreezeCount)
						SetDead();
				}
				else
				{
					ZalronixTeamBehaviour zalronix = collision.gameObject.GetComponent<ZalronixTeamBehaviour>();

					Debug.Log("" + this.name + " Hit ! IsZalronixAttack : " + zalronix );

					if(zalronix)
					{
						// A Jaymi actor with its skill running skips the damage step. The monster
						// is still recorded as beaten below if it is alive.
						if(zalronix.ActorType == EActorType.Jaymi && zalronix.IsSkillWorkingTime())
						{
							Debug.Log( name + " Freezing me!!" );
						}
						else
						{
							base.Hit( collision );
						}
					}

					if(IsAlive())
						GameStatus.AddBeatenMonster(this);
				}
			}
		}

		/// <summary>
		/// The attack is recorded in GameStatus before the push.
		/// </summary>
		public override void Fire( Vector3 direction, float power, ForceMode2D mode )
		{
			GameStatus.AddMonsterAttack(this);
			AddForce( direction, power );
		}

		public override bool IsPossibleMoving()
		{
			if(IsIced())
			{
				return false;
			}

			return true;
		}

		public override bool IsIced()
		{
			if(mIceEffect != null )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Calls made while already iced are ignored, so the count is not renewed.
		/// </summary>
		public override void HitByCoolshotSkill( float freezeTime )
		{
			if(mIceEffect == null)
			{
				GetComponent<Rigidbody2D>().isKinematic = true;
				mIceEffect = EffectManager.ShowEffect( EEffectType.SkillIceShotJaymi, this.transform, -new Vector3(0,0,1) );
				mFreezeCount = cFreezeCount;
			}
		}
	}
}
