/*
 * Holds per-stage layouts: background, actor types and positions, star score thresholds and turn
 * count. FullInit builds one default layout per stage and mirrors the star thresholds into mStar2
 * and mStar3.
 */
using UnityEngine;
using System;

namespace Dart.GameApp
{
	[Serializable()]
	public class ActorPosInfo
	{
		public EStageBackground	mBackground;

		public EActorType[]		mActorTypes;
		public float[]			mX;
		public float[]			mY;

		public int		mStar2 = 1000;
		public int		mStar3 = 2000;
		public int		mTurnCount = 20;

		public ActorPosInfo()
		{
		}
	};
		
	[Serializable]
	public class StageInfo : ScriptableObject
	{
		/// <summary>
		/// Static, so it is shared by every StageInfo and set by whichever instance last ran
		/// FullInit.
		/// </summary>
		public static int			mStageCount = 0;

		public int[]			mStar2;
		public int[]			mStar3;
		public ActorPosInfo[]	mActorPosInfos;

		public StageInfo()
		{
		}

		public void FullInit( int stageCount )
		{
			mStageCount = stageCount;

			mActorPosInfos	= new ActorPosInfo[ mStageCount ];
			mStar2			= new int[ mStageCount ];
			mStar3			= new int[ mStageCount ];

			for( int i = 0; i < mStageCount; ++i )
			{
				ActorPosInfo tInfo = new ActorPosInfo();
				mActorPosInfos[ i ] = tInfo;
				tInfo.mBackground = EStageBackground.Green;
				// These overwrite the field defaults of 1000 and 2000.
				tInfo.mStar2 = mStar2[ i ] = 10000;
				tInfo.mStar3 = mStar3[ i ] = 20000;
				tInfo.mTurnCount = 20;

				tInfo.mActorTypes = new EActorType[ 1 ];
				tInfo.mX = new float[ 1 ];
				tInfo.mY = new float[ 1 ];

				for( int j = 0; j < 1; ++j )
				{
					tInfo.mActorTypes[ j ] = EActorType.Thief;
					tInfo.mX[ j ] = 0.0f;
					tInfo.mY[ j ] = 0.0f;
				}
			}
		}

		public int GetTurnCount( int stageNumber )
		{
			// The index is the 0-based position in mActorPosInfos; a number at or past the array
			// length throws.
			return mActorPosInfos[ stageNumber ].mTurnCount;
		}
	}
}
