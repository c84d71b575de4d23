/*
 * Names every visual effect, grouped by use, and maps names back to values. The static constructor
 * first fills the name table and dictionary from Enum.GetNames. It then fills cPrepareMany with a
 * fixed subset of ten effects for other code to read.
 */
using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
	public enum EEffectType
	{
		// 캐릭터 충돌, 죽음
		CharacterCollisionPiece,
		CharacterDieExplosion,
		CharacterDieGhost,
		CollisionScore,
		CoinBurst,

		// 틴보 스킬
		SkillMirrorShotZalronix,
		SkillHealingNora,
		SkillIceShotJaymi,
		SkillHelperShotJJong,
		SkillBoostShotErai,
		BombExplosion,
		SkillFireShotShounFire,

		// 장애물
		WoodHitDust,
		IceblockHitPiece,
		IceblockDestroyPiece,

		// 아이템, 물약
		Thunderstorm,
		LightningBolt,
		BrokenMapLock,
		BrokenSmoke,
		PotionArrow,

		// 턴 알림
		TurnAlarmDust,
		TurnAlarmDustPiece,
		TurnAlarmStar,

		// 팝업, 로비 연출
		PopLevelUp,
		PopStarEffect,
		PopStarClearEffect,
		ConfettiBurstLR,
		ConfettiBurstRL
	}

	public static class EEffectTypeInfo
	{
		private static readonly string[]						cNames;
		private static readonly int							cCount;
		private static readonly Dictionary< string, EEffectType >	cDictionary = new Dictionary< string, EEffectType >();
		/// <summary>
		/// Only the reference is readonly: callers can still add or remove entries, and every
		/// reader shares this one instance.
		/// </summary>
		public static readonly List<EEffectType> cPrepareMany = new List<EEffectType>();

		static EEffectTypeInfo()
		{
			cNames = Enum.GetNames( typeof( EEffectType ) );
			cCount = cNames.Length;

			for( int i = 0; i < cCount; ++i )
			{
				// Casting the index works because members use default numbering from 0 in
				// declaration order.
				cDictionary.Add( cNames[ i ], ( EEffectType )i );
			}

			cPrepareMany.Add(EEffectType.CharacterDieExplosion);
			cPrepareMany.Add(EEffectType.CharacterDieGhost);
			cPrepareMany.Add(EEffectType.CharacterCollisionPiece);
			cPrepareMany.Add(EEffectType.CoinBurst);
			cPrepareMany.Add(EEffectType.Thunderstorm);
			cPrepareMany.Add(EEffectType.CollisionScore);
			cPrepareMany.Add(EEffectType.WoodHitDust);
			cPrepareMany.Add(EEffectType.IceblockDestroyPiece);
			cPrepareMany.Add(EEffectType.IceblockHitPiece);
			cPrepareMany.Add(EEffectType.LightningBolt);
		}

		public static int GetCount()
		{
			return cCount;
		}

		public static string GetName( EEffectType index )
		{
			return cNames[ ( int )index ];
		}

		public static string GetName( int index )
		{
			return cNames[ index ]; 
		}

		public static EEffectType GetEnum( string name )
		{
			EEffectType result;
			// An unknown or mis-cased name yields CharacterCollisionPiece, value 0.
			cDictionary.TryGetValue( name, out result );
			return result;
		}
	}
}
