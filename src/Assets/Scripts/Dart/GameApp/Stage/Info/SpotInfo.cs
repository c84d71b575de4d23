/*
 * Stores map spots in four arrays (by position order, by navigation order, and by stage or
 * gate-lock number) plus parallel animation name and position arrays. Init and InitAnim must run
 * before AddSpot and AddAnim, because the arrays start empty or null and indexing them would
 * throw.
 */
using UnityEngine;
using System;

namespace Dart.GameApp
{
	[Serializable]
	public class SpotInfo : ScriptableObject
	{
		public const int cStageStartNumber	= 1;
		public const int cGateLockStartNumber	= 1;

		public Spot[] mPositions = new Spot[ 0 ];
		public Spot[] mNavigations = new Spot[ 0 ];
		public Spot[] mStages = new Spot[ 0 ];
		public Spot[] mGateLock = new Spot[ 0 ];

		public string[] mAnimNames;
		public Vector2[] mAnimPosition;

		public SpotInfo()
		{
		}

		public void AddSpot( ESpotType type, int positionOrder, int navigationOrder, int number, float mapPortX, float mapPortY )
		{
			Spot spot = new Spot( type, positionOrder, navigationOrder, number, mapPortX, mapPortY );

			// The same Spot object goes into several arrays, so a change made through one array
			// shows in the others.
			mPositions[ positionOrder ] = spot;
			mNavigations[ navigationOrder ] = spot;
			if( type == ESpotType.Stage )
			{
				mStages[ number ] = spot;
			}
			else if( type == ESpotType.GateLock )
			{
				mGateLock[ number ] = spot;
			}
		}

		public void AddAnim( int index, string prefabName, Vector2 mapPort )
		{
			mAnimNames[ index ] = prefabName;
			mAnimPosition[ index ] = mapPort;
		}

		public void Init( int stageCount, int gateLockCount )
		{
			int totalCount	= stageCount + gateLockCount;

			mPositions	= new Spot[ totalCount ];
			mNavigations	= new Spot[ totalCount ];
			// The number-indexed arrays get one extra slot so numbers run from 1 and slot 0 stays
			// null; with 3 stages, mStages has length 4.
			mStages		= new Spot[ stageCount + 1 ];
			mGateLock		= new Spot[ gateLockCount + 1 ];
		}

		public void InitAnim( int animCount )
		{
			mAnimNames = new string[ animCount ];
			mAnimPosition = new Vector2[ animCount ];
		}
	}
}
