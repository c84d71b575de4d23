/*
 * Names the two kinds of map spot, stages and gate locks, and maps names back to values with a
 * dictionary the static constructor builds once from Enum.GetNames.
 */
using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
	public enum ESpotType
	{
		Stage,
		GateLock
	}

	public static class ESpotTypeInfo
	{
		private static readonly string[]						cNames;
		private static readonly int							cCount;
		private static readonly Dictionary< string, ESpotType >	cDictionary = new Dictionary< string, ESpotType >();

		static ESpotTypeInfo()
		{
			cNames = Enum.GetNames( typeof( ESpotType ) );
			cCount = cNames.Length;

			for( int i = 0; i < cCount; ++i )
			{
				cDictionary.Add( cNames[ i ], ( ESpotType )i );
			}
		}

		public static int GetCount()
		{
			return cCount;
		}

		public static string GetName( ESpotType index )
		{
			return cNames[ ( int )index ];
		}

		public static string GetName( int index )
		{
			return cNames[ index ]; 
		}

		public static ESpotType GetEnum( string name )
		{
			ESpotType result;
			// The lookup is case-sensitive; an unknown name yields Stage, value 0.
			cDictionary.TryGetValue( name, out result );
			return result;
		}
	}
}
