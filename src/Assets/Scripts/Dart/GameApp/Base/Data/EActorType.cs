/*
 * Lists every actor kind in three blocks (player team, monsters, obstacles), split by the ...Max
 * marker members, and offers name, lower-case name and reverse lookups plus team ranges and team
 * sizes. The static constructor fills the name tables and dictionary once. The range constants are
 * compile-time enum values, so reordering or inserting members changes the ranges, the counts and
 * every index-based lookup.
 */
using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
	// 이름은 프리팹 이름(Prefab/Actor/<Name>)이고, 소문자로 바꾸면 스프라이트 이름 앞부분
	public enum EActorType
	{
		// 틴보 팀
		Zalronix,
		Uto,
		Nora,
		Jaymi,
		Jjong,
		Erai,
		Bimpi,
		Shoun,
		TeamZalronixMax,		// 틴보 팀 끝

		// 몬스터 팀
		Thief,
		ThiefKing,
		SeaThief,
		SeaThiefKing,
		Bear,
		Cactus,
		Eskimo,
		Go,
		Gol,
		Gold,
		Jombi,
		Monk,
		Owl,
		Pen,
		Sh,
		Tiger,
		Zombie,
		Tr,
		TeamMonsterenderMax,	// 몬스터 팀 끝

		// 장애물
		Wood,
		Ice,
		Rock,
		Tire,
		Marsh,
		Puddle,
		GoldLion,
		Sphinx,
		BlackIce,
		Anchor,
		ObstacleFortuneCookie,
		WorldEnderMax			// 전체 끝
	}

	public static class EActorTypeInfo
	{
		public const float cDepth = 65.0f;

		/// <summary>
		/// Bounds are inclusive, and the marker members lie outside every range.
		/// </summary>
		public const EActorType cZalronixStart	= EActorType.Zalronix;
		public const EActorType cZalronixEnd		= EActorType.Shoun;

		public const EActorType cMonsterStart			= EActorType.Thief;
		public const EActorType cMonsterEnd			= EActorType.Tr;

		public const EActorType	cObstacleStart	= EActorType.Wood;
		public const EActorType	cObstacleEnd 	= EActorType.Anchor;

		private static readonly string[]						cNames;
		private static readonly string[]						cLowerNames;
		private static readonly int							cCount;
		private static readonly Dictionary< string, EActorType >	cDictionary = new Dictionary< string, EActorType >();

		static EActorTypeInfo()
		{
			cNames = Enum.GetNames( typeof( EActorType ) );
			cCount = cNames.Length;
			cLowerNames = new string[ cCount ];

			for( int i = 0; i < cCount; ++i )
			{
				cDictionary.Add( cNames[ i ], ( EActorType )i );
				cLowerNames[ i ] = cNames[ i ].ToLower();
			}
		}

		public static int GetZalronixTeamCount()
		{
			// Shoun (7) minus Zalronix (0) plus 1 gives 8.
			return ( int )cZalronixEnd - ( int )cZalronixStart + 1;
		}

		public static int GetMonsterTeamCount()
		{
			// Tr (26) minus Thief (9) plus 1 gives 18.
			return ( int )cMonsterEnd - ( int )cMonsterStart + 1;
		}

		public static int GetCount()
		{
			// Counts every name, markers included, so this is 39 rather than a sum of team sizes.
			return cCount;
		}

		public static string GetName( EActorType index )
		{
			return cNames[ ( int )index ];
		}

		public static string GetName( int index )
		{
			return cNames[ index ]; 
		}

		public static string GetLowerName( EActorType index )
		{
			return cLowerNames[ ( int )index ];
		}

		public static string GetLowerName( int index )
		{
			return cLowerNames[ index ]; 
		}

		public static EActorType GetEnum( string name )
		{
			EActorType result;
			// An unknown or differently cased name returns Zalronix, value 0.
			cDictionary.TryGetValue( name, out result );
			return result;
		}
	}
}
