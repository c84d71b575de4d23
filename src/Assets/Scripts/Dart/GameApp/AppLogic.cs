/*
 * Drives the whole app from one scene object. Awake sets the singleton, sizes every UI panel,
 * creates the shared managers, starts heart regeneration and builds the pages, and Start then
 * shows the intro. Navigation swaps mCurrentPage and hides the old page. Popups sit on a stack
 * whose top gets the back key and decides which blocker overlay is shown. Free hearts regenerate
 * from a stored count and a stored timer start date. A background thread counts mRemainSec down
 * each second, a coroutine grants a heart when it reaches zero, and CheckHeartTimer credits hearts
 * for time spent away at startup and on resume.
 */
namespace Dart.GameApp
{
	using UnityEngine;
	using UnityEngine.UI;
	
	using System;
	using System.Threading;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Dart.Utility;
	
	public class AppLogic : MonoBehaviour
	{
		// #. Static Field
		public		const		float						cAdDelayTime		= 3;
		/// <summary>
		/// Both Instance and EternalCoroutine return this, so they are null until Awake has run.
		/// </summary>
		private		static		AppLogic					sInstance;
		
		
		/// <summary>
		/// Values index mPages, which InitPanel fills with one panel per value.
		/// </summary>
		public		enum		EPage
		{
			Intro,
			Map,
			Game,
			Lobby
		}
		
		// #. Instance Field
		// 인앱 결제할 물품
		private 	EPotionType 		mCurrentPurchasePotion;
		
		
		// 인트로, 게임, 출력 페이지
		private		IntroPage									mIntroPage;
		private		GamePage									mGamePage;
		private		LobbyPage									mLobbyPage;
		
		/// <summary>
		/// True while ProcessPreviousKey is handling a key; Update does not start another while it
		/// is set.
		/// </summary>
		private		bool										mProcessingPreviouskey;
		// 이전 페이지 스텍에 대한 처리
		private		IPage										mCurrentPage;
		public		RectTransform								mLoadingIcon;
		/// <summary>
		/// Read by CoLoadingIcon every frame; clearing it stops the spin and hides the icon.
		/// </summary>
		private		bool										mShowLoading;
		
		public		RectTransform								mUiCanvas;
		public		RectTransform								mGameUi;
		public		RectTransform								mMapUi;
		public		RectTransform								mIntroUi;
		public		RectTransform								mPopupUi;
		public 		RectTransform								mLobbyUi;
		public		Image 										mPopupBlock;
		public		Image 										mPopupBlockForItemShop;
		
		private		readonly	RectTransform[]					mPages						= new RectTransform[4];
		/// <summary>
		/// The top popup is the active one: it receives the back key and sits above the blocker.
		/// </summary>
		private		readonly	Stack<PopupPage>				mPopupStack					= new Stack<PopupPage>();
		/// <summary>
		/// Pages notified by RefreshPage; AddRefreshPage keeps each page in it at most once.
		/// </summary>
		private		readonly	List<IPage>						mRefreshPage				= new List<IPage>();
		private		Vector2										mPanelSize;
		
		public 		Sprite[]									mMessageSprites;
		
		public 		const		int						cMaxFreeHeart = 5;			// 무료로 충전할수있는 하트 기본 정해진 개수
		public		const		int						cHeartFillMinute = 10;		// 하트가 충전되는 시간 (분단위)
		/// <summary>
		/// Equals the ten minutes of cHeartFillMinute; the countdown code uses only this seconds
		/// value.
		/// </summary>
		public		const		int						cHeartFillSecond = 600;		// 하트가 충전되는 시간 (초단위)
		/// <summary>
		/// Seconds until the next free heart. The background thread decrements it; CheckHeartTimer
		/// and CoHeartTimer reset it on the main thread.
		/// </summary>
		private		int						mRemainSec = cHeartFillSecond;			// 시간제로 하트 충전할때 필요한 시간(초)계산값
		
		
		public		Texture[]		mZalronixTeamTextures;
		public		Texture[]		mZalronixTeamSkillTextures;
		
		
		// #. Static Property
		public		static		AppLogic				Instance
		{
			get { return sInstance; }
		}
		
		/// <summary>
		/// Lets other code run coroutines on this long-lived object.
		/// </summary>
		public		static		AppLogic				EternalCoroutine
		{
			get { return sInstance; }
		}
		
		// #. Instane Property
		public		EPotionType			CurrentPurchasePotion				
		{
			get { return mCurrentPurchasePotion; }
			set { mCurrentPurchasePotion = value;}
		}
		
		#region Event Methods
		
		
		// Use this for initialization	
		private void Awake () 
		{
			// 캡쳐용 아이폰 해상도 강제 함.
			Helper.SetCameraSize ();

			// Do not delete!
			sInstance	= this;
			Language.MakeLanguagePack(Application.systemLanguage.ToString());
			InitPanel ();
			// Creates PlayerInfo, which StartHeartTimer reads right after.
			InitSingleTone ();
			
			// 팅보 하트 타이머 시작
			StartHeartTimer();
			
			// 이 함수는 싱글톤이 다 끝난 후 제일 나중에 호출되어야 하는 함수
			InitView ();

			PurchaseManager.InitializePurchaseManager();
		}

		// Use this for initialization
		private void Start () 
		{
			// Unity calls Start after Awake, so the intro appears only once the pages and managers
			// exist.
			GoIntro();
		}
		
		/// <summary>
		/// 게임을 새로 시작 :: 처음부터가 아닙니다.
		/// </summary>
		public void StartNewGame()
		{
			int		stageNumber		= 1;
			// Stage 1 maps to navigation order 0.
			PlayerInfo.Instance.SetCurrentNavigationOrder (stageNumber - 1);
			
			
			GameStatus.InitCurrentStageScore ();		// 맵에서 시작했을 때 초기화
			GameStatus.InitLastStageScore ();

			GameStatus.SetGameResult (EGameResult.Combat);
			// The hidden page is given the name of the page being opened.
			mCurrentPage.OnHide("Game"); 
			mCurrentPage = mGamePage;
			mCurrentPage.OnShow ();
		}	
		
		// 어플원이 백그라운드로 갔을 경우
		// HeartTimer를 재시작 해 줌
		private void OnApplicationPause(bool pauseStatus)
		{
			// Unity calls this with false when the app returns to the foreground.
			bool	onResume	= !pauseStatus;
			
			if (onResume) 
			{
				OnHeartApplicationResume(true);					// Heart Timer work
			}			
		}
		#endregion Event Methods
		
		
		private void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape) && !mProcessingPreviouskey)
			{
				StartCoroutine(ProcessPreviousKey());
			}
		}
		
		private	IEnumerator	ProcessPreviousKey()
		{
			// Handling waits one frame after the key release.
			yield return null;
			
			mProcessingPreviouskey	= true;
			
			// An open popup takes the back key first; only with no popups does the current page
			// get it.
			if (!ConsumePreviousKey())
			{
				mCurrentPage.OnPreviousKey();
			}			
			
			mProcessingPreviouskey	= false;
		}
		
		private void 	InitSingleTone()
		{
			DataManager.InitDataManager ();
			AudioPlayer.InitAudioPlayer(this); 
			PlayerInfo.InitPlayerInfo ();
			ObjectPool.InitObjectPool ();
		}
		
		private void 	InitView()
		{
			mIntroPage = new IntroPage();
			mGamePage = new GamePage();
			mLobbyPage = new LobbyPage();
		}
		
		public void		GoIntro()
		{
			mCurrentPage = mIntroPage;
			mCurrentPage.OnShow();
		}
		
		public void 	GoGame()
		{
			Debug.Log ("사용안하는 함수이다. 이 로그가 보이면 뭔가 잘 못 된것.");
			
			if (mCurrentPage == mGamePage)
			{
				RestartGame();
			}
			else
			{
				GameStatus.SetGameResult (EGameResult.Combat);
				mCurrentPage.OnHide("Game");
				mCurrentPage = mGamePage;
				mCurrentPage.OnShow();
			}
		}
		
		/// <summary>
		/// Unlike GoGame, this shows the lobby without setting a game result.
		/// </summary>
		public void 	GoLobby()
		{
			mCurrentPage.OnHide("Intro");
			mCurrentPage = mLobbyPage;
			mLobbyPage.OnShow();
		}

		public void		ShowQuitPopup()
		{
			Debug.Log ("Renewing?? " + PlayerInfo.Instance.mRenewalBestLevel);
			// Shows the plain exit popup unless the best level was renewed; in that case the popup
			// shows the best level.
			if(PlayerInfo.Instance.mRenewalBestLevel == false)
			{
				ObjectPool.Instance.ShowPopup(typeof(PpExit));
			}
			else
			{
				int level						= PlayerInfo.Instance.mBestLevel ;
				PpExitWithFacebook	popup 	= ObjectPool.Instance.GetPopup(typeof(PpExitWithFacebook)) as PpExitWithFacebook;

				popup.SetLevel(level);
				popup.OnShow();
			}
		}
		
		// 메모리 사용에서 모든 에셋 릴리즈.
		public void		ReleaseResource()
		{
			// Frees loaded assets that nothing references any more.
			Resources.UnloadUnusedAssets();
		}
		
		
		/// <summary>
		/// 스테이지 중 소한 격차 마을로 들어감.
		/// </summary>
		public void		RestartGame()
		{
			GameStatus.SetGameResult (EGameResult.Combat);
			mGamePage.RestartGame();
		}
		
		/// <summary>
		/// 스테이지 중 에 대한 격차 마을로 들어감.
		/// </summary>
		public void		DestroyGame(bool autoPopupShow)
		{
			mGamePage.DestroyGame(autoPopupShow);

			ReleaseResource();
		}
		
				
		public void 	ShowDefaultLauncher(bool normal)
		{
			// A base power of 1 is used for the normal launcher.
			ShowDefaultLauncher(normal, 1);
		}

		public void		ShowDefaultLauncher(bool normal, float actorBasePower)
		{
			mGamePage.ShowDefaultLauncher(normal, actorBasePower);
		}
		
		public 		void 	ShowLoadingIcon()
		{
			// The guard keeps a second spinning coroutine from starting while one runs.
			if(mShowLoading == true)
			{
				return;
			}
			
			mShowLoading = true;
			StartCoroutine (Instance.CoLoadingIcon ());
		}

		public 		void 	HideLoadingIcon()
		{
			mShowLoading = false;
		}
		
		public		void	ShowLoadingBar(bool show)
		{
			if(show == true)
			{
				ShowLoadingIcon();
			}
			else
			{
				HideLoadingIcon();
			}
		}
		
		private		IEnumerator	CoLoadingIcon()
		{
			mLoadingIcon.SetActive (true);

			while(mShowLoading == true)
			{
				// Turns the icon 540 degrees per second around the screen axis.
				mLoadingIcon.Rotate (Vector3.back, Time.smoothDeltaTime * 540);
				yield return null;
			}
			
			mLoadingIcon.SetActive (false);
		}
		
		
		private		void		InitPanel()
		{
			sInstance		= this;
			// Every page, the popup layer and the blocker take this device-sized rectangle.
			mPanelSize 		= new Vector2(Helper.mDeviceWorldWidth, Helper.mDeviceWorldHeight);
			
			mUiCanvas.sizeDelta		= mPanelSize;
			mIntroUi.sizeDelta		= mPanelSize;
			mMapUi.sizeDelta 		= mPanelSize;
			mGameUi.sizeDelta		= mPanelSize;
			mPopupUi.sizeDelta		= mPanelSize;
			mLobbyUi.sizeDelta 		= mPanelSize;
			
			mPopupBlock.rectTransform.sizeDelta 							= mPanelSize;
			((BoxCollider2D)mPopupBlock.GetComponent<Collider2D>()).size		= new Vector2(mPanelSize.x, mPanelSize.y);
			
			// Both blockers start hidden; MovePopupBlock turns one on when a popup is pushed.
			mPopupBlock.gameObject.SetActive (false);
			mPopupBlockForItemShop.gameObject.SetActive (false);

			mPages[(int)EPage.Intro]		= mIntroUi;
			mPages[(int)EPage.Map]			= mMapUi;
			mPages[(int)EPage.Game]			= mGameUi;
			mPages[(int)EPage.Lobby]		= mLobbyUi;
			
		}
		
		public		void	ShowPage(EPage page)
		{
			mPages[(int)page].SetActive (true);
		}
		
		public		void	HidePage(EPage page)
		{
			mPages[(int)page].SetActive (false);
		}
		
		public		RectTransform	GetUiTransform(EPage page)
		{
			return mPages[(int)page];
		}
		
		public 		RectTransform	GetIntroUiTransform()	
		{			
			return mIntroUi;
		}		
		
		public 		RectTransform	GetMapUiTransform()
		{			
			return mMapUi;
		}
		public 		RectTransform	GetLobbyUiTransform()
		{
			return mLobbyUi;
		}
		
		public 		RectTransform	GetGameUiTransform()
		{			
			return mGameUi;
		}
		
		public 		RectTransform	GetPopupUiTransform()
		{
			return mPopupUi;
		}
		
		public 		void			SetSizeDelta(RectTransform t)
		{
			t.sizeDelta		= mPanelSize;
		}
		
		public 		void			SetSizeDelta(Transform t)
		{
			(t as RectTransform).sizeDelta	= mPanelSize;
		}
		
		public 		void			SetSizeDelta(GameObject obj)
		{
			(obj.transform as RectTransform).sizeDelta= mPanelSize;
		}
		
		public		void	AddPopup(PopupPage popup)
		{
			mPopupStack.Push (popup);
			// Reparenting under mPopupUi puts the popup on the popup layer before it is ordered.
			popup.transform.SetParent(mPopupUi);
			
			MovePopupBlock();
		}
		
		public		void	RemovePopup(PopupPage popup)
		{
			// 맨 위가 아닌 팝업(시간이 다 된 토스트)이 닫혀도 그 팝업만 뺀다
			PopupPage[]	others	= mPopupStack.Where(p => p != popup).Reverse().ToArray();
			// The stack enumerates top first, so filtering keeps top-to-bottom order and reversing
			// lets the pushes rebuild it. Example: A (bottom), B, C (top) minus B enumerates C, A,
			// reverses to A, C and pushes them, leaving C on top. Removing a popup that is not
			// stacked leaves the stack unchanged.
			mPopupStack.Clear();
			foreach (PopupPage other in others) mPopupStack.Push(other);
			
			MovePopupBlock();
		}
		
		public		bool	IsTopPopup(Type t)
		{
			if (mPopupStack.Count == 0) {
				return false;
			}
			
			PopupPage	page	= mPopupStack.Peek();
			
			if (page)
			{
				// Matches the exact type only; a subclass of t gives false.
				return page.GetType()	== t;
			}
			
			return false;
		}
		
		private		void	MovePopupBlock()
		{
			bool	isPopupPossible	= 0 < mPopupStack.Count;
			
			if (isPopupPossible)
			{
				PopupPage page = mPopupStack.Peek();
				
				// The item shop uses its own blocker; the other blocker is hidden so only one
				// shows.
				if (page is PpItemShop) 
				{
					mPopupBlockForItemShop.gameObject.SetActive(true);
					mPopupBlockForItemShop.rectTransform.SetAsLastSibling();
					mPopupBlock.gameObject.SetActive(false);
				} 
				else 
				{
					mPopupBlock.gameObject.SetActive(true);
					mPopupBlock.rectTransform.SetAsLastSibling();
					mPopupBlockForItemShop.gameObject.SetActive(false);
				}
				
				page							= mPopupStack.Peek();
				// Moving the popup last, after the blocker, draws it above the blocker, which
				// covers everything else.
				page.transform.SetAsLastSibling();
			}
			else
			{
				mPopupBlock.gameObject.SetActive(false);
				mPopupBlockForItemShop.gameObject.SetActive(false);
			}
		}
		
		private		bool	ConsumePreviousKey()
		{
			if (0 < mPopupStack.Count)
			{
				PopupPage	popup	= mPopupStack.Peek();
				popup.OnPreviousKey();
				
				return true;
			}
			
			return false;
		}
		
		
		///////////////// Refresh UI /////////////////
		
		public		void	AddRefreshPage(IPage page)
		{
			if (!mRefreshPage.Contains(page))
			{
				mRefreshPage.Add(page);
			}
		}
		
		public 		void	RemoveRefreshPage(IPage page)
		{
			if (mRefreshPage.Contains(page))
			{
				mRefreshPage.Remove(page);
			}
		}
		
		public 		void	RemoveAllRefreshPage()
		{
			mRefreshPage.Clear();
		}
		
		public		void	RefreshPage()
		{
			for (int i=0; i<mRefreshPage.Count; i++)
			{
				mRefreshPage[i].OnRefresh();
			}
		}
		
		
		#region Time Relative
		
		public		void	SetTimeScaleToZero()
		{
			// A time scale of 0 stops scaled time and physics steps. The heart countdown keeps
			// running because it uses a thread and wall-clock dates.
			Time.timeScale	= 0;
		}
		
		public		void	SetTimeScaleToOne()
		{
			Time.timeScale	= 1;
		}
		
		#endregion Time Relative
		
		
		#region ZalronixHeart Methods Area

		/// <summary>
		/// Runs forever on its own thread and touches only mRemainSec, never the Unity API.
		/// </summary>
		private		void 		HeartTimerThread()
		{
			while(true)
			{
				Thread.Sleep(1000);
				
				if(0 < mRemainSec)
				{
					// Interlocked keeps this decrement from mixing with main-thread writes halfway
					// through.
					Interlocked.Decrement(ref mRemainSec);
				}
			}
		}
		
		private		void 		StartHeartTimer()
		{					
			// Credits time passed while the app was closed before the countdown starts.
			CheckHeartTimer();
			// As a background thread it does not keep the process alive on exit.
			new Thread(HeartTimerThread) { IsBackground = true }.Start();
			
			StartCoroutine( CoHeartTimer());
		}
		
		public 		void 		OnHeartApplicationResume(bool resumeStatus = true)
		{		
			// 어플리케이션이 온 상태일 때
			if(resumeStatus == true)
			{
				CheckHeartTimer();
			}
		}
		
		private 	void 		CheckHeartTimer()
		{			
			int 		heart		= PlayerInfo.Instance.ReadHeart();
			
			// At or above the free cap nothing regenerates, so elapsed time is ignored.
			if(cMaxFreeHeart <= heart)
			{
				return;
			}

			DateTime 	startTime 	= PlayerInfo.Instance.ReadTimerStartDate();
			DateTime 	endTime 	= DateTime.Now;
			
			TimeSpan 	span 		= endTime - startTime;
			double 		diffSecond 	= span.TotalSeconds;
			
			// 채워져야할 하트수
			int 	count = (int)(diffSecond / cHeartFillSecond);
			
			// 채워져야할 카운트가 1 이상이면 하트를 채운다
			if(0 < count)
			{
				IncreaseHeart(false, count);	
				// 채운 하트 이후 경과된 시간은 다음 하트의 충전 시간으로 이어진다
				PlayerInfo.Instance.WriteTimerStartDate(startTime.AddSeconds(count * cHeartFillSecond));
				PlayerInfo.Instance.Save();
			}
			else
			{
				// Also covers a negative count, which occurs when the stored start date is later
				// than now.
				count = 0;
			}
			
			// 하트가 Free값 이상이면 이완된 상태로
			if(cMaxFreeHeart <= heart)
			{
				mRemainSec = cHeartFillSecond;
			}
			else
			{
				// 남아 있는 시간을 구한다 (600초 - (현재 경과된 시간 - 이미 채워진된 수만큼의 시간차))
				mRemainSec = (int)(cHeartFillSecond - (diffSecond - (count * cHeartFillSecond)) - 1);
				
				if(mRemainSec < 0)
				{
					mRemainSec = 0;
				}
			}
		}
		
		
		// 외부에서 하트를 충전해준다.
		private 	void 		IncreaseHeart(bool updateDate, int count = 1)
		{						
			int heart = PlayerInfo.Instance.ReadHeart () + count;
			// Timer and resume hearts never push the count past cMaxFreeHeart.
			heart = Mathf.Min(cMaxFreeHeart, heart);
			PlayerInfo.Instance.WriteHeart(heart);
			
			if(updateDate == true)
			{
				// With updateDate true, the stored start date becomes now.
				PlayerInfo.Instance.WriteTimerStartDate(DateTime.Now);
				PlayerInfo.Instance.Save();
			}
		}
		
		public		void		IncreaseHeartByEvent(int count)
		{
			// Event hearts are not capped, so the count may exceed cMaxFreeHeart.
			int		heart = PlayerInfo.Instance.ReadHeart() + count;
			
			PlayerInfo.Instance.WriteHeart(heart);
			// 충전 중이 아니었을 때만 충전 시작 시간을 지금으로 (충전 중이면 그 시간을 이어간다)
			if(cMaxFreeHeart <= heart - count)
			{
				PlayerInfo.Instance.WriteTimerStartDate(DateTime.Now);
			}
			PlayerInfo.Instance.Save();
		}
		
		public		void 		DecreaseHeart()
		{			
			int heart = PlayerInfo.Instance.ReadHeart () - 1;
			
			// With no hearts left, nothing is written.
			if(heart < 0)
			{
				return;
			}
						
			PlayerInfo.Instance.WriteHeart(heart);
			// 충전 중이 아니었을 때만 충전 시작 시간을 지금으로 (충전 중이면 그 시간을 이어간다)
			if(cMaxFreeHeart <= heart + 1)
			{
				PlayerInfo.Instance.WriteTimerStartDate(DateTime.Now);
			}
			PlayerInfo.Instance.Save();

		}
		
		public 		int		GetHeartCount()
		{			
			return PlayerInfo.Instance.ReadHeart();
		}
		
		public 		int		GetRemainSec()
		{
			return mRemainSec;
		}
		
		
		/// <summary>
		/// Checks every frame. While hearts are full the countdown stays at 600 s; otherwise a
		/// countdown at zero grants one heart and restarts both the stored date and the countdown.
		/// </summary>
		private		IEnumerator		CoHeartTimer()
		{
			while(true)
			{
				yield return null;

				// 하트 비율 표시
				int 	heartCount = PlayerInfo.Instance.ReadHeart();
				
				if(cMaxFreeHeart <= heartCount)
				{
					mRemainSec = cHeartFillSecond;
				}
				else if(mRemainSec < 1)
				{
					IncreaseHeart(true, 1);					
					mRemainSec = cHeartFillSecond;
				}	
			}			
		}
		
		
		#endregion ZalronixHeart Methods Area
	}
}
