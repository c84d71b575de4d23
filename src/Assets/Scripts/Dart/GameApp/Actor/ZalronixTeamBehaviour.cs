namespace Dart.GameApp
{
	using UnityEngine;

	public class ZalronixTeamBehaviour : DuelBehaviour 
	{
		protected 		const 		float		cSpeed = 1f;			// 팅보 기본 스피드		

		public	 					float				mFullSkillAmount;
		private 					float 				mSkillAmount;
		private 					float				mSkillRatio;
		private 					float				mSpeedRatio;
		private 					bool 				mSkillWorkingTime;
		/// <summary>
		/// One flag per potion, indexed by (int)EPotionType, so every potion value used must be
		/// below EPotionTypeInfo.GetCount(). The flags are cleared in AfterTurn.
		/// </summary>
		private 		readonly	bool[]				mUsedPotion = new bool[EPotionTypeInfo.GetCount()];
		private static				float				per 		= 2f;

		public ZalronixTeamBehaviour ()
		{
			

		}

		/// <summary>
		/// In broken-clock mode this returns early, so potion flags and an active skill carry over
		/// into the next turn.
		/// </summary>
		public override void 	AfterTurn ()
		{
			base.AfterTurn();

			// 타임어택 모드인가?
			if(GameStatus.IsBrokenClockTime() == true)
				return;

			InitUsedAllPotions();

			if(mSkillWorkingTime == true) 								// 팅보(토, 볼타, 누라, 에라이) 발차기 스킬 사용 후 새로운 턴으로 넘어가면
				ResetSkillEnergy();										// 스킬은 사용 됐지만 PopupTurn에서 강제로 넘겨주게 될 경우 공격포인트 남아있는것 초기화
		}

		public void			InitUsedAllPotions ()
		{
			for(int i = 0; i<mUsedPotion.Length; i++)
			{
				mUsedPotion[i] = false;
			}
		}

		public override void	ReadyForStage()
		{
			base.ReadyForStage ();

			// 캐릭터 레벨
			int		level	= PlayerInfo.Instance.GetLevel(ActorType);
			
			int			retHealth 				= 0;
			int			retAttackPower 			= 0;
			int			retDefencePower			= 0;
			
			// DataManager에서 캐릭터 레벨에 따른 파워 데이터를 가져온다.
			DataManager.ZalronixTeamInfo.GetActorPower (ActorType, level, out retHealth, out retAttackPower, out retDefencePower);
			
			// 캐릭터 Power 설정
			Health 			= retHealth;
			AttackPower		= retAttackPower;
			DefencePower	= retDefencePower;

			// 스킬 게이지 설정
			mFullSkillAmount 	= Health * 10;


			// Zalronix Size설정
			int 	capacity 	= PlayerInfo.Instance.GetCapacity(ActorType);

			float 	retSkillRatio 			= 0;			// 스킬 에너지 비율
			float	retSpeedRatio			= 0;			// 팅보메카(날아가는 속도) 비율
			float	retScaleRatio			= 0;			// 몸집 크기 비율
			float	retMassRatio			= 0;			// 몸집 크기에 따른 무게 비율

			// 데이터매니저에서 팅보 몸집크기 얻는다
			DataManager.ZalronixTeamInfo.GetActorCapacity(ActorType, capacity, 
			                                             out retSkillRatio, out retSpeedRatio, out retScaleRatio, out retMassRatio);

			mSkillRatio		= retSkillRatio;
			mSpeedRatio		= retSpeedRatio;
			mDefaultScale	= retScaleRatio;

			// Scale, Mass 변경
			transform.localScale 	= new Vector3(retScaleRatio, retScaleRatio, 1);
			// The gauge's parent gets the inverse scale so the gauge keeps its on-screen size. A
			// body scale of 1.25 gives 0.8 here, and the product is 1.
			mGage.transform.parent.localScale	= new Vector3(1/retScaleRatio, 1/retScaleRatio, 1);

			GetComponent<Rigidbody2D>().mass = retMassRatio;

			// 게이지-에너지 반영
			ChangeHealth(Health);
		}

		protected virtual void 	ResetSkillEnergy()
		{
			mSkillAmount 		= 0f;
			mSkillWorkingTime 	= false;
		}

		public bool IsPotionApplied(EPotionType type)
		{
			return mUsedPotion[(int)type];
		}
		
		public void 	AddSkillAmount (int amount)
		{
			IncreaseSkillAmount ();
		}

		public void 	IncreaseSkillAmount ()
		{
			// Each call adds 20% of full and is capped at full. The passed amount plays no part.
			float 	add = mFullSkillAmount * 0.2f;
			mSkillAmount 	= Mathf.Min (mFullSkillAmount , mSkillAmount + add);
		}

		/// <summary>
		/// 스킬 게이지의 비율(10 기준 = 스킬게이지.Amt , 1 기준 = 스킬게이지.Amt / 10) 반환
		/// </summary>
		/// <returns>The ratio.</returns>
		public float 	SkillRatio()
		{
			// This is 0..1 only after ReadyForStage has set a non-zero full amount. With a full
			// amount of 0 the division gives NaN.
			return mSkillAmount / mFullSkillAmount;
		}

		public float 	GetSkillAmount()
		{
			return mSkillAmount;
		}

		public void 	SetSkillAmount(float skill)
		{
			mSkillAmount = Mathf.Min (skill, mFullSkillAmount);
		}
		
		public bool 	IsSkillFull()
		{
			// Amounts are always capped at full by Mathf.Min, so equality is the normal "full"
			// case.
			return mFullSkillAmount <= mSkillAmount;	// skillAmount가 skillFull보다 크면 true ,아니면 flase
		}

		public override float			AttackPower
		{
			get	
			{
				float 	power = mAttackPower;
				
				if(mUsedPotion[(int)EPotionType.Potion2] == true)
				{
					// Potion2 multiplies attack by 1.5. For example, 40 becomes 60.
					power *= 1.5f;
				}
				
				return power;
			}
		}

		public override float			DefencePower
		{
			get	
			{
				float 	power = mDefencePower;
				
				if(mUsedPotion[(int)EPotionType.Potion3] == true)
				{
					// Potion3 multiplies defence by 1.5 here, and Fire also multiplies force by
					// 1.2 when it is applied.
					power *= 1.5f;
				}
				
				return power;
			}
		}
		public float 	GetSpeed()
		{
			float 	speed = cSpeed * mSpeedRatio;
			
			if (mUsedPotion [(int)EPotionType.Potion4] == true) 
			{
				// Potion4 adds 20% speed. For example, a speed ratio of 1.1 gives 1.32.
				speed += (speed * 0.2f);
			}
			
			return speed;
		}

		public bool 	IsSpeedPotion()
		{
			return true;
		}

		public void 	UsePotion(EPotionType potionType)
		{
			// The flag is set before the switch, so the stat getters see it at once. Potion1 to
			// Potion3 act only through the flag.
			mUsedPotion [(int)potionType] = true;

			switch (potionType)
			{
			case EPotionType.Potion1 : 
				
				break;
			case EPotionType.Potion2 : 

				break;
			case EPotionType.Potion3 :

				break;
			case EPotionType.Potion4 :
				// 체력 회복
				float 	changedHealth = Mathf.Min (mCurrentHealth + (Health / 2f), Health);

				ChangeHealth(changedHealth);
				break;
			case EPotionType.Potion5 :
				// 스킬 에너지 무조건 가득
				mSkillAmount = mFullSkillAmount;
				break;
			}


		}

		public bool[] 	GetUsedPotion()
		{
			return mUsedPotion;
		}
		
		// 팅보 Team의 한명이 화면을 터치 하면 발동 하는 메서드
		public bool	UseSkillIfPossible ()
		{
			
			// This returns true both when the skill starts now and when it was already active
			// before the call.
			if(GameStatus.IsCanUseSkill() == true) 
			{
				// 지금 스킬을 쓸 수 있는 상태이고 스킬을 쓰는 시간과 공격을 하는 시간이 아니라면 스킬 에너지를 확인하여 사용 가능한지 확인 후 사용한다
				if(IsSkillWorkingTime () == false)
				{			
					if(IsSkillFull() == true)
					{
						UseSkill ();
						
					} 
					else 
					{
						Debug.Log ("SkillEnergy is Not Enough ...");						
					}
				}
			}
			
			// 지금 스킬을 쓰는 시간인지 조사해서 리턴해준다
			return mSkillWorkingTime;
		}
		
		protected virtual void 	UseSkill()
		{
			mSkillWorkingTime = true;
			Debug.Log("UseSkill !! " + mSkillWorkingTime);
			// Energy is spent on activation. UnSelected refunds it in full if the turn changes
			// actor while the skill is still working.
			mSkillAmount = 0f;	// 스킬을 사용해서 스킬 에너지를 0으로 만든다.
		}
		
		// 스킬을 사용하고 공격만 해야하는 시간인지 확인
		public bool 	IsSkillWorkingTime()
		{
			return mSkillWorkingTime;
		}

		protected virtual float	GetActivatedSkillEnergy()
		{
			int		capacity	= PlayerInfo.Instance.GetCapacity(ActorType);
			return DataManager.ZalronixTeamInfo.GetActorSkill (ActorType, capacity);
		}

		public void	AddSkillAmountFromTeam(float ratio)
		{
			AddSkillAmount ((int)mFullSkillAmount);

			EffectManager.ShowEffect (EEffectType.SkillHelperShotJJong, transform.parent, transform.localPosition - new Vector3(0, -40, 5));
		}

		public void 	SetHealFromTeam(float ratio)
		{
			ChangeHealth(Health);	
			
			EffectManager.ShowEffect (EEffectType.SkillHealingNora, transform.parent, transform.localPosition - new Vector3(0, -40, 5));
		}

		// 게임 중간에 스킬을 쓰지 않고 다른 팅보로 변경 했을 경우에 사용
		public virtual void UnSelected()
		{
			if(mSkillWorkingTime == true)
			{
				mSkillAmount 		= mFullSkillAmount;
				mSkillWorkingTime 	= false;
			}
		}




		public override void	Fire(Vector3 direction, float powerRatio, ForceMode2D mode)
		{
			// 팅보 시트가 날아가는 속도 계산
			float 	power = powerRatio * 81000f + cMinForcePower;
			int 	capacity 	= PlayerInfo.Instance.GetCapacity(ActorType);
			power *= DataManager.ZalronixTeamInfo.GetActorSpeed(ActorType, capacity);
			power *= IsPotionApplied(EPotionType.Potion3) ? 1.2f : 1.0f;			
			
			AddForce(direction, power);	

		}	
		
		private void InitUsedPotion()
		{

		}
	}
}
