/*
 * Runs the Uto skill attack. Once the skill is active and the Zalronix attack turn has begun, the
 * actor, if asleep and alive, collects every actor of another team within a radius that grows with
 * skill energy. A pooled ghost then jumps to each target and back, and each target loses a share
 * of its health. mAttacked allows one attack per turn, mAttackWorking keeps IsMoving true until
 * the attack ends, and AfterTurn clears both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Dart.GameApp
{
	/// <summary>
	/// Zalronix Beahviour
	/// </summary>
	
	public class UtoBehaviour : ZalronixTeamBehaviour
	{
		private 			bool					mAttacked;
		private 			bool					mAttackWorking;
		private 			SkillGhostBehaviour		mGhost;
		

		#region Event Methods

		public UtoBehaviour ()
		{
		
		}

		public override void AfterTurn ()
		{
			base.AfterTurn ();
			mAttacked = false;
			mAttackWorking = false;
		}

		#region Skill Methods

		protected override void	UseSkill()
		{
			base.UseSkill();

			// 스킬을 통해 쏜 팅보는 특수한 플레이어가 되고 기본 일반적인 플레이언 없어진다 일반 플레이어는 삭제한다
			AppLogic.Instance.ShowDefaultLauncher (false, GetActivatedSkillEnergy());
		}

		private void OnDisable()
		{
			DestroyGhost ();
		}

		/// <summary>
		/// Clearing mGhost after returning it stops OnDisable and the end of CloneJumpingAction
		/// from returning the same ghost twice.
		/// </summary>
		private void DestroyGhost()
		{
			if(mGhost)
			{
				mGhost.ReturnGhost();
				mGhost = null;
			}
		}
		
		protected override void 	FixedUpdate()
		{
			base.FixedUpdate ();
			
			// 스킬 사용
			if(IsSleep() == true
			   &&IsAlive() == true  
			   && IsSkillWorkingTime () == true
			   && mAttacked == false
			   && GameStatus.CheckStatus(EGameStatus.ZalronixAttackTurn) == true)
			{
				// mAttacked is set inside, so this runs once per turn while FixedUpdate keeps
				// seeing the same conditions.
				AttackMonsterTeam ();
			}
		}

		#endregion Skill Methods

		#endregion Event Methods

		#region Attack Methods

		private void AttackMonsterTeam()
		{
			mAttacked 		= true;
			mAttackWorking 	= true;
			StartCoroutine (AttackingMonsterTeam ());
		}

		private IEnumerator AttackingMonsterTeam()
		{
			if(IsSkillWorkingTime () == true
			   && GameStatus.IsZalronixAttack () == true)
			{
				float	energy 		= GetActivatedSkillEnergy();
				// Example: energy 0.5 gives a gap of 40, so the overlap radius is 80 + 40 = 120.
				float 	gap			= 80f * energy;
				
				// 적들중에 한 범위 안에 들어온 적을 추출해서 리스트에 넣는다.
				Vector3			position 	= transform.localPosition;
				Collider2D[] 	colliders	= Physics2D.OverlapCircleAll(position, 80 + gap);
				
				List<ActorBehaviour>	list	= new List<ActorBehaviour>();
				
				// 몬스터 캐릭터 검사
				if(IsAlive() == true)
				{
					foreach(Collider2D collider in colliders)
					{
						ActorBehaviour actor	= collider.GetComponent<ActorBehaviour>();
						// Colliders without an ActorBehaviour are ignored.
						if(actor != null && actor.TeamType != ETeamType.TeamZalronix)
						{
							list.Add(actor);
						}
					}
				}

				// 몬스터 체크
				if(0 < list.Count)
				{
					yield return StartCoroutine(CloneJumpingAction(list, energy));
				}
			}
			
			// The pause also runs when nothing was hit, so IsMoving stays true for at least 0.2 s.
			yield return new WaitForSeconds(0.2f);
			
			mAttackWorking 	= false;
		}

		private IEnumerator		CloneJumpingAction(List<ActorBehaviour> list, float energy)
		{
			mGhost	= ObjectPool.Instance.GetGhost(EActorType.Uto);
			
			mGhost.GoGameArea();
			mGhost.transform.localPosition	= transform.localPosition;
			mGhost.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.7f);
			
			yield return new WaitForFixedUpdate();
			
			mGhost.ShowGhostEffect();
			
			// 타격 루틴
			float	duration	= list.Count < 4 ? 0.3f : 1.5f / list.Count;
			
			// Each leg lasts 0.3 s for up to three targets; from four on, the legs share 1.5 s, so
			// six targets give 0.25 s each. The extra final leg flies from the last target back to
			// this actor.
			for(int i=0; i<list.Count + 1; i++)
			{
				Vector3 	start;
				Vector3 	end;
				
				if(i == list.Count)
				{
					start 	= list[list.Count - 1].transform.localPosition;
					end 	= transform.localPosition;
				}
				else
				{
					ActorBehaviour	behaviour	= list[i];
					
					start 	= mGhost.transform.localPosition;
					end 	= behaviour.transform.localPosition;
				}
				
				for(float percentage	= 0.0f; percentage <= 1.0f; percentage += Time.smoothDeltaTime / duration)
				{
					float	x	= Dart.Utility.Easing.EaseOutBack(start.x, end.x, percentage);
					float 	y	= Dart.Utility.Easing.EaseOutBack(start.y, end.y, percentage);
					
					mGhost.transform.localPosition	= new Vector3(x, y, end.z);
					
					yield return null;
				}
			}
			
			foreach(ActorBehaviour behaviour in list)
			{
				// Targets destroyed during the flight fail Unity's null check and are skipped.
				if(behaviour)
				{
					// Example: Health 200 at energy 0.5 takes 100 damage and reports 100 points.
					float 	damage	= behaviour.Health * energy;
					behaviour.SetConstantDamage(damage);
					CollisionScoreProxy.SendScore((int)damage, behaviour.transform.localPosition);
				}
			}
			
			DestroyGhost();
		}

		#endregion Attack Methods

		public 	override bool		IsMoving()
		{
			return base.IsMoving() || mAttackWorking;
		}

		
	}
}
