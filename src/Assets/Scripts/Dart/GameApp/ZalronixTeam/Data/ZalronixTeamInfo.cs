/*
 * Holds player-team growth tables: experience thresholds per level, per-actor health, attack and
 * defense per level, and per-actor skill, speed, scale and mass per capacity step. Actor tables
 * are found by casting the EActorType value to an index, so they must be laid out in enum order.
 * Levels and steps index the inner arrays directly.
 */
using UnityEngine;
using System;

namespace Dart.GameApp
{
	[Serializable]
	public class ActorPower
	{
		public EActorType	mActorType;
		public int[]		mHealth;
		public int[]		mAttack;
		public int[]		mDefense;

		public ActorPower( EActorType type, int count )
		{
			mActorType = type;
			mHealth = new int[count];
			mAttack = new int[count];
			mDefense = new int[count];
		}
	}

	[Serializable]
	public class ActorCapacity
	{
		public EActorType	mActorType;
		public float[]		mSkill;
		public float[]		mSpeed;
		public float[]		mScale;
		public float[]		mMass;

		public ActorCapacity( EActorType type, int count )
		{
			mActorType = type;
			mSkill = new float[count];
			mSpeed = new float[count];
			mScale = new float[count];
			mMass = new float[count];
		}
	}

	[Serializable]
	public class ZalronixTeamInfo : ScriptableObject
	{
		public const int cArrStartIndex = 1;
		public const int cMaxLevel = 30;
		public const int cMaxCapacityStep = 12;

		public int[]			mLevelRequiredExps;
		public ActorPower[]		mActorPowers;
		public ActorCapacity[]	mActorCapacities;

		public ZalronixTeamInfo()
		{
		}

		public int GetExpAtLevel( int level )
		{
			if( cMaxLevel < level )
			{
				level = cMaxLevel;
			}

			// Levels above 30 clamp to 30 and lower ones are not clamped; the stored threshold is
			// doubled.
			return mLevelRequiredExps[ level ] * 2;
		}

		public int GetLevel( int exp )
		{
			int result = cMaxLevel;
			// Returns the first level from 1 whose doubled threshold exceeds exp, else 30. With
			// doubled thresholds of 100 at level 1 and 240 at level 2, exp 150 gives 2. The table
			// needs at least 31 entries.
			for( int i = 1; i <= cMaxLevel; ++i )
			{
				if( exp < mLevelRequiredExps[ i ] * 2 )
				{
					result = i;
					break;
				}
			}

			return result;
		}

		public void GetActorPower( EActorType type, int level, out int health, out int attack, out int defense )
		{
			ActorPower power = mActorPowers[ ( int )type ];
			health = power.mHealth[ level ];
			attack = power.mAttack[ level ]; 
			defense = power.mDefense[ level ];
		}

		public void GetActorCapacity( EActorType type, int step, out float skill, out float speed, out float scale, out float mass )
		{
            // The step is not checked against cMaxCapacityStep; a step outside the arrays throws.
            ActorCapacity capacity = mActorCapacities[ ( int )type ];
			skill = capacity.mSkill[ step ];
			speed = capacity.mSpeed[ step ];
			scale = capacity.mScale[ step ];
			mass = capacity.mMass[ step ];
		}

		public float GetActorSkill( EActorType type, int step )
		{
			ActorCapacity capacity = mActorCapacities[ ( int )type ];
			return capacity.mSkill[ step ];
		}
		
		public float GetActorSpeed( EActorType type, int step )
		{
			ActorCapacity capacity = mActorCapacities[ ( int )type ];
			return capacity.mSpeed[ step ];
		}
	}
}
