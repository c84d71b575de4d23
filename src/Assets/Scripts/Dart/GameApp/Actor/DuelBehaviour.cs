/*
 * A fighting actor that adds a health bar, a pulsing focus ring for the team whose turn is coming,
 * and a frame-by-frame face animation. Constructor must run before the rest, because it caches the
 * sprite, places the gauge and finds or loads the focus sprite. Collisions go from Hit through
 * GetDamage into DownHealth, which reports monster damage as score and resizes the bar. Constant
 * damage kills at zero at once. After a collision, death at zero waits in FixedUpdate until the
 * body sleeps. ChangeFaceType picks a frame sequence by name, and Update steps through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Dart.GameApp
{
	public class DuelBehaviour : RigidbodyBehaviour
	{
		private static readonly Color cZalronixTeamColor = new Color( 1f, 0.13f, 0.66f );
		private static readonly Color cMonsterTeamColor = new Color( 0f, 1f, 0.98f );

		/// <summary>
		/// Health bar sprite assigned in the scene. Its starting width is saved in mMaxWidth and
		/// scaled by the fraction of health left.
		/// </summary>
		public tk2dSlicedSprite mGage;
		private float mMaxWidth;

		protected tk2dSprite mSprite;
		protected tk2dSprite mFocusSprite;
		private Coroutine mFocusAnimation;

		[SerializeField][DisableInEditor]
		public int mStandbyImageCount;
		[SerializeField][DisableInEditor]
		public int mAttImageCount;
		[SerializeField][DisableInEditor]
		public int mBeattImageCount;
		[SerializeField][DisableInEditor]
		public int mDieImageCount;
		

		/// <summary>
		/// Prefix made of the lower-cased actor type, the status and an underscore. A two-digit
		/// frame index is appended, so status att at frame 3 gives a name ending in _att_03.
		/// </summary>
		private string mAanimationName = string.Empty;
		
		private const int cFrameCount = 5;
		private bool mFaceAnimation = false; 
		private EActorStatus mCurrentStatus;
		private int mCurrentIndex = 0;
		private int mAnimationTotalCount = 0;

		/// <summary>
		/// Serves both as the pause in seconds between standby loops and as the frame rate, 5
		/// frames per second. The elapsed timer starts at twice this value, so the first standby
		/// loop plays without waiting.
		/// </summary>
		private const float cDelayTime = 5f;
		private float mDelayElapsedTime = cDelayTime*2;
		private float mPercentage = 0;

		public override void Constructor()
		{
			base.Constructor();

			mSprite = GetSprite();
			SetHealthGage();

			// Uses a child named CharacterFocus if one exists. Otherwise it loads one from
			// resources, parents it here at z 0.1 and hides it until BeforeTurn.
			Transform focusTransform = transform.Find("CharacterFocus");

			if( focusTransform == null )
			{
				GameObject createObject = Prefab.LoadResource(new string[]{ "Prefab", "Extra", "CharacterFocus" }) as GameObject;
				createObject.transform.parent = this.transform;
				createObject.transform.localPosition = new Vector3(0,0,0.1f);
				
				mFocusSprite = createObject.GetComponent<tk2dSprite>();
				mFocusSprite.gameObject.SetActive(false);
			}
			else
			{
				mFocusSprite = focusTransform.GetComponent<tk2dSprite>();
			}
		}

		protected virtual tk2dSprite GetSprite()
		{
			return GetComponent<tk2dSprite>();
		}

		/// <summary>
		/// Each turn change resets the face to standby. The focus ring shows only when GameStatus
		/// says this team's turn is about to start, and any running pulse is stopped first so two
		/// coroutines never drive the ring at once.
		/// </summary>
		public override void BeforeTurn()
		{
			base.BeforeTurn();
			ChangeFaceType(EActorStatus.stnby);

			if(GameStatus.IsMyBeforeTurn(TeamType))
			{
				mFocusSprite.gameObject.SetActive(true);
				if( mFocusAnimation != null )
					StopCoroutine(mFocusAnimation);
				mFocusAnimation = StartCoroutine(CoFocusAnimation());
			}
			else
			{
				mFocusSprite.gameObject.SetActive(false);
			}

			ChangeHealthBarSize();
		}

		/// <summary>
		/// Swings the scale between 1 and 1.05 times the base, and alpha between 1 and 0.3, taking
		/// about a second each way before swapping the ends. Monsters size the ring by MeshSize/78
		/// per axis, so a mesh 156 wide gives scale 2.
		/// </summary>
		private IEnumerator CoFocusAnimation()
		{
			float x = 1;
			float y = 1;

			if( TeamType == ETeamType.TeamMonster )
			{
				x = MeshSize.x/78f;
				y = MeshSize.y/78f;
			}

			Vector3 from = new Vector3( x, y, 1 );
			Vector3 to = new Vector3( x*1.05f, y*1.05f, 1 );
			float fromA = 1f;
			float toA = 0.3f;
			float percentage = 0;

			mFocusSprite.transform.localScale = from;

			while( true )
			{
				yield return null;

				percentage += Time.smoothDeltaTime;
				
				Vector3 scale = Vector3.Lerp(from, to, percentage);
				mFocusSprite.transform.localScale = scale;

				float alpha = Mathf.Lerp(fromA, toA, percentage);
				Color color = mFocusSprite.color;
				color.a = alpha;
				mFocusSprite.color = color;

				if(1 <= percentage)
				{
					percentage = 0;
					Vector3 swapScale = to;
					to = from;
					from = swapScale;

					float swapAlpha = toA;
					toA = fromA;
					fromA = swapAlpha;
				}
			}
		}
		
		public void SetFocus( bool b )
		{
			mFocusSprite.color = b ? Color.red : Color.white;
		}

		/// <summary>
		/// Applies damage directly, with no team check and no score. A result of zero or below
		/// kills at once through DieByEnergy.
		/// </summary>
		public override void SetConstantDamage( float damage )
		{
			this.mCurrentHealth = this.mCurrentHealth - damage;
			
			if(this.mCurrentHealth <= 0)
			{
				DieByEnergy();
			}
			else
			{
				ChangeHealthBarSize();
			}
		}

		protected void ChangeHealth(float health)
		{
			mCurrentHealth = health;

			ChangeHealthBarSize();
		}

		/// <summary>
		/// Places the gauge's parent 10 units above the top of the mesh and 0.2 toward negative z,
		/// and colors it by team.
		/// </summary>
		private void SetHealthGage()
		{
			mMaxWidth = mGage.dimensions.x;

			Vector3 pos = mGage.transform.parent.localPosition;
			mGage.transform.parent.localPosition = new Vector3(pos.x, (MeshSize.y/2)+10, pos.z-0.2f );
			mGage.color = ( this.TeamType == ETeamType.TeamZalronix ) ? cZalronixTeamColor : cMonsterTeamColor;
		}

		/// <summary>
		/// Width follows the health fraction: 30 of 120 health on a gauge 100 wide gives 25. At
		/// zero or below, the gauge is hidden instead.
		/// </summary>
		public void ChangeHealthBarSize()
		{
			float percentage = mCurrentHealth /Health;

			if(0 < percentage)
			{
				mGage.dimensions = new Vector2(mMaxWidth*percentage, mGage.dimensions.y);
			}
			else
			{
				mGage.gameObject.SetActive(false);
			}
		}

		private void DieByEnergy()
		{
			// Subtracting (0,-40,20) puts the ghost 40 units higher and 20 toward negative z.
			Vector3 pos = this.transform.localPosition - new Vector3(0,-40,20);
			EffectManager.ShowEffect( EEffectType.CharacterDieGhost, transform.parent, pos );

			SetDead();
		}

		/// <summary>
		/// While this team attacks, only the attack face is shown. Otherwise damage from the other
		/// DuelBehaviour is applied, and the face turns to the hurt frames, or to the die frames
		/// once health is under a tenth.
		/// </summary>
		protected override void Hit( Collision2D collision )
		{
			base.Hit(collision);

			if(GameStatus.IsMyAttack(TeamType))
			{
				if(IsAlive())
				{
					this.ChangeFaceType( EActorStatus.att );
				}
			}
			else
			{
				DuelBehaviour other = collision.gameObject.GetComponent<DuelBehaviour>();
				
				if( other )
				{
					float damage = ActorBehaviour.GetDamage( other, DefencePower, collision );
					DownHealth( damage, other );
				}

				if(IsAlive())
				{
					this.ChangeFaceType( (IsCriticalState()) ? EActorStatus.die : EActorStatus.beatt );
				}
			}
		}
		
		/// <summary>
		/// Hits between teammates change nothing. A monster's score is the damage capped by its
		/// remaining health, so 30 left and 50 damage scores 30. A one-shot is counted when a
		/// monster at full health takes damage of at least its maximum.
		/// </summary>
		public void DownHealth( float damage, DuelBehaviour other )
		{
			if(other.TeamType != TeamType)
			{
				if(this.TeamType == ETeamType.TeamMonster && 0 < mCurrentHealth)
				{
					int score = (int)Mathf.Min(mCurrentHealth, damage);

					CollisionScoreProxy.SendScore(score, this.transform.localPosition);
				}

				if(this.TeamType == ETeamType.TeamMonster && this.mCurrentHealth >= this.Health  && this.Health <= damage)
				{
					GameStatus.IncreaseOneShotCount();
				}

				ChangeHealth( mCurrentHealth - damage);
			}
		}

		/// <summary>
		/// Collision damage can leave health at zero without killing. Death waits here until the
		/// actor sleeps, and the IsAlive check stops a second death.
		/// </summary>
		protected override void FixedUpdate()
		{
			base.FixedUpdate();

			if(mCurrentHealth <= 0 && IsSleep() && IsAlive())
			{
				DieByEnergy();
			}
		}

		public bool IsCriticalState()
		{
			return ((mCurrentHealth*10f) < Health);
		}

		public float GetRemainHealthPercentage()
		{
			return mCurrentHealth / this.Health;
		}

		/// <summary>
		/// Lightning halves health with a floor of 1, so here it never reaches DieByEnergy. Other
		/// items use the base rule.
		/// </summary>
		public override void HitByItem( EItemType item )
		{
			if(item == EItemType.Lightning)
			{
				ChangeHealth(Mathf.Max( 1, mCurrentHealth*0.5f));
			}
			else
			{
				base.HitByItem( item );
			}
		}

		/// <summary>
		/// For monsters the explosion reports score but does not lower health here.
		/// </summary>
		public override void CheckExplosionForce( float explosionForce,Vector3 explosionPosition, float radius )
		{
			base.CheckExplosionForce( explosionForce, explosionPosition, radius );

			if(this.TeamType == ETeamType.TeamMonster)
			{
				float damage = ActorBehaviour.GetExplosionDamage( explosionForce );
				CollisionScoreProxy.SendScore((int)damage, this.transform.localPosition);
			}
		}
		
		public void ChangeFaceToIdle()
		{
			mFaceAnimation = true;

			EActorStatus animationType = ( mCurrentHealth*10 < Health ) ? EActorStatus.die : EActorStatus.stnby;
			ChangeFaceType(animationType);
		}

		/// <summary>
		/// Restarts the chosen sequence at frame 00. A status not listed in the switch keeps the
		/// previous frame count.
		/// </summary>
		public virtual void ChangeFaceType( EActorStatus actorStatus )
		{
			mFaceAnimation = true;
			mCurrentStatus = actorStatus;
			mCurrentIndex = 0;
			mPercentage = 0;

			mAanimationName = ActorType.ToString().ToLower() + "_" + actorStatus + "_";

			switch( actorStatus )
			{
			case EActorStatus.stnby:
				this.mAnimationTotalCount = mStandbyImageCount;
				break;
			case EActorStatus.beatt:
				this.mAnimationTotalCount = mBeattImageCount;
				break;
			case EActorStatus.att:
				this.mAnimationTotalCount = mAttImageCount;
				break;
			case EActorStatus.die:
				this.mAnimationTotalCount = mDieImageCount;
				break;
			}

			this.mSprite.spriteId = this.mSprite.GetSpriteIdByName( mAanimationName + mCurrentIndex.ToString("D2") );
		}
		
		/// <summary>
		/// Frames advance every 0.2 s, because smoothDeltaTime*5 builds up to 1 and the remainder
		/// is kept. After the last frame the index wraps to 0 and the timer resets, so standby
		/// pauses 5 s between loops while other states loop straight on.
		/// </summary>
		protected virtual void Update()
		{
			mDelayElapsedTime += Time.smoothDeltaTime;

			if( mDelayElapsedTime < cDelayTime && mCurrentStatus == EActorStatus.stnby )
				return;

			if( mFaceAnimation )
			{
				mPercentage += Time.smoothDeltaTime*cDelayTime;
				
				if(1 <= mPercentage)
				{
					mPercentage--;
					mCurrentIndex++;

					if(mAnimationTotalCount <= mCurrentIndex)
					{
						mCurrentIndex = 0;
						mDelayElapsedTime = 0;

					}
					this.mSprite.spriteId = this.mSprite.GetSpriteIdByName( mAanimationName + mCurrentIndex.ToString("D2") );
				}
			}
		}
	}
}
