/*
 * Names the three usable items and maps names back to values with a dictionary built once in the
 * static constructor.
 */
using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
	// GameUi.mItemButtons 순서와 같음(1: 시계)
	public enum EItemType
	{
		/// <summary>
		/// Values 0 to 2 double as button positions, so inserting or reordering members changes
		/// which button maps to which item.
		/// </summary>
		Hammer,
		BrokenClock,
		Lightning
	}

	public static class EItemTypeInfo
	{
		private static readonly string[]						cNames;
		private static readonly int							cCount;
		private static readonly Dictionary< string, EItemType >	cDictionary = new Dictionary< string, EItemType >();

		static EItemTypeInfo()
		{
			cNames = Enum.GetNames( typeof( EItemType ) );
			cCount = cNames.Length;

			for( int i = 0; i < cCount; ++i )
			{
				cDictionary.Add( cNames[ i ], ( EItemType )i );
			}
		}

		public static int GetCount()
		{
			return cCount;
		}

		public static string GetName( EItemType index )
		{
			return cNames[ ( int )index ];
		}

		public static string GetName( int index )
		{
			return cNames[ index ]; 
		}

		public static EItemType GetEnum( string name )
		{
			EItemType result;
			// An unknown name yields Hammer.
			cDictionary.TryGetValue( name, out result );
			return result;
		}
	}
}
