/*
 * Maps each stage background to a texture name and a drag ratio. Both are kept in arrays indexed
 * by enum value and filled once in the static constructor, along with the name table and the
 * reverse dictionary. The getters index straight into these arrays, so a value outside 0 to 10
 * throws IndexOutOfRangeException.
 */
using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
	public enum EStageBackground
	{
		Green,
		Boat,
		Desert,
		Ice,
		Jungle,
		DungeonGhost,
		DungeonGiant,
		DungeonZombie,
		Gold1,
		Gold2,
		Gold3
	}

	public static class EStageBackgroundInfo
	{
		private static readonly string[]							cNames;
		private static readonly int								cCount;
		private static readonly Dictionary< string, EStageBackground >	cDictionary = new Dictionary< string, EStageBackground >();
		private static readonly string[]								cTextureNames; 
		private static readonly float[]								cDragRatios;

		static EStageBackgroundInfo()
		{
			cNames = Enum.GetNames( typeof( EStageBackground ) );
			cCount = cNames.Length;

			for( int i = 0; i < cCount; ++i )
			{
				cDictionary.Add( cNames[ i ], ( EStageBackground )i );
			}

			cTextureNames = new string[ cCount ];
			// Texture names are placed by literal index, so they line up only while members keep
			// their declaration order; for example DungeonGiant is 6 and gets stage_dungeon_giant.
			cTextureNames[ 0 ] = "stage_green";
			cTextureNames[ 1 ] = "stage_boat";
			cTextureNames[ 2 ] = "stage_desert";
			cTextureNames[ 3 ] = "stage_ice";
			cTextureNames[ 4 ] = "stage_jungle";
			cTextureNames[ 5 ] = "stage_dungeon_ghost";
			cTextureNames[ 6 ] = "stage_dungeon_giant";
			cTextureNames[ 7 ] = "stage_dungeon_zombie";
			cTextureNames[ 8 ] = "stage_gold_1";
			cTextureNames[ 9 ] = "stage_gold_2";
			cTextureNames[ 10 ] = "stage_gold_3";

			cDragRatios = new float[ cCount ];
			// Drag ratios are placed by casting the member, so assignment order does not matter; a
			// member added without its own line here keeps 0.
			cDragRatios[ ( int )EStageBackground.Ice ] = 0.8f;
			cDragRatios[ ( int )EStageBackground.DungeonGhost ] = 0.8f;
			cDragRatios[ ( int )EStageBackground.Boat ] = 1.5f;
			cDragRatios[ ( int )EStageBackground.Green ] = 1.0f;
			cDragRatios[ ( int )EStageBackground.Jungle ] = 1.0f;
			cDragRatios[ ( int )EStageBackground.DungeonZombie ] = 1.5f;
			cDragRatios[ ( int )EStageBackground.DungeonGiant ] = 2.0f;
			cDragRatios[ ( int )EStageBackground.Gold1 ] = 1.0f;
			cDragRatios[ ( int )EStageBackground.Gold2 ] = 1.5f;
			cDragRatios[ ( int )EStageBackground.Gold3 ] = 0.8f;
			cDragRatios[ ( int )EStageBackground.Desert ] = 2.0f;
		}

		public static int GetCount()
		{
			return cCount;
		}

		public static string GetName( EStageBackground index )
		{
			return cNames[ ( int )index ];
		}

		public static string GetTextureName( EStageBackground index )
		{
			return cTextureNames[ ( int )index ]; 
		}

		public static float GetDragRatio( EStageBackground index )
		{
			// For example, Desert returns 2.0 and Ice returns 0.8.
			return cDragRatios[ ( int )index ]; 
		}

		public static string GetName( int index )
		{
			return cNames[ index ]; 
		}

		public static EStageBackground GetEnum( string name )
		{
			EStageBackground result;
			// An unknown name yields Green.
			cDictionary.TryGetValue( name, out result );
			return result;
		}
	}
}
