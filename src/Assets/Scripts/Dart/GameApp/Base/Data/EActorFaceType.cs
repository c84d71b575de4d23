/*
 * Pairs each actor face state with its enum name and lower-case name, and maps names back to
 * values, using tables the static constructor builds once from Enum.GetNames.
 */
using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
	public enum EActorFaceType
	{
		IDLE,
		IDLE2,
		ATTACK,
		ATTACK2,
		HITTED,
		SUPRISE,
		WIN,
		DIE,
		ATTACK3
	}

	public static class EActorFaceTypeInfo
	{
		private static readonly string[]						cNames;
		private static readonly string[]						cLowerNames;
		private static readonly int								cCount;
		private static readonly Dictionary< string, EActorFaceType >	cDictionary = new Dictionary< string, EActorFaceType >();

		static EActorFaceTypeInfo()
		{
			cNames = Enum.GetNames( typeof( EActorFaceType ) );
			cCount = cNames.Length;
			cLowerNames = new string[ cCount ];

			for( int i = 0; i < cCount; ++i )
			{
				// Casting the loop index works only while members keep the default numbering from
				// 0 in declaration order, so name order equals value order; IDLE is 0 and ATTACK3
				// is 8.
				cDictionary.Add( cNames[ i ], ( EActorFaceType )i );
				cLowerNames[ i ] = cNames[ i ].ToLower();
			}
		}

		public static int GetCount()
		{
			return cCount;
		}

		public static string GetName( EActorFaceType index )
		{
			return cNames[ ( int )index ];
		}

		public static string GetName( int index )
		{
			return cNames[ index ]; 
		}

		public static string GetLowerName( EActorFaceType index )
		{
			return cLowerNames[ ( int )index ];
		}

		public static string GetLowerName( int index )
		{
			return cLowerNames[ index ]; 
		}

		public static EActorFaceType GetEnum( string name )
		{
			EActorFaceType result;
			// The lookup is case-sensitive; an unknown name leaves result at its default, IDLE.
			cDictionary.TryGetValue( name, out result );
			return result;
		}
	}
} 
