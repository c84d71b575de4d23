/*
 * Gives the three clear states their names and maps names back to values through a dictionary the
 * static constructor builds once from Enum.GetNames, relying on the default numbering from 0.
 */
using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
	public enum EClearType
	{
		Disable,
		Challenge,
		Enable
	}

	public static class EClearTypeInfo
	{
		private static readonly string[]						cNames;
		private static readonly int							cCount;
		private static readonly Dictionary< string, EClearType >	cDictionary = new Dictionary< string, EClearType >();

		static EClearTypeInfo()
		{
			cNames = Enum.GetNames( typeof( EClearType ) );
			cCount = cNames.Length;

			for( int i = 0; i < cCount; ++i )
			{
				cDictionary.Add( cNames[ i ], ( EClearType )i );
			}
		}

		public static int GetCount()
		{
			return cCount;
		}

		public static string GetName( EClearType index )
		{
			return cNames[ ( int )index ];
		}

		public static string GetName( int index )
		{
			return cNames[ index ]; 
		}

		public static EClearType GetEnum( string name )
		{
			EClearType result;
			// The lookup is case-sensitive; an unknown name yields Disable, value 0.
			cDictionary.TryGetValue( name, out result );
			return result;
		}
	}
}
