/*
 * Keeps per-background play-area edges and physics material settings in arrays indexed by
 * EStageBackground value. FullInit sizes both arrays to the background count and gives every
 * boundary one default. MakeStageBoundary replaces a single entry, and the getters read entries by
 * enum value.
 */
using UnityEngine;
using System;

namespace Dart.GameApp
{
	[Serializable]
	public class StageBoundary
	{
		public float mLeft;
		public float mRight;
		public float mTop;
		public float mBottom;

		public StageBoundary( float left, float right, float top, float bottom )
		{
			mLeft = left;
			mRight = right;
			mTop = top;
			mBottom = bottom;
		}
	};
	
	[Serializable]
	public class PhysicInfo
	{
		public float				mDynamicFriction;
		public float				mStaticFriction;
		public float				mBounciness;
		public PhysicMaterialCombine	mFrictionCombine;
		public PhysicMaterialCombine	mBounceCombine;

		public PhysicInfo( float dynamicFriction, float staticFriction, float bounciness, PhysicMaterialCombine frictionC, PhysicMaterialCombine bounceC )
		{
			mDynamicFriction = dynamicFriction;
			mStaticFriction = staticFriction;
			mBounciness = bounciness;

			mFrictionCombine = frictionC;
			mBounceCombine = bounceC;
		}
	}

	[Serializable]
	public class StageBgInfo : ScriptableObject
	{
		public StageBoundary[] mStageBoundary;
		public PhysicInfo[] mPhysicInfo;

		public StageBgInfo()
		{ 
		}

		public void FullInit()
		{
			mStageBoundary = new StageBoundary[ EStageBackgroundInfo.GetCount() ];
			// Only the array is created: every PhysicInfo entry stays null after FullInit, so
			// GetPhysicInfo returns null until an entry is assigned.
			mPhysicInfo = new PhysicInfo[ EStageBackgroundInfo.GetCount() ];

			for( int i = 0; i < mStageBoundary.Length; ++i )
			{
				// The default box is 608 wide and 900 tall, centered on the origin, with top above
				// bottom.
				mStageBoundary[ i ] = new StageBoundary( -304.0f, 304.0f, 450.0f, -450.0f );
			} 
		}

		public StageBoundary GetStageBoundary( EStageBackground type )
		{
			return mStageBoundary[ ( int )type ];
		}

		public PhysicInfo GetPhysicInfo( EStageBackground type )
		{
			return mPhysicInfo[ ( int )type ];
		}

		public void MakeStageBoundary( EStageBackground type, float left, float right, float top, float bottom )
		{
			mStageBoundary[ ( int )type ] = new StageBoundary( left, right, top, bottom );
		}
	}
}
