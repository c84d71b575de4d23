/*
 * Base component for board pieces. It holds serialized stats (type, team, mesh size, health,
 * attack, defence, scores) and two flags, sleep and alive, which subclasses drive through the
 * hooks Constructor, ReadyForStage, BeforeTurn, AfterTurn and Close. Collisions come in through
 * OnCollisionEnter2D, which calls the virtual Hit only when the other object has a living
 * ActorBehaviour. Static helpers turn impact speed, explosion force or stat pairs into damage with
 * a floor of 10. The explosion overloads push the attached Rigidbody2D when there is one.
 */
using System;
using UnityEngine;
using Dart.Utility;

namespace Dart.GameApp
{
	public class ActorBehaviour : MonoBehaviour
	{
		public const float cMaxForcePower = 91000;
		public const float cMinForcePower = 10000;

		[SerializeField][DisableInEditor]
		private EActorType mActorType;
		[SerializeField][DisableInEditor]
		private ETeamType mTeamType;
		[SerializeField][DisableInEditor]
		private Vector2 mMeshSize;
		[SerializeField][DisableInEditor]
		private int mHealth;
		[SerializeField][DisableInEditor]
		protected float mAttackPower;
		[SerializeField][DisableInEditor]
		protected float mDefencePower;
		[SerializeField][DisableInEditor]
		private int mBreakScore;
		[SerializeField][DisableInEditor]
		protected int mCollisionScore;

		/// <summary>
		/// Running health, kept apart from the serialized maximum Health. SetCurrentHealth caps it
		/// at that maximum: with Health 100, an input of 150 stores 100.
		/// </summary>
		protected float mCurrentHealth;
		protected EAudioSound mEffectSound;
		protected EEffectType mEffectType;

		/// <summary>
		/// Multiplier used on MeshSize.x in GetDiameter and on both axes in ChangeScale.
		/// </summary>
		protected float mDefaultScale = 1;
		protected bool mSleep = true;
		protected bool mAlive = true;

		public EActorType ActorType { get{ return mActorType; } private set{ mActorType = value;} }
		public ETeamType TeamType { get{ return mTeamType; } private set{ mTeamType = value;} }
		public Vector2 MeshSize { get{ return mMeshSize; } protected set{ mMeshSize = value;} }
		public int Health { get{return mHealth;} protected set{ mHealth = value;} }
		public virtual float AttackPower { get{return mAttackPower;} protected set{ mAttackPower = value;} }
		public virtual float DefencePower { get{return mDefencePower;} protected set{ mDefencePower = value;} }

		public int BreakScore { get{return mBreakScore;} private set{ mBreakScore = value;} }
		public virtual int CollisionScore { get{return mCollisionScore;} private set{ mCollisionScore = value;} }

		public float GetRadius()
		{
			return GetDiameter()/2;
		}

		public float GetDiameter()
		{
			return mDefaultScale * this.MeshSize.x;
		}

		public float GetCurrentHealth()
		{
			return mCurrentHealth;
		}

		public void SetCurrentHealth( float health )
		{
			mCurrentHealth = Mathf.Min( health, this.Health );
		}

		public virtual void Constructor()
		{
		}

		/// <summary>
		/// Resets both flags for a new stage. It also switches an attached Rigidbody2D to
		/// continuous collision detection, which stops fast bodies from passing through thin
		/// colliders between physics steps.
		/// </summary>
		public virtual void ReadyForStage()
		{
			mAlive = true;
			mSleep = true;

			if( this.GetComponent<Rigidbody2D>() )
				this.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		}

		public virtual void SetBackgroundType( EStageBackground index )
		{
		}

		public virtual void BeforeTurn()
		{
		}

		public virtual void AfterTurn()
		{
		}

		public virtual void Close()
		{
			mSleep = true;
			mAlive = false;
		}

		public virtual bool IsMoving()
		{
			return !mSleep;
		}

		public bool IsActivated()
		{
			return !mSleep;
		}

		public bool IsSleep()
		{
			return mSleep;
		}

		public bool IsDead()
		{
			return !mAlive;
		}

		public bool IsAlive()
		{
			return mAlive;
		}

		public virtual void ForceSleep()
		{
			mSleep = true;
		}

		protected virtual void SetSleep( bool b )
		{
			mSleep = b;
		}

		protected virtual void SetAlive( bool b )
		{
			mAlive = b;
		}		

		public virtual void SetDead()
		{
			mSleep = true;
			mAlive = false;
		}

		void OnCollisionEnter2D( Collision2D collision )
		{
			// Unity calls this on both objects of a collision. Hit is skipped when the other
			// object has no ActorBehaviour or is already dead, but the sound below still plays
			// once per pair.
			ActorBehaviour actor = collision.gameObject.GetComponent<ActorBehaviour>();

			if(actor && actor.IsAlive())
			{
				Hit( collision );
			}
			
			// Double Calls, Only One Collision Sound
			if(this.gameObject.GetHashCode() < collision.gameObject.GetHashCode())
			{
				AudioPlayer.Instance.PlaySound(EAudioSound.SoundImpact);
			}
		}

		/// <summary>
		/// The base returns 0, so an actor that does not override this never passes the 100
		/// threshold in Hit on its own speed.
		/// </summary>
		public virtual float GetVelocityMagnitude()
		{
			return 0;
		}

		protected virtual void Hit( Collision2D collision )
		{
			// Comparing hash codes picks one of the two objects' calls, so the impact effect
			// spawns once per collision instead of twice.
			if(this.gameObject.GetHashCode() < collision.gameObject.GetHashCode())
			{
				ActorBehaviour actor = collision.gameObject.GetComponent<ActorBehaviour>();

				if( actor.IsAlive() && this.IsAlive() )
				{
					// Either body must move faster than 100. The effect is placed halfway between
					// the two actors, at this actor's depth.
					if(100 < actor.GetVelocityMagnitude() || 100 < this.GetVelocityMagnitude())
					{
						Vector3 localPosition = Vector3.Lerp(actor.transform.localPosition, this.transform.localPosition, 0.5f);
						localPosition.z = this.transform.localPosition.z;
		
						EffectManager.ShowEffect(EEffectType.CharacterCollisionPiece, this.transform.parent, localPosition);
					}
				}
			}
		}

		public virtual bool IsIced() {
			return false;
		}

		public void HitByUser()
		{
		}

		/// <summary>
		/// Lightning and Hammer kill outright here. DuelBehaviour overrides Lightning so that it
		/// halves health instead.
		/// </summary>
		public virtual void HitByItem( EItemType item )
		{
			if(item == EItemType.Lightning || item == EItemType.Hammer)
			{
				this.SetDead();
			}
		}

		public virtual void HitByCoolshotSkill( float freezeTime )
		{
		}

		public virtual void SetConstantDamage( float damage )
		{
		}

		public virtual void Fire( Vector3 direction, float power, ForceMode2D mode )
		{
		}
		
		/// <summary>
		/// Damage scales with impact speed and the other actor's attack. For example, relative
		/// speed 500 and AttackPower 100 give 500*100/2000 = 25, and any result under 10 is raised
		/// to 10.
		/// </summary>
		public static float GetDamage( DuelBehaviour other, float defencePower, Collision2D collision )
		{
			float damage = collision.relativeVelocity.magnitude * other.AttackPower / 2000f;

			if(damage < 10)
				damage = 10;

			return damage;
		}

		/// <summary>
		/// A force of 20000 gives 20000/500 = 40. Any force under 5000 ends at the floor of 10.
		/// </summary>
		public static float GetExplosionDamage( float explosionForce )
		{
			float damage = explosionForce / 500;

			if(damage < 10)
				damage = 10;

			return damage;
		}

		/// <summary>
		/// Target defence 7 and other attack 2 give 1000*7*2/7000 = 2, which is raised to the floor
		/// of 10.
		/// </summary>
		public static float GetDamage( DuelBehaviour target, DuelBehaviour other )
		{
			float damage = 1000 * target.DefencePower * other.AttackPower / 7000f;

			if(damage < 10)
				damage = 10;

			return damage;
		}

		/// <summary>
		/// The argument is a multiplier, not 0 to 100. A value of 0.5 halves the default scale on x
		/// and y, while z stays 1.
		/// </summary>
		public void ChangeScale( float percentage )
		{
			transform.localScale = new Vector3( percentage*mDefaultScale, percentage*mDefaultScale, 1 );
		}

		public virtual bool IsPossibleMoving()
		{
			return true;
		}

		/// <summary>
		/// Actors without a Rigidbody2D get no push. Subclasses call this first and then add their
		/// own damage or score.
		/// </summary>
		public virtual void CheckExplosionForce( float explosionForce,Vector3 explosionPosition, float radius )
		{
			if(this.GetComponent<Rigidbody2D>())
			{
				this.GetComponent<Rigidbody2D>().AddExplosionForce( explosionForce, explosionPosition, radius);
			}
		}

		public virtual void CheckExplosionForce( float explosionForce,Vector3 explosionPosition, float radius, float upLiftModifier  )
		{
			if(this.GetComponent<Rigidbody2D>())
			{
				this.GetComponent<Rigidbody2D>().AddExplosionForce( explosionForce, explosionPosition, radius, upLiftModifier);
			}
		}
	}
}
