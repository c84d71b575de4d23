using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
	public static class EEffectTypeInfo
	{
		private static readonly string[]						cNames;
		private static readonly int							cCount;
		private static readonly Dictionary< string, EEffectType >	cDictionary = new Dictionary< string, EEffectType >();
		public static readonly List<EEffectType> cPrepareMany = new List<EEffectType>();

		static EEffectTypeInfo()
		{
			cNames = Enum.GetNames( typeof( EEffectType ) );
			cCount = cNames.Length;

			for( int i = 0; i < cCount; ++i )
			{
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
			cDictionary.TryGetValue( name, out result );
			return result;
		}
	}
}
