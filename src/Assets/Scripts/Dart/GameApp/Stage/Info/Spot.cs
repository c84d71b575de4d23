/*
 * Serializable record of one map spot: its kind, its indices in the position and navigation
 * sequences, its number within its kind, and its map coordinates.
 */
using UnityEngine;
using System;

namespace Dart.GameApp
{
	[Serializable]
	public class Spot
	{
		public ESpotType mType;
		public int mPositionOrder;
		public int mNavigationOrder;
		public int mNumber;

		public float mMapPortX;
		public float mMapPortY;
		
		public Spot( ESpotType type, int positionOrder, int navigationOrder, int number, float mapPortX, float mapPortY )
		{
			mType = type;
			mMapPortX = mapPortX;
			mMapPortY = mapPortY;

			mPositionOrder = positionOrder;
			mNavigationOrder = navigationOrder;
			mNumber = number;
		}	
	}
}
