/*
 * Holds the player's saved state in memory and mirrors each change to PlayerPrefs, with one key
 * per field. InitPlayerInfo must run before Instance is used; Load fills every field from
 * PlayerPrefs, or with new-player defaults where nothing is stored. Per-hero and per-item arrays
 * and per-stage lists are stored as comma-separated integers, and records as "score:stage" text.
 * Most setters write and save at once, while SetHistories writes several keys and saves only once
 * at the end.
 */
namespace Dart.GameApp
{
	using UnityEngine;
	
	using System;
	using System.Text;
	using System.Globalization;
	using System.Collections.Generic;
	
	/// <summary>
	/// 플레이어의 저장 정보 (PlayerPrefs 에 보관)
	/// InitPlayerInfo 에서 읽고, 값이 바뀔 때마다 바로 저장한다.
	/// </summary>
	public class PlayerInfo
	{
		// #. Static Field
		public		static		readonly	int				mMaxLevel					= ZalronixTeamInfo.cMaxLevel;
		/// <summary>
		/// Null until InitPlayerInfo runs.
		/// </summary>
		private		static		PlayerInfo					sInstance;
		
		/// <summary>
		/// Only returned by GetMaxPotionPurchaseCount; this class does not check purchases against
		/// it.
		/// </summary>
		private		const		int							cMaxPotionPurchaseCount		= 3;		// 스테이지당 물약 구매 가능 횟수
		/// <summary>
		/// SetHistories trims the recent list to this many records.
		/// </summary>
		private		const		int							cMaxLatelyHistoryCount		= 3;		// 최근 기록 보관 개수
		
		// PlayerPrefs 키
		private		const		string						cKeyHeart					= "Heart";
		/// <summary>
		/// Stored as the DateTime tick count written as invariant digits.
		/// </summary>
		private		const		string						cKeyTimerStartDate			= "HeartTimerStartDate";
		private		const		string						cKeyCoin					= "Coin";
		private		const		string						cKeyDimon					= "Dimon";
		private		const		string						cKeyItems					= "Items";
		private		const		string						cKeyPotionPurchaseCount		= "PotionPurchaseCount";
		private		const		string						cKeyChoicedActors			= "ChoicedActors";
		private		const		string						cKeyOwnedActors				= "OwnedActors";
		private		const		string						cKeyLevels					= "ActorLevels";
		private		const		string						cKeyExperiences				= "ActorExperiences";
		private		const		string						cKeyCapacities				= "ActorCapacities";
		private		const		string						cKeyNavigationOrder			= "NavigationOrder";
		private		const		string						cKeyStageScores				= "StageScores";
		private		const		string						cKeyStageStars				= "StageStars";
		private		const		string						cKeyTotalHighHistory		= "TotalHighHistory";
		private		const		string						cKeyTodayHighHistory		= "TodayHighHistory";
		private		const		string						cKeyTodayDate				= "TodayHighHistoryDate";
		private		const		string						cKeyLatelyHistories			= "LatelyHistories";
		private		const		string						cKeyBestLevel				= "BestLevel";
		private		const		string						cKeyMusicOn					= "MusicOn";
		private		const		string						cKeySoundOn					= "SoundOn";
		
		// 문자열 저장 구분자
		private		const		char						cListSeparator				= ',';
		/// <summary>
		/// Separates score from stage inside one record; the records themselves are separated by
		/// commas.
		/// </summary>
		private		const		char						cHistorySeparator			= ':';
		/// <summary>
		/// Eight digits, year then month then day, in local time.
		/// </summary>
		private		const		string						cDateFormat					= "yyyyMMdd";
		
		/// <summary>
		/// Used as both the chosen and the owned list when the key has never been saved.
		/// </summary>
		private		static		readonly	EActorType[]	cDefaultActors				= { EActorType.Zalronix, EActorType.Uto, EActorType.Nora };
		
		// #. Instance Field
		public		int											mBestLevel;					// 기록상 도달한 최고 스테이지
		/// <summary>
		/// Set only in SetHistories and reset to false by Load; it is never saved.
		/// </summary>
		public		bool										mRenewalBestLevel;			// 이번 실행에서 최고 스테이지를 경신했는지
		
		private		int											mHeart;
		private		DateTime									mTimerStartDate;
		private		int											mCoin;
		private		int											mDimon;
		/// <summary>
		/// Indexed by (int)EItemType.
		/// </summary>
		private		int[]										mItemCounts;
		private		int											mPotionPurchaseCount;
		
		/// <summary>
		/// Kept in the order given; copies go in and out so callers cannot change the stored array.
		/// </summary>
		private		EActorType[]								mChoicedActors;
		private		List<EActorType>							mOwnedActors;
		/// <summary>
		/// Indexed by (int)EActorType and sized to at least TeamZalronixMax entries, as are
		/// experiences and capacities.
		/// </summary>
		private		int[]										mLevels;
		private		int[]										mExperiences;
		private		int[]										mCapacities;
		
		private		int											mNavigationOrder;
		/// <summary>
		/// Index is the stage number; entries past the end read as 0 through GetAt.
		/// </summary>
		private		List<int>									mStageScores;
		private		List<int>									mStageStars;
		
		private		History										mTotalHighHistory;
		private		History										mTodayHighHistory;
		/// <summary>
		/// Day on which mTodayHighHistory was set; on any other day that record counts as absent.
		/// </summary>
		private		string										mTodayDate;
		private		Histories									mLatelyHistories;
		
		private		bool										mMusicOn;
		private		bool										mSoundOn;
		
		
		// #. Static Property
		public		static		PlayerInfo				Instance
		{
			get { return sInstance; }
		}
		
		
		#region Init Methods
		
		public		static		void	InitPlayerInfo()
		{
			sInstance	= new PlayerInfo();
			// Load reads every field, so the instance is complete as soon as this returns.
			sInstance.Load();
		}
		
		private		PlayerInfo()
		{
		}
		
		// 저장된 값을 읽는다. 없으면 새 플레이어의 기본값.
		private		void	Load()
		{
			// The per-hero arrays get one slot for each EActorType value below TeamZalronixMax.
			int		actorCount	= (int)EActorType.TeamZalronixMax;
			// One item slot per EItemType value.
			int		itemCount	= Enum.GetValues(typeof(EItemType)).Length;
			
			// A new player starts with AppLogic.cMaxFreeHeart hearts.
			mHeart					= PlayerPrefs.GetInt(cKeyHeart, AppLogic.cMaxFreeHeart);
			// With no saved date the timer starts now, but that is not written until
			// WriteTimerStartDate is called.
			mTimerStartDate			= ReadDate(cKeyTimerStartDate, DateTime.Now);
			mCoin					= PlayerPrefs.GetInt(cKeyCoin, 0);
			mDimon					= PlayerPrefs.GetInt(cKeyDimon, 0);
			mItemCounts				= ReadIntArray(cKeyItems, itemCount, 0);
			mPotionPurchaseCount	= PlayerPrefs.GetInt(cKeyPotionPurchaseCount, 0);
			
			// ReadActors returns the defaults when the key is missing, and an empty list when the
			// key holds an empty string.
			mChoicedActors			= ReadActors(cKeyChoicedActors).ToArray();
			mOwnedActors			= ReadActors(cKeyOwnedActors);
			// Heroes start at level 1 with 0 experience and capacity 0.
			mLevels					= ReadIntArray(cKeyLevels, actorCount, 1);
			mExperiences			= ReadIntArray(cKeyExperiences, actorCount, 0);
			mCapacities				= ReadIntArray(cKeyCapacities, actorCount, 0);
			
			mNavigationOrder		= PlayerPrefs.GetInt(cKeyNavigationOrder, 0);
			mStageScores			= ParseIntList(PlayerPrefs.GetString(cKeyStageScores, string.Empty));
			mStageStars				= ParseIntList(PlayerPrefs.GetString(cKeyStageStars, string.Empty));
			
			mTotalHighHistory		= ParseHistory(PlayerPrefs.GetString(cKeyTotalHighHistory, string.Empty));
			mTodayHighHistory		= ParseHistory(PlayerPrefs.GetString(cKeyTodayHighHistory, string.Empty));
			mTodayDate				= PlayerPrefs.GetString(cKeyTodayDate, string.Empty);
			mLatelyHistories		= ParseHistories(PlayerPrefs.GetString(cKeyLatelyHistories, string.Empty));
			mBestLevel				= PlayerPrefs.GetInt(cKeyBestLevel, 0);
			mRenewalBestLevel		= false;
			
			// Stored as an int, where any non-zero value means on; the default is on.
			mMusicOn				= PlayerPrefs.GetInt(cKeyMusicOn, 1) != 0;
			mSoundOn				= PlayerPrefs.GetInt(cKeySoundOn, 1) != 0;
		}
		
		public		void	Save()
		{
			// Flushes anything that was set without saving.
			PlayerPrefs.Save();
		}
		
		#endregion Init Methods
		
		
		#region Heart Methods
		
		public		int			ReadHeart()
		{
			return mHeart;
		}
		
		public		void		WriteHeart(int heart)
		{
			mHeart	= heart;
			WriteInt(cKeyHeart, mHeart);
		}
		
		public		DateTime	ReadTimerStartDate()
		{
			return mTimerStartDate;
		}
		
		public		void		WriteTimerStartDate(DateTime date)
		{
			mTimerStartDate	= date;
			// ReadDate turns these digits back into a DateTime.
			WriteString(cKeyTimerStartDate, date.Ticks.ToString(CultureInfo.InvariantCulture));
		}
		
		// 메시지로 받은 하트
		public		void		IncreaseHeart(int count)
		{
			// Adds with no upper limit.
			WriteHeart(mHeart + count);
		}
		
		#endregion Heart Methods
		
		
		#region Coin & Dimon Methods
		
		public		int		GetCoin()
		{
			return mCoin;
		}
		
		public		void	IncreaseCoin(int count)
		{
			mCoin	+= count;
			WriteInt(cKeyCoin, mCoin);
		}
		
		public		void	DecreaseCoin(int count)
		{
			// Subtracts as given; checking that the player has enough coin is up to the caller, as
			// in DecreaseDimon.
			mCoin	-= count;
			WriteInt(cKeyCoin, mCoin);
		}
		
		public		int		GetDimon()
		{
			return mDimon;
		}
		
		public		void	IncreaseDimon(int count)
		{
			mDimon	+= count;
			WriteInt(cKeyDimon, mDimon);
		}
		
		public		void	DecreaseDimon(int count)
		{
			mDimon	-= count;
			WriteInt(cKeyDimon, mDimon);
		}
		
		#endregion Coin & Dimon Methods
		
		
		#region Item & Potion Methods
		
		public		int		GetCount(EItemType type)
		{
			// The type's index must fall within the loaded array.
			return mItemCounts[(int)type];
		}
		
		public		void	IncreaseItem(EItemType type, int count)
		{
			mItemCounts[(int)type]	+= count;
			// The whole array is written back as one string; counts {2, 0, 5} become "2,0,5".
			WriteString(cKeyItems, JoinInts(mItemCounts));
		}
		
		public		void	DecreaseItem(EItemType type, int count)
		{
			mItemCounts[(int)type]	-= count;
			WriteString(cKeyItems, JoinInts(mItemCounts));
		}
		
		// 현재 스테이지에서 구매한 물약 수
		public		int		GetPotionPurchaseCount()
		{
			return mPotionPurchaseCount;
		}
		
		public		int		GetMaxPotionPurchaseCount()
		{
			return cMaxPotionPurchaseCount;
		}
		
		public		void	IncreasePotionPurchaseCount(int count)
		{
			mPotionPurchaseCount	+= count;
			WriteInt(cKeyPotionPurchaseCount, mPotionPurchaseCount);
		}
		
		public		void	InitPotionPurchaseCount()
		{
			mPotionPurchaseCount	= 0;
			WriteInt(cKeyPotionPurchaseCount, mPotionPurchaseCount);
		}
		
		#endregion Item & Potion Methods
		
		
		#region Actor Methods
		
		// 출전 영웅 (순서 유지). 복사본을 돌려준다.
		public		EActorType[]	GetChoicedActors()
		{
			// A copy, so edits by the caller do not reach the stored choice.
			return (EActorType[])mChoicedActors.Clone();
		}
		
		public		void	SetChoicedActors(EActorType[] actors)
		{
			// Copies the input too, so later changes to the caller's array are not stored.
			mChoicedActors	= (EActorType[])actors.Clone();
			WriteString(cKeyChoicedActors, JoinActors(mChoicedActors));
		}
		
		public		bool	IsChoicedActor(EActorType type)
		{
			return 0 <= Array.IndexOf(mChoicedActors, type);
		}
		
		public		bool	IsOwnedActor(EActorType type)
		{
			return mOwnedActors.Contains(type);
		}
		
		public		void	AddOwnActor(EActorType type)
		{
			// A type already owned is ignored and nothing is written.
			if (mOwnedActors.Contains(type))
			{
				return;
			}
			
			mOwnedActors.Add(type);
			WriteString(cKeyOwnedActors, JoinActors(mOwnedActors));
		}
		
		public		int		GetLevel(EActorType type)
		{
			return mLevels[(int)type];
		}
		
		// 레벨 강제 설정 (영웅 상세, 디버그 화면)
		public		void	ForceSetLevel(EActorType type, int level)
		{
			// Stores the level exactly as given, with no range check.
			mLevels[(int)type]	= level;
			WriteString(cKeyLevels, JoinInts(mLevels));
		}
		
		public		void	IncreaseLevel(EActorType type)
		{
			mLevels[(int)type]	+= 1;
			WriteString(cKeyLevels, JoinInts(mLevels));
		}
		
		// 누적 경험치
		public		int		GetExperience(EActorType type)
		{
			return mExperiences[(int)type];
		}
		
		public		void	IncreaseExperience(EActorType type, int exp)
		{
			mExperiences[(int)type]	+= exp;
			WriteString(cKeyExperiences, JoinInts(mExperiences));
		}
		
		// 현재 레벨 필요 경험치에서 다음 레벨 필요 경험치까지 진행 비율 (0 ~ 1)
		public		float	GetRemainPercentageToNextLevel(EActorType type)
		{
			// Example: at level 2, with GetExpAtLevel(2) = 100, GetExpAtLevel(3) = 250 and 175
			// total experience, the result is (175 − 100) / (250 − 100) = 0.5.
			int		level		= GetLevel(type);
			
			if (mMaxLevel <= level)
			{
				return 1;
			}
			
			int		currentExp	= DataManager.ZalronixTeamInfo.GetExpAtLevel(level);
			int		nextExp		= DataManager.ZalronixTeamInfo.GetExpAtLevel(level + 1);
			
			// Returns full progress when there is no positive gap between levels, which also
			// avoids dividing by zero.
			if (nextExp <= currentExp)
			{
				return 1;
			}
			
			// The float cast comes before the division so the fraction is not cut to 0 by integer
			// division.
			float	percentage	= (float)(GetExperience(type) - currentExp) / (nextExp - currentExp);
			
			// Experience below the current level's threshold gives 0, and anything past the next
			// threshold is capped at 1.
			if (percentage < 0)
			{
				return 0;
			}
			
			return percentage < 1 ? percentage : 1;
		}
		
		// 강화 단계
		public		int		GetCapacity(EActorType type)
		{
			return mCapacities[(int)type];
		}
		
		public		void	SetCapacity(EActorType type, int capacity)
		{
			mCapacities[(int)type]	= capacity;
			WriteString(cKeyCapacities, JoinInts(mCapacities));
		}
		
		#endregion Actor Methods
		
		
		#region Progress Methods
		
		public		int		GetCurrentNavigationOrder()
		{
			return mNavigationOrder;
		}
		
		public		void	SetCurrentNavigationOrder(int order)
		{
			mNavigationOrder	= order;
			WriteInt(cKeyNavigationOrder, mNavigationOrder);
		}
		
		public		void	IncreaseCurrentNavigationOrder()
		{
			SetCurrentNavigationOrder(mNavigationOrder + 1);
		}
		
		public		int		GetStarCount(int stageNumber)
		{
			// A stage with no stored entry has 0 stars.
			return GetAt(mStageStars, stageNumber);
		}
		
		public		int		GetTotalStarCount()
		{
			// Sums every stored entry; stages padded by SetAt add 0.
			int		total	= 0;
			
			for (int i = 0; i < mStageStars.Count; i++)
			{
				total	+= mStageStars[i];
			}
			
			return total;
		}
		
		// 스테이지 최고 점수 (기록이 없으면 0)
		public		int		GetScore(int stageNumber)
		{
			return GetAt(mStageScores, stageNumber);
		}
		
		#endregion Progress Methods
		
		
		#region History Methods
		
		// 스테이지가 끝났을 때 기록을 남긴다.
		public		void	SetHistories(string score, string stage)
		{
			// Parsed to compare, while the original strings are kept in the History records.
			int		iScore		= int.Parse(score);
			int		iStage		= int.Parse(stage);
			
			// 최고 기록
			if (mTotalHighHistory.mScore == null || int.Parse(mTotalHighHistory.mScore) < iScore)
			{
				mTotalHighHistory	= new History(score, stage);
				// Saving is deferred; the PlayerPrefs.Save at the end writes every key together.
				WriteString(cKeyTotalHighHistory, FormatHistory(mTotalHighHistory), false);
			}
			
			// 오늘 최고 기록 : 날짜가 바뀌면 새로 시작
			string	today		= GetTodayString();
			
			// On a new day the record restarts with this score even if it is lower than
			// yesterday's.
			if (mTodayDate != today || mTodayHighHistory.mScore == null || int.Parse(mTodayHighHistory.mScore) < iScore)
			{
				mTodayDate			= today;
				mTodayHighHistory	= new History(score, stage);
				WriteString(cKeyTodayDate, mTodayDate, false);
				WriteString(cKeyTodayHighHistory, FormatHistory(mTodayHighHistory), false);
			}
			
			// 최근 기록 : 최신 순으로 최대 3개
			mLatelyHistories.mHistories.Insert(0, new History(score, stage));
			
			if (cMaxLatelyHistoryCount < mLatelyHistories.mHistories.Count)
			{
				// Example: four records after the insert gives RemoveRange(3, 1), which drops the
				// oldest.
				mLatelyHistories.mHistories.RemoveRange(cMaxLatelyHistoryCount, mLatelyHistories.mHistories.Count - cMaxLatelyHistoryCount);
			}
			
			WriteString(cKeyLatelyHistories, FormatHistories(mLatelyHistories), false);
			
			// 최고 스테이지 경신
			if (mBestLevel < iStage)
			{
				mBestLevel			= iStage;
				mRenewalBestLevel	= true;
				// Set without saving; the final Save writes it.
				PlayerPrefs.SetInt(cKeyBestLevel, mBestLevel);
			}
			
			// 스테이지 최고 점수와 별 개수
			if (GetScore(iStage) < iScore)
			{
				SetAt(mStageScores, iStage, iScore);
				WriteString(cKeyStageScores, JoinInts(mStageScores), false);
			}
			
			int		star		= GetStarCountOfScore(iStage, iScore);
			
			// The star count only goes up; a weaker run never lowers it.
			if (GetStarCount(iStage) < star)
			{
				SetAt(mStageStars, iStage, star);
				WriteString(cKeyStageStars, JoinInts(mStageStars), false);
			}
			
			PlayerPrefs.Save();
		}
		
		// 기록이 없으면 mScore == null
		public		History		GetTotalHighHistory()
		{
			return mTotalHighHistory;
		}
		
		public		History		GetTodayHighHistory()
		{
			// On another day this returns an empty record, while the stored one stays as it is.
			if (mTodayDate != GetTodayString())
			{
				return new History(null, null);
			}
			
			return mTodayHighHistory;
		}
		
		// 최근 기록 (최신 순, 최대 3개)
		public		Histories	GetLatelyHistories()
		{
			return mLatelyHistories;
		}
		
		// 기록 1개면 별 1개, mStar2 이상 2개, mStar3 이상 3개
		private		int			GetStarCountOfScore(int stage, int score)
		{
			// Thresholds come from the stage's entry in mActorPosInfos. Example: with mStar2 =
			// 1000 and mStar3 = 2000, a score of 1500 gets 2 stars and 500 gets 1.
			ActorPosInfo	info	= DataManager.StageInfo.mActorPosInfos[stage];
			
			if (info.mStar3 <= score)
			{
				return 3;
			}
			
			if (info.mStar2 <= score)
			{
				return 2;
			}
			
			return 1;
		}
		
		private		static		string		GetTodayString()
		{
			// Uses the device's local clock, so the day changes at local midnight.
			return DateTime.Now.ToString(cDateFormat, CultureInfo.InvariantCulture);
		}
		
		#endregion History Methods
		
		
		#region Setting Methods
		
		public		bool	GetMusicOn()
		{
			return mMusicOn;
		}
		
		public		bool	GetSoundOn()
		{
			return mSoundOn;
		}
		
		public		void	SetMusicOnOff(bool on)
		{
			mMusicOn	= on;
			WriteInt(cKeyMusicOn, on ? 1 : 0);
		}
		
		public		void	SetSoundOnOff(bool on)
		{
			mSoundOn	= on;
			WriteInt(cKeySoundOn, on ? 1 : 0);
		}
		
		#endregion Setting Methods
		
		
		#region PlayerPrefs Helpers
		
		private		static		void	WriteInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
			// Every int write is flushed at once.
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// save defaults to true; SetHistories passes false and saves once at the end.
		/// </summary>
		private		static		void	WriteString(string key, string value, bool save = true)
		{
			PlayerPrefs.SetString(key, value);
			
			if (save)
			{
				PlayerPrefs.Save();
			}
		}
		
		private		static		DateTime	ReadDate(string key, DateTime defaultDate)
		{
			string	ticks	= PlayerPrefs.GetString(key, string.Empty);
			
			// Empty means the date has never been written.
			if (string.IsNullOrEmpty(ticks))
			{
				return defaultDate;
			}
			
			return new DateTime(long.Parse(ticks, CultureInfo.InvariantCulture));
		}
		
		// "1,2,3" 형태의 정수 목록
		private		static		List<int>	ParseIntList(string text)
		{
			List<int>	list	= new List<int>();
			
			if (string.IsNullOrEmpty(text))
			{
				return list;
			}
			
			// Split keeps order, so the i-th number in the text becomes index i in the list.
			string[]	tokens	= text.Split(cListSeparator);
			
			for (int i = 0; i < tokens.Length; i++)
			{
				list.Add(int.Parse(tokens[i], CultureInfo.InvariantCulture));
			}
			
			return list;
		}
		
		// 저장된 배열. 없으면 (새 플레이어) 기본값 count개, 짧으면 (영웅, 아이템 추가) 기본값으로 채운다.
		private		static		int[]		ReadIntArray(string key, int count, int defaultValue)
		{
			if (PlayerPrefs.HasKey(key))
			{
				List<int>	stored	= ParseIntList(PlayerPrefs.GetString(key, string.Empty));
				
				// Pads short data. Example: "1,2" with count 4 and default 1 gives {1, 2, 1, 1}.
				// Stored data longer than count is kept whole.
				while (stored.Count < count)
				{
					stored.Add(defaultValue);
				}
				
				return stored.ToArray();
			}
			
			int[]		values	= new int[count];
			
			for (int i = 0; i < count; i++)
			{
				values[i]	= defaultValue;
			}
			
			return values;
		}
		
		private		static		List<EActorType>	ReadActors(string key)
		{
			List<EActorType>	actors	= new List<EActorType>();
			
			// Only a missing key gives the defaults; a stored empty string gives an empty list.
			if (!PlayerPrefs.HasKey(key))
			{
				actors.AddRange(cDefaultActors);
				return actors;
			}
			
			List<int>	stored	= ParseIntList(PlayerPrefs.GetString(key, string.Empty));
			
			for (int i = 0; i < stored.Count; i++)
			{
				// Actors are saved by their enum number, so the saved data depends on the order of
				// EActorType values.
				actors.Add((EActorType)stored[i]);
			}
			
			return actors;
		}
		
		private		static		string		JoinInts(IList<int> values)
		{
			StringBuilder	builder	= new StringBuilder();
			
			for (int i = 0; i < values.Count; i++)
			{
				if (0 < i)
				{
					builder.Append(cListSeparator);
				}
				
				builder.Append(values[i].ToString(CultureInfo.InvariantCulture));
			}
			
			return builder.ToString();
		}
		
		private		static		string		JoinActors(IList<EActorType> actors)
		{
			int[]	values	= new int[actors.Count];
			
			for (int i = 0; i < actors.Count; i++)
			{
				values[i]	= (int)actors[i];
			}
			
			return JoinInts(values);
		}
		
		private		static		int			GetAt(List<int> list, int index)
		{
			// Indexes outside the list read as 0.
			if (index < 0 || list.Count <= index)
			{
				return 0;
			}
			
			return list[index];
		}
		
		private		static		void		SetAt(List<int> list, int index, int value)
		{
			// Pads with zeros up to the index. Example: a two-item list set at index 4 becomes [a,
			// b, 0, 0, value].
			while (list.Count <= index)
			{
				list.Add(0);
			}
			
			list[index]	= value;
		}
		
		// 기록 "점수:스테이지", 기록이 없으면 빈 문자열
		private		static		string		FormatHistory(History history)
		{
			// An empty record is saved as an empty string, which ParseHistory turns back into an
			// empty record.
			if (history.mScore == null)
			{
				return string.Empty;
			}
			
			// Example: score "1500" and stage "7" give "1500:7".
			return history.mScore + cHistorySeparator + history.mStage;
		}
		
		private		static		History		ParseHistory(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return new History(null, null);
			}
			
			string[]	tokens	= text.Split(cHistorySeparator);
			
			// The first part is the score and the second is the stage.
			return new History(tokens[0], tokens[1]);
		}
		
		// 최근 기록 "점수:스테이지,점수:스테이지,..."
		private		static		string		FormatHistories(Histories histories)
		{
			StringBuilder	builder	= new StringBuilder();
			
			for (int i = 0; i < histories.mHistories.Count; i++)
			{
				if (0 < i)
				{
					builder.Append(cListSeparator);
				}
				
				// An empty record here leaves an empty slot between commas, which ParseHistories
				// reads back as an empty record.
				builder.Append(FormatHistory(histories.mHistories[i]));
			}
			
			return builder.ToString();
		}
		
		private		static		Histories	ParseHistories(string text)
		{
			Histories	histories	= new Histories();
			histories.mHistories	= new List<History>();
			
			if (string.IsNullOrEmpty(text))
			{
				return histories;
			}
			
			// Commas split the records, then ParseHistory splits each one on the colon.
			string[]	tokens	= text.Split(cListSeparator);
			
			for (int i = 0; i < tokens.Length; i++)
			{
				histories.mHistories.Add(ParseHistory(tokens[i]));
			}
			
			return histories;
		}
		
		#endregion PlayerPrefs Helpers
	}
}
