/*
 * Holds per-potion data in arrays indexed by enum value: a coin price and an effect color. The
 * static constructor fills both once, alongside the name table and the reverse dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
	public enum EPotionType
	{
		None,
		Potion1,
		Potion2,
		Potion3,
		Potion4,
		Potion5
	}

	public static class EPotionTypeInfo
	{
		private static readonly string[]						cNames;
		private static readonly int							cCount;
		private static readonly Dictionary< string, EPotionType >	cDictionary = new Dictionary< string, EPotionType >();
		private static readonly int[]							cCoin;
		private static readonly Color[]							cEffectColor;

		static EPotionTypeInfo()
		{
			cNames = Enum.GetNames( typeof( EPotionType ) );
			cCount = cNames.Length;

			for( int i = 0; i < cCount; ++i )
			{
				cDictionary.Add( cNames[ i ], ( EPotionType )i );
			}

			// The arrays are sized from the member count but filled at fixed indices 0 to 5. A new
			// member would get price 0 and a zero color, and removing a member would make these
			// lines throw.
			cCoin = new int[ cCount ];
			cCoin[ 0 ] = 0;
			cCoin[ 1 ] = 300;
			cCoin[ 2 ] = 300;
			cCoin[ 3 ] = 300;
			cCoin[ 4 ] = 300;
			cCoin[ 5 ] = 500;

			cEffectColor = new Color[ cCount ];
			// Slot 0 (None) keeps the default all-zero, fully transparent color; every potion
			// color uses alpha 0.4.
			cEffectColor[ 1 ] = new Color( 1.0f, 0.0f, 0.0f, 0.4f );
			cEffectColor[ 2 ] = new Color( 0.0f, 0.42f, 0.71f, 0.4f );
			cEffectColor[ 3 ] = new Color( 1.0f, 1.0f, 1.0f, 0.4f );
			cEffectColor[ 4 ] = new Color( 0.8f, 0.5f, 0.8f, 0.4f );
			cEffectColor[ 5 ] = new Color( 0.0f, 1.0f, 0.0f, 0.4f );
		}

		public static int GetCount()
		{
			return cCount;
		}

		public static string GetName( EPotionType index )
		{
			return cNames[ ( int )index ];
		}

		public static string GetName( int index )
		{
			return cNames[ index ]; 
		}

		public static EPotionType GetEnum( string name )
		{
			EPotionType result;
			// An unknown name yields None.
			cDictionary.TryGetValue( name, out result );
			return result;
		}

		public static int GetCoin( EPotionType type )
		{
			return cCoin[ ( int )type ];
		}

		public static Color GetColor( EPotionType type )
		{
			return cEffectColor[ ( int )type ];
		}
	}
}
