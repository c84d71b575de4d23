/*
 * Runs one battle of a turn-based flick game, from stage setup through the hero and monster turns
 * to the stage result. GameStatus calls back into this object (registered in the constructor) as
 * the status changes, and most steps start coroutines on the pooled host mLocalCo. Touch handlers
 * measure a drag and launch the focused hero. CoCheck then waits for physics to settle, removes
 * the dead and chooses the next status or the winner. A victory carries the heroes into the next
 * stage through SaveHeroStatus and RestoreHeroStatus. A defeat grants experience and offers a
 * resurrection, while the hammer, lightning and clock items interrupt the hero turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dart.Utility;
using Dart.GameApp;


namespace Dart.GameApp
{
	/// <summary>
	/// Game Logic
	/// </summary>
	public class GamePage : ICollisionScore, IPage, IStatusMethod, IContinue, IItemClickable, IMonsterAttackInfo, IPotionClickable
	{
		/// <summary>
		/// Host for nearly every gameplay coroutine, taken from ObjectPool in the constructor;
		/// StopEffect and CoStopAllCoroutine stop everything running on it at once, so a coroutine
		/// that must outlive those stops has to run elsewhere, as CoGameOver does on mGameUi.
		/// </summary>
		private readonly MonoBehaviour mLocalCo;							// Coroutine delegate
		/// <summary>
		/// Picks a monster attack inside FireMonster and reports the choice back through
		/// MonsterAttackInfo, which stores it in mAttackInfo.
		/// </summary>
		private readonly MonsterAi mMonsterAi;

		// STAGE
		private GameObject mStageBackground;
		/// <summary>
		/// Loaded once in InitLauncher and never destroyed; it is shown and hidden by moving it
		/// between the pool, the game area and an invisible position.
		/// </summary>
		private GameObject mLauncher;										//슝슝이
		private GameObject mFocusRing;

		// UI
		private GameUi mGameUi;
		/// <summary>
		/// Cached component of mLauncher; it sizes the aiming arrow and converts the drag length
		/// into the shot distance.
		/// </summary>
		private LauncherBehaviour mLauncherBehaviour;

		// Start/GameOver/ Coin
		private bool mAutoPopupShow;                                         // Popup으로 보여줄지 결정

		/// <summary>
		/// Experience awarded by SetExperience; reset to zero by InitExp in OnShow and after every
		/// award, so one amount is never granted twice.
		/// </summary>
		private int mExp;               // 임시 누적 경험치
		private const int cDefaultExp = 100;
		private const int cWinnigDefaultExp = 100;

		private int mSurvivalCount;

		// Obstacle
		private const float cMaxRadiusOfShoun = 53.328003f;

		// Item
		private GameObject mHammer;
		private ItemHammerAction mIha;

		// STAGE
		private int mCurrentStage;
		/// <summary>
		/// Copied from mActorPosInfo.mBackground on every stage build and passed to
		/// ChangeBackground, which derives the drag ratio and LiveZone bounds from it.
		/// </summary>
		private EStageBackground mStageBgType;
		private ActorPosInfo mActorPosInfo;
		/// <summary>
		/// Set by the MonsterAi callback during FireMonster; null after the AI finishes means no
		/// monster attacks this turn.
		/// </summary>
		private CandidateAttack mAttackInfo;

		// Turn Time
		private const float cTurnTime = 15.0f;
		/// <summary>
		/// Set by Fire once a shot is released; while true CoTurnTimer neither counts down nor ends
		/// the turn.
		/// </summary>
		private bool mShot;
		/// <summary>
		/// Seconds left in the hero turn; ZalronixTurn fills it with cTurnTime, and
		/// AfterZalronixTurn zeroes it.
		/// </summary>
		private float mTurntime;
		

		// Force
		private const float cMinDistance = 30;
		/// <summary>
		/// Upper clamp for mEffectiveLength, returned by GetMaxDistance.
		/// </summary>
		private const float cMaxDistance = 150.0f;
		/// <summary>
		/// Opened by ZalronixTurn; Fire and AfterZalronixTurn close it, and together with
		/// mEnableDrag it gates all three finger handlers.
		/// </summary>
		private bool mEnableFire;

		/// <summary>
		/// World point of the touch at FingerDown; the shot direction runs from the latest point
		/// back toward this one.
		/// </summary>
		private Vector3 mFirstPosition;
		private Vector3 mBeforePosition;
		private Vector3 mCurrentPosition;


		// Player
		private ZalronixTeamBehaviour mFocusedActor;
		/// <summary>
		/// Set only by FingerDown while firing is allowed, so moves and releases count only after a
		/// touch that started during the hero turn.
		/// </summary>
		private bool mEnableDrag;

		/// <summary>
		/// Running drag length, kept between 0 and cMaxDistance; FingerMove and FingerUp add each
		/// change in distance from mFirstPosition rather than using the distance itself.
		/// </summary>
		private float mEffectiveLength;
		private float mBeforeLength;
		private float mCurrentLength;

		/// <summary>
		/// Heroes just re-added by ResurrectionEgg; FindEnablePosition moves each one off other
		/// actors and then empties the list.
		/// </summary>
		private readonly List<ActorBehaviour> mResurrectionEggs = new List<ActorBehaviour>();

		/// <summary>
		/// Both arrays are indexed by choiced-actor slot and filled by SaveHeroStatus; a slot whose
		/// hero is no longer playing stays 0.
		/// </summary>
		private float[] mActorsEnergies = new float[3];

		private float[] mActorsSkill = new float[3];


		/// <summary>
		/// performance 감시
		/// </summary>
		/// <param name="nextEGameStatus">Next EG ame status.</param>
		private IEnumerator CoCheck(EGameStatus nextEGameStatus)
		{
			// 단위가 작더라도 기다려 줘야 한다.
			yield return new WaitForFixedUpdate();

			// Waits up to about 5 seconds of fixed-step time for every actor to stop moving, so a
			// shot that never settles still ends the turn.
			float timer = 0.0f;
			bool someoneMoving = true;
			while (someoneMoving && timer <= 5.0f)
			{
				yield return new WaitForFixedUpdate();
				someoneMoving = PlayingActor.IsAnyOneMoving();
				timer += Time.fixedDeltaTime;
			}

			// Stops any remaining motion and lets two physics steps pass before the dead are
			// removed and the teams are counted.
			PlayingActor.ForceSleep();
			yield return new WaitForFixedUpdate();
			yield return new WaitForFixedUpdate();


			PlayingActor.HandleDeadCharacter();

			// Both teams alive moves on to the requested status; otherwise the clock item is
			// switched off and the game ends, and when neither team survives the else branch
			// records MonsterWin.
			bool ourTeamAlive = PlayingActor.IsOurTeamAlive();
			bool monsterAlive = PlayingActor.IsMonsterTeamAlive();
			// SomeBody changed her/his status
			if (ourTeamAlive && monsterAlive) {
				// no action
				GameStatus.ChangeStatus(nextEGameStatus);
			} else if (ourTeamAlive) {
				GameStatus.SetBrokenClockTime(false);
				GameStatus.SetGameResult(EGameResult.ZalronixWin);
				GameStatus.ChangeStatus(EGameStatus.GameOver);
			} else {
				GameStatus.SetBrokenClockTime(false);
				GameStatus.SetGameResult(EGameResult.MonsterWin);
				GameStatus.ChangeStatus(EGameStatus.GameOver);
			}

		}

		/// <summary>
		/// Registers this page with GameStatus first and takes the coroutine host last, so nothing
		/// run during construction may start a coroutine on mLocalCo.
		/// </summary>
		public GamePage()
		{
			GameStatus.MakeStatusMethod(this);

			InitStageBackground();
			InitLauncher();
			PlayingActor.InitActorList();
			InitUi();
			mMonsterAi = new MonsterAi();
			CollisionScoreProxy.AddListener(this);

			mLocalCo = ObjectPool.Instance.GetCoroutine("GamePage");
		}

		private void InitLauncher()
		{
			// Launcher
			mLauncher = Prefab.LoadResource(new[] { "Prefab", "Extra", "Launcher" }) as GameObject;
			// The launcher and focus ring are parked in the pool right after loading; OnShow moves
			// them to the invisible game-area position.
			mLauncherBehaviour = mLauncher.GetComponent<LauncherBehaviour>();
			mLauncher.GoPool();

			// Focus Ring
			mFocusRing = Prefab.LoadResource(new[] { "Prefab", "Extra", "CharacterFocus" }) as GameObject;
			mFocusRing.GoPool();
		}

		private void InitStageBackground()
		{
			mStageBackground = Prefab.LoadStageBackground();
			mStageBackground.GoPool();

			//let's register dragger
			Dragger dragger = mStageBackground.GetComponent<Dragger>();
			// Touches on the background feed the same handlers as touches on heroes, so a drag
			// that starts anywhere on the stage aims the hero that already has focus.
			dragger.InitDelegate(FingerDown, FingerMove, FingerUp, FingerCancel);
		}

		public void ShowDefaultLauncher(bool normal, float actorBasePower)
		{
			// Passes the request straight to LauncherBehaviour; FingerDown chooses the normal or
			// the skill style from IsSkillFull.
			mLauncherBehaviour.ShowDefaultLauncher(normal, actorBasePower);
		}

		private void InitUi()
		{
			// The UI is a scene object owned by AppLogic; the page only registers itself as that
			// UI's listener.
			mGameUi = AppLogic.Instance.GetGameUiTransform().GetComponent<GameUi>();
			mGameUi.SetListener(this, this);
		}

		/// <summary>
		/// Hides the launcher and ring, shows the UI, restarts the music and clears all game status
		/// before asking for a new stage through the MakeStage status.
		/// </summary>
		public void OnShow()
		{
			mLauncher.GoGameAreaInvisiblePosition();
			mFocusRing.GoGameAreaInvisiblePosition();

			mGameUi.OnShow();

			AppLogic.Instance.AddRefreshPage(this);

			AudioPlayer.Instance.ReplayGameMusic();

			// message 
			// 갖고 있는 모든 상태를 초기화 시킨 다음 
			GameStatus.Reset();
			GameStatus.ChangeStatus(EGameStatus.MakeStage);

			// 모든 actor focus 표시 끄기
			for (var i = 0; i < mGameUi.mActorInfos.Length; i++)
			{
				// Clears the selection mark of every actor slot so that no hero appears focused
				// before the stage is built.
				mGameUi.mActorInfos[i].ShowSelectionMark = false;
			}

			InitExp();
			ObjectPool.Instance.ShowToast(mCurrentStage.ToString() + " 스테이지를 시작합니다.");

		}

		/// <summary>
		/// Returns the launcher, ring and background to the pool and drops the page from AppLogic's
		/// refresh list; actors are not flushed here.
		/// </summary>
		public void OnHide(string message)
		{
			mLauncher.GoPool();
			mFocusRing.GoPool();
			mStageBackground.GoPool();

			mGameUi.OnHide();

			AppLogic.Instance.RemoveAllRefreshPage();
		}


		/// <summary>
		/// Stops only the coroutines hosted on mLocalCo; those started on mGameUi keep running.
		/// </summary>
		private void StopEffect()
		{
			// 남아 있을지 모르는 Coroutine 종료, Effect 종료
			mLocalCo.StopAllCoroutines();
			EffectManager.HideAllEffects();
		}

		/// <summary>
		/// Resets the status, stops effects, removes every actor and asks for a fresh build of the
		/// same navigation order through MakeStage.
		/// </summary>
		public void RestartGame()
		{
			GameStatus.Reset();
			StopEffect();

			mLauncher.GoGameAreaInvisiblePosition();
			mFocusRing.GoGameAreaInvisiblePosition();

			mGameUi.ShowHurryUp(false);

			ClearUnits();

			//message
			GameStatus.ChangeStatus(EGameStatus.MakeStage);
		}

		/// <summary>
		/// Turns off the hero launch objects, the hurry-up warning, the timer bar and the clock
		/// item before resetting status and moving to EndGame.
		/// </summary>
		public void DestroyGame(bool autoPopupShow)
		{
			DisableTrailRenderer();

			mGameUi.ShowHurryUp(false);
			mGameUi.ChangeTurnTimer(0.0f);

			GameStatus.SetBrokenClockTime(false);
			
			mAutoPopupShow = autoPopupShow;
			//message
			GameStatus.Reset();
			GameStatus.ChangeStatus(EGameStatus.EndGame);
		}

		private void ShowPausePopup()
		{

			var type = typeof(PpPause);
			// Opens the pause popup only when it is not already on top, so repeated back presses
			// do not stack copies.
			if (!AppLogic.Instance.IsTopPopup(type))
			{
				ObjectPool.Instance.ShowPopup(type);
			}
		}
		public void OnRefresh()
		{
			mGameUi.OnRefresh();
		}


		public void OnPreviousKey()
		{
			ShowPausePopup();
		}

		public void OnDestroy()
		{
		}

		/// <summary>
		/// Every point goes into both the total score and the current stage score; the stage score
		/// later drives experience on defeat and the saved history.
		/// </summary>
		public void SetScore(int score, Vector3 collisionPosition)
		{
			GameStatus.AddScore(score);
			GameStatus.AddCurrentStageScore(score);
			mGameUi.ShowScoreEffect(score, collisionPosition);
			mGameUi.ChangeScore();
		}

		public void SetCoin(int coin, Vector3 position)
		{
			// Coins go straight to PlayerInfo, then the counter and the coin effect at the hit
			// position are refreshed.
			PlayerInfo.Instance.IncreaseCoin(coin);
			mGameUi.ChangeCoinNumber();
			mGameUi.ShowGainCoinEffect(position);
		}

		#region New game over (Stage Clear: Ready for next stage, Stage Fail: Ready Main)

		// main logic func, monster와 tingbo가 더이상 움직이지 않으면 호출된다. 
		// 이상태에서는 살아 남은 zalronix 또는 monster를 검색해야 하고
		// 한쪽이 모두 파괴된 경우에는 한쪽이 승리한 경우가 되는데 

		//이기면, StageResultSuccess, 지면 StageResultFail
		//1. 이긴 logic

		public void GameOver()
		{
			// 알 수 없는 이유로 APP이 멈추었을 경우 행 걸린 Coroutine을 종료 시키는 곳
			mLocalCo.StartCoroutine(CoStopAllCoroutine());

			// CoGameOver runs on mGameUi because CoStopAllCoroutine stops everything on mLocalCo
			// one second later, and that stop also ends the endless CoTurnTimer loop.
			mGameUi.StartCoroutine(CoGameOver());
		}


		private IEnumerator CoStopAllCoroutine()
		{
			// The one-second wait lets the last death animations on mLocalCo finish before they
			// are stopped.
			yield return new WaitForSeconds(1.0f);
			mLocalCo.StopAllCoroutines();
		}

		public void StageCleanup()
		{
			// Swaps stages at once, with no curtain and no status change; SaveHeroStatus in
			// ReleaseStage keeps the heroes' skill for RestoreHeroStatus.
			ReleaseStage();
			MakeNextStage();
		}

		public void InitExp() {
			Debug.Log ("GamePage.GameOver.InitExp =====> ");
			mExp = 0;
		}

		/// <summary>
		/// Waits one second, then branches on the result recorded by CoCheck; both branches end by
		/// resetting the stage score.
		/// </summary>
		private IEnumerator CoGameOver()
		{
            // 마지막 캐릭터 죽는 모습 보여준다.
            yield return new WaitForSeconds(1.0f);

			mSurvivalCount = 0;
			if (GameStatus.IsVictory()) {
				// victory
				int nextNavOrder = PlayerInfo.Instance.GetCurrentNavigationOrder() + 1;
				// The last gate is reached when the next order is the final index: with 5
				// navigations and current order 3, the next order 4 equals 5 - 1, so the run ends
				// instead of loading a stage.
				bool lastGateLock = nextNavOrder == DataManager.SpotInfo.mNavigations.Length - 1;
				Debug.Log("NavigationOrder "+nextNavOrder +", end: "+lastGateLock);
				Debug.Log("DataManager.SpotInfo.mNavigations.Length: "+DataManager.SpotInfo.mNavigations.Length);
				if (lastGateLock)
				{		
					string levelScore = GameStatus.GetStageScore().ToString ();
					PlayerInfo.Instance.SetHistories(levelScore,mCurrentStage.ToString());


					ObjectPool.Instance.ShowToast("모든 스테이지를 클리어했습니다.\n\n" +
						"새로운 스테이지가 업데이트 될 때 까지 \n" +
						" 잠시 기다려 주세요");
					
					SetExperience();
					yield return new WaitForSeconds (1.3f);
					// Leaves through AppLogic after the toast has had 1.3 seconds on screen; the
					// coroutine still goes on to reset the stage score below.
					AppLogic.Instance.DestroyGame(false);
				}
				else
				{

					// The stage is swapped behind a closed curtain: save and release, rebuild with
					// the next navigation order, reset potions, then open the curtain, with a
					// frame between each swap step.
					yield return mGameUi.StartCoroutine(mGameUi.CoShowCurtain(true));
                    ReleaseStage();
                    yield return null;
                    MakeNextStage();
                    yield return null;
                    GameUi.Instance.InitUsedPotions();
					yield return mGameUi.StartCoroutine (mGameUi.CoShowCurtain (false));

					// Update the actors infomation to ui.
					mGameUi.OnRefresh();

					ObjectPool.Instance.ShowToast(mCurrentStage.ToString() + " 스테이지를 시작합니다.");

					yield return new WaitForSeconds(1.0f);

					// The next stage starts through ReadyComplete, which plays the start animation
					// and restarts the turn timer.
					GameStatus.ChangeStatus(EGameStatus.ReadyComplete);
				}
			}
			else
			{
				// Experience is granted before the history is saved and before the continue popup,
				// whose choices lead back through the IContinue members below.
				SetExperience();

				// 패배 상황 기록.
				string levelScore = GameStatus.GetStageScore().ToString ();
				PlayerInfo.Instance.SetHistories(levelScore,mCurrentStage.ToString());

				AppLogic.Instance.RefreshPage();

                // google admob
                GoogleAdmobImpl.Instance.ShowVideoAd();

				// defeat, popup continue (declining shows game over)
				PpContinue continuePopup = ObjectPool.Instance.GetPopup(typeof(PpContinue)) as PpContinue;
				// The popup gets this page as its IContinue target, the resurrection-egg type and
				// the coin total collected in this game.
				continuePopup.Ready(this, PpContinue.EContinueType.ResurrectionEgg, GameStatus.GetTemporaryCoin());
				continuePopup.OnShow();
			}


			// Runs after either branch, so the next stage or a continued game counts its score
			// from zero.
			GameStatus.InitCurrentStageScore();
		}

		private bool[] SetExperience2() {
			bool[] is3Leveled = new bool[3];

			mExp = cDefaultExp; // 100 exp

			// 승리 보상 : 100 exp + (남은 hp)
			if (GameStatus.IsVictory()) {
				mExp += cWinnigDefaultExp;
				mExp += Mathf.Max (0,GameStatus.GetStageScore() - PlayerInfo.Instance.GetScore(mCurrentStage));
			} 

			// 2. add total exp using added exp at each zalronix.
			EActorType[] choicedActors = PlayerInfo.Instance.GetChoicedActors();
			for (int i = 0; i < choicedActors.Length; i++) {
				int level = PlayerInfo.Instance.GetLevel(choicedActors[i]);

				// 최대 레벨에는 exp 갱신을 하지 않는다.
				if (level < PlayerInfo.mMaxLevel) {

					// 경험치 증가
					PlayerInfo.Instance.IncreaseExperience(choicedActors[i], mExp);

					// 레벨 증가
					int nextLevel = level + 1;
					// exp
					int nextExperience = PlayerInfo.Instance.GetExperience(choicedActors[i]);
					// required exp at next level.
					int nextExpAtLevel = DataManager.ZalronixTeamInfo.GetExpAtLevel(nextLevel);

					// has exp? then let's level up :)
					if (nextExpAtLevel <= nextExperience) {
						// Level Up!
						PlayerInfo.Instance.IncreaseLevel(choicedActors[i]);
						is3Leveled[i] = true;
					}
				}
			}
			return is3Leveled;
		}

		/// <summary>
		/// On defeat adds the stage score, floored at 0, to mExp and gives that amount to each
		/// choiced hero below the maximum level. Each hero then gains as many levels as
		/// GetNextLevel counts, and its slot flag is set. The flag array holds three slots indexed
		/// by choiced-actor position. mExp is cleared at the end.
		/// </summary>
		private bool[] SetExperience() {
			bool[] is3Leveled = new bool[3];

			// 패배 보상 : (입힌 데미지)
			if (GameStatus.IsLose()) {
				// Example: a stage score of 250 with mExp at 0 gives every hero below the maximum
				// level 250 experience.
				mExp += Mathf.Max (0, GameStatus.GetStageScore ());
			}

			EActorType[] choicedActors = PlayerInfo.Instance.GetChoicedActors ();
			for (int i = 0; i < choicedActors.Length; i++) {
				int level = PlayerInfo.Instance.GetLevel (choicedActors [i]);

				// 최대 레벨에는 exp 갱신을 하지 않는다.
				if (level < PlayerInfo.mMaxLevel) {
					PlayerInfo.Instance.IncreaseExperience (choicedActors [i], mExp);
					Debug.Log("GrowUp Hero["+choicedActors[i]+"] : " + mExp);
					// level up using added exp.
					for (int addLevel = GetNextLevel (choicedActors [i], level), idx = 0; idx < addLevel; idx++) {
						PlayerInfo.Instance.IncreaseLevel (choicedActors [i]);
						is3Leveled [i] = true;
					}
				}
			}
			// 준 경험치는 다음 패배 때 다시 주지 않는다
			InitExp();

			return is3Leveled;
		}

		// 레벨 up 수 계산
		private int GetNextLevel(EActorType actor, int currentLevel) {
			// 적을 공격해서 얻은 경험치
			int startLevel = currentLevel;
			int nextLevel = currentLevel;
			int currentExp = PlayerInfo.Instance.GetExperience(actor);

			for (int i = currentLevel; i < PlayerInfo.mMaxLevel; i++) {
				int nextExp = DataManager.ZalronixTeamInfo.GetExpAtLevel(i + 1);
				Debug.Log ("CurrentExp : " + currentExp + ", NextExp : " + nextExp);
				if (currentExp >= nextExp) {
					nextLevel += 1;
					Debug.Log ("Level Up : " + startLevel + " -> " + nextLevel);
				} else {
					Debug.Log ("Level keep : " + startLevel + " -> " + nextLevel);
					break;
				}
			}
			Debug.Log ("NextLevel - StartLevel : " + (nextLevel - startLevel));
			return nextLevel - startLevel;
		}

		public void ShowGameOverPopup(bool[] growUpHeroes)
		{
			// The saved best score is stored as text; if it does not parse, the popup gets 0 as
			// the best score.
			var tmpHistory = PlayerInfo.Instance.GetTotalHighHistory();

			var resultPopup = ObjectPool.Instance.GetPopup(typeof(PpGameOver)) as PpGameOver;

			int convScore = 0;
			int.TryParse(tmpHistory.mScore, out convScore);
			resultPopup.Ready(GameStatus.GetStageScore(), GameStatus.GetTemporaryCoin(), convScore, growUpHeroes, mSurvivalCount);
			resultPopup.OnShow();
		}

        // ready next stage start method ( after clear current stage ) 
        private void ShowCurtain()
		{
			
		}

		private void ReadyNextStage()
		{

		}

		private void HideCurtain()
		{
			
		}

		void IContinue.FinishGame()
		{
			// Declining to continue shows the result popup with no hero marked as levelled.
			ShowGameOverPopup(new[]{false,false,false});
		}


		/// <summary>
		/// The turn count is not used; the game goes back to the hero turn and the turn timer is
		/// restarted.
		/// </summary>
		void IContinue.AddTurn(int turnCount) {
			GameStatus.ChangeStatus(EGameStatus.BeforeZalronixTurn);
			ContinueGame ();
		}

		#region Ressurect Egg

		/// <summary>
		/// Re-adds each requested hero that belongs to the chosen team. Each one is added frozen
		/// (kinematic), fully transparent and with its touch handlers rewired. The heroes are then
		/// moved clear of other actors, and CoRessurectionEgg fades the team back in.
		/// </summary>
		void IContinue.ResurrectionEgg(EActorType[] heros)
		{
			mResurrectionEggs.Clear();

			EActorType[] playingHeros = PlayerInfo.Instance.GetChoicedActors();

			for (int i = 0, leni = heros.Length; i < leni; i++)
			{
				for (int j = 0, lenj = playingHeros.Length; j < lenj; j++)
				{
					if (heros[i] == playingHeros[j])
					{
						ActorBehaviour actorBehaviour = PlayingActor.AddHero(heros[i], i);
						actorBehaviour.GetComponent<Rigidbody2D>().isKinematic = true;
						// The sprite may sit on the actor itself or on a child, so both places are
						// checked before the alpha is set to 0.
						var sprite = actorBehaviour.GetComponent<tk2dSprite>();
						if (sprite == null)
						{
							sprite = actorBehaviour.GetComponentInChildren<tk2dSprite>();
						}
						sprite.color = new Color(1, 1, 1, 0);

						Dragger dragger = actorBehaviour.GetComponent<Dragger>();
						dragger.InitDelegate(FingerDown, FingerMove, FingerUp, FingerCancel);

						mResurrectionEggs.Add(actorBehaviour);
					}
				}
			}

			FindEnablePosition();

			mLocalCo.StartCoroutine(CoRessurectionEgg ());
		}

		/// <summary>
		/// Finds a free spot for each re-added hero by scanning a grid. The hero's own collider is
		/// disabled so it cannot block itself. The probe circle is 2% larger than the hero, and
		/// only colliders with an ActorBehaviour count as blocking. The probe steps right by
		/// cMinDistance, wraps to the left edge one row higher, and stops once it nears the top.
		/// </summary>
		private void FindEnablePosition()
		{
			for (int i = 0; i < mResurrectionEggs.Count; i++)
			{
				float radius = mResurrectionEggs[i].GetRadius() * 1.02f;
				Vector2 newPosition = mResurrectionEggs[i].transform.localPosition;
				
				mResurrectionEggs[i].GetComponent<Collider2D>().enabled = false;
				while (true)
				{
					Collider2D success = Physics2D.OverlapCircle(newPosition, radius);
					if (success == null || (success.GetComponent<ActorBehaviour>() == null))
					{
						break;
					}

					// Found new position.
					newPosition.x += cMinDistance;
					// Example: with LiveZone.mRight at 300, a probe at x 280 moves to 310; since
					// 300 < 340, x resets to mLeft + 30 and y rises by 30.
					if (LiveZone.mRight < newPosition.x + cMinDistance)
					{
						newPosition.x = LiveZone.mLeft + cMinDistance;
						newPosition.y += cMinDistance;
						if (LiveZone.mTop < newPosition.y + 10.0f)
						{	// preventing infinity loop
							break;
						}
					}
				}
				mResurrectionEggs[i].GetComponent<Collider2D>().enabled = true;

				// change z position for "forward player than others"
				Vector3 eggPosition = new Vector3(newPosition.x, newPosition.y, mResurrectionEggs[i].transform.localPosition.z);
				mResurrectionEggs[i].transform.localPosition = eggPosition;
			}
			// Empties the list after placement, so it only holds heroes while one resurrection is
			// being processed.
			mResurrectionEggs.Clear();
		}

		/// <summary>
		/// Freezes the whole hero team at scale 0, then grows scale and alpha together to 1 over
		/// about one second of smoothed frame time. Physics is restored afterwards, and the hero
		/// turn begins with a fresh turn timer.
		/// </summary>
		private IEnumerator CoRessurectionEgg()
		{
			float percentage = 0.0f;
			yield return new WaitForFixedUpdate();


			PlayingActor.MakeZalronixTeamKinematic(true);
			PlayingActor.ChangeZalronixTeamScale(0.0f);
	
			while (percentage <= 1.0f)
			{
				yield return new WaitForFixedUpdate();
				
				percentage += Time.smoothDeltaTime / 1f;
				
				PlayingActor.ChangeZalronixTeamScale(Mathf.Clamp(percentage, 0.0f, 1.0f));
				PlayingActor.ChangeZalronixTeamAlpha(Mathf.Clamp(percentage, 0.0f, 1.0f));
			}

			yield return new WaitForFixedUpdate();
			PlayingActor.MakeZalronixTeamKinematic(false);

			yield return new WaitForFixedUpdate();

			GameStatus.ChangeStatus(EGameStatus.BeforeZalronixTurn);
			ContinueGame();
		}


		#endregion

		/// <summary>
		/// Stops effects and coroutines, removes the units and returns to the lobby; mAutoPopupShow
		/// is cleared after the lobby is requested.
		/// </summary>
		public void EndGame()
		{
			StopEffect();

			ClearUnits();

			AppLogic.Instance.GoLobby();

			mAutoPopupShow = false;
		}

		private void ClearUnits()
		{
			// Item counts are reloaded before every actor is flushed from PlayingActor.
			mGameUi.ReloadItemCount();
			PlayingActor.FlushAllActor();
		}
		#endregion

		#region Item Action

		/// <summary>
		/// Returns true only when the status allows items, the item-specific check passes and the
		/// player owns at least one; with zero owned it opens the store for that item and returns
		/// false. The matching status then starts the item's coroutine.
		/// </summary>
		public bool OnItemClick(EItemType type)
		{
			if (GameStatus.IsCanUseItem())
			{
				if (CheckPossibleUseItem(type))
				{
					int count = PlayerInfo.Instance.GetCount(type);
					if (0 < count)
					{
						Debug.Log("Item : " + type);
						mGameUi.ChangeItemExplanTitle(type);

						// 아이템 update 해야 한다.
						switch (type)
						{
							case EItemType.Hammer:
								GameStatus.ChangeStatus(EGameStatus.UsingItemHammer);
								break;
							case EItemType.Lightning:
								GameStatus.ChangeStatus(EGameStatus.UsingItemLightning);
								break;
							case EItemType.BrokenClock:
								GameStatus.ChangeStatus(EGameStatus.UsingItemBrokenClock);
								break;
							default:
								break;
						}
						return true;
					}
					else
					{
						Debug.Log("Item empty -> Need purchase.");

						PpItemStore popup = ObjectPool.Instance.GetPopup(typeof(PpItemStore)) as PpItemStore;
						popup.SetItem(type);
						popup.OnShow();

						return false;
					}
				}
				else
				{
					return false; // 어떠한 경우라도 아이템 input을 무시한다.
				}
			}
			else
			{
				return false;
			}
		}


		/// <summary>
		/// Each item has its own precondition; only the hammer has one here, needing at least one
		/// obstacle on the field. A failed check shows its reason as a toast.
		/// </summary>
		private bool CheckPossibleUseItem(EItemType type)
		{
			bool result = true;
			string resultMessage = string.Empty;

			// 사용 적합성을 판단하는 것은 개별 item마다 사용할 조건에 차이가 있기 때문이다.
			// 그러므로 특별히 조건이 없는 item 일지라도 이 기능은 유용하다.
			switch (type)
			{
				case EItemType.Hammer:
					if (PlayingActor.GetObstacleCount() <= 0)
					{
						result = false;
						resultMessage = Language.GetWord("cKeyEmptyObstacle");
					}
					break;
				case EItemType.BrokenClock:
					// 굳이 조건이 필요하지 않다
					break;
				case EItemType.Lightning:
					break;
				default:
					break;
			}

			if (!result)
			{
				ObjectPool.Instance.ShowToast(resultMessage, true);
			}

			return result;
		}
		#endregion


		#region Item Hamer ( 망치: 장애물 제거 )

		public void UsingItemHammer()
		{
			mLocalCo.StartCoroutine(ActionItemHammer());

		}

		/// <summary>
		/// Loads the hammer action prefab on each use, waits half a second, then polls the touch
		/// position every frame while the status stays UsingItemHammer. A touch that raycasts onto
		/// an obstacle plays the focus and strike animations and damages that obstacle. Only then
		/// is one hammer spent and the dead handled. Touches on anything else are ignored.
		/// </summary>
		private IEnumerator ActionItemHammer()
		{
			mHammer = Prefab.LoadResource(new[] { "Prefab", "GameUi", "HammerAction" }) as GameObject;
			mIha = mHammer.GetComponent<ItemHammerAction>();

			yield return new WaitForSeconds(0.5f);

			mGameUi.OffHurryUp();

			while (GameStatus.CheckStatus(EGameStatus.UsingItemHammer))
			{
				yield return null;

				// 눌러진 곳을 인식해서 아이템 사용 효과 출력한다.
				if (0 < TouchManager.GetTouchInfo().mTouchCount)
				{
					Vector3 fingerPosition = TouchManager.GetTouchInfo().mPosition;
					Vector2 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(fingerPosition.x, fingerPosition.y, 0));
					// A ray cast forward from the touch's world point returns the collider under
					// the finger.
					RaycastHit2D hit2D = Physics2D.Raycast(worldPoint, Vector3.forward);

					if (hit2D.collider != null)
					{
						ActorBehaviour ab = hit2D.collider.gameObject.GetComponent<ActorBehaviour>();

						if (ab != null )
						{
							// 가능하지 않은 대상을 선택하면 아이콘 출력을 무시한다.
							if (ab.TeamType == ETeamType.TeamObstacle)
							{
								mLocalCo.StartCoroutine(mIha.FocusHammer(ab.transform.position));
								yield return new WaitForSeconds(0.3f);
								yield return mLocalCo.StartCoroutine(mIha.AttackHammer(ab.transform.position));

								EffectManager.ShowEffect(EEffectType.WoodHitDust, ab.transform.parent, ab.transform.localPosition - new Vector3(0.0f, 0.0f, cMinDistance));
								ab.HitByItem(EItemType.Hammer);


								PlayerInfo.Instance.DecreaseItem(EItemType.Hammer, 1);

								PlayingActor.HandleDeadCharacter();

								break;
							}
						}
					}
				}
			}
			// Also reached when something else moves the status away from UsingItemHammer; in that
			// case no hammer is spent, but the turn is handed back and the count refreshed.
			ChangeToMyTurn(EItemType.Hammer);
		}

		#endregion

		#region Item Lightning ( 벼락 )

		public void UsingItemLightning()
		{
			mLocalCo.StartCoroutine(ActionItemLightning());
		}


		/// <summary>
		/// Spends one lightning item up front. Every actor from Thief to ObstacleFortuneCookie is
		/// collected in random order, and a bolt is shown over each one before it is hit. Four
		/// random indices add a pause of 0.2 to 1.2 seconds.
		/// </summary>
		protected IEnumerator ActionItemLightning() {

				PlayerInfo.Instance.DecreaseItem(EItemType.Lightning, 1);

				
					yield return new WaitForSeconds(0.5f);

					mGameUi.OffHurryUp();

					// 모든 캐릭터가 벼락을 맞는 효과를 발휘한다.
					// 캐릭터보다 벼락이 떨어지는 속도가 5배 까지 차이가 나기 때문에 보통
					// 캐릭터의 위치와 벼락의 위치의 y축 차이가 생긴다. 

					List<ActorBehaviour> actors = new List<ActorBehaviour>();
					// 캐릭터를 수집한다.
					for (EActorType type = EActorType.Thief; type <= EActorType.ObstacleFortuneCookie; type++)
					{
						// Once the list holds two actors, each new one is inserted at a random
						// index below the count, which shuffles the hit order.
						for (int i = 0; i < PlayingActor.GetActorCount(type); i++)
						{
							if (1 < actors.Count)
							{
								int selectedPoint = UnityEngine.Random.Range(0, actors.Count);
								actors.Insert(selectedPoint, PlayingActor.GetActor(type, i));
							}
							else
							{
								actors.Add(PlayingActor.GetActor(type, i));
							}
						}
					}


					// 지연적 출력에 사용될 조건값을 생성한다.
					int selectedA = UnityEngine.Random.Range(0, 9);
					// The four indices come from separate ranges, [0,9), [9,18), [18,25) and
					// [25,40), so they never coincide; an index at or beyond the actor count
					// causes no pause. Example: with 12 actors, A = 3 and B = 10 pause before the
					// 4th and 11th hits.
					int selectedB = UnityEngine.Random.Range(9, 18);
					int selectedC = UnityEngine.Random.Range(18, 25);
					int selectedD = UnityEngine.Random.Range(25, 40);

					// 출력으로 이펙트를 출력하고
					for (int i = 0; i < actors.Count; i++)
					{
						// Subtracting -230 on y puts the bolt 230 units above the actor, and
						// subtracting 1 on z moves it one unit closer in depth.
						EffectManager.ShowEffect(EEffectType.LightningBolt, null, actors[i].transform.localPosition - new Vector3(0, -230.0f, 1.0f));
						if (i == selectedA || i == selectedB || i == selectedC || i == selectedD) {
						
								float selectedWaitTime = UnityEngine.Random.Range (0.2f, 1.2f);
								yield return new WaitForSeconds (selectedWaitTime);			
						}

					// 동료 캐릭터들은 벼락 이팩트를 받고
					actors [i].HitByItem (EItemType.Lightning);
					}
					actors.Clear();
					yield return new WaitForSeconds(1.0f);

					ChangeToMyTurn(EItemType.Lightning);
			
		}

		#endregion

		#region Item Clock ( 정지시계 )
		//아이템 사용 처리
		public void UsingItemBrokenClock()
		{
			mLocalCo.StartCoroutine(ActionItemBrokenClock());

		}

		/// <summary>
		/// Shows smoke on the clock item button, spends one clock item and puts the game into
		/// broken-clock time. It then goes straight to ZalronixTurn without waiting for the effect.
		/// While the clock is broken, ChangeMonsterTurnUi skips the monster attack and goes
		/// straight to CoCheck.
		/// </summary>
		protected IEnumerator ActionItemBrokenClock()
		{

			// 망가진 시계를 매칭시켜야 한다.
			// 1. 위치를 지정한다.
			EffectBehaviour effectBehaviour = EffectManager.ShowEffect(
				EEffectType.BrokenSmoke,
				mGameUi.mItemButtons[1].transform,
				-new Vector3(0, 0, 3f));

			// 2. 해당 아이템을 사용한다.
			PlayerInfo.Instance.DecreaseItem(EItemType.BrokenClock, 1);
			// 3. 화면을 새로 갱신한다.
			mGameUi.OffHurryUp( );
			// 3.1 시계가 망가진 상태를 만든다.
			GameStatus.SetBrokenClockTime(true);
			// The hero turn continues at once, while the smoke and clock effects play alongside
			// it.
			GameStatus.ChangeStatus(EGameStatus.ZalronixTurn);

			yield return new WaitForSeconds(effectBehaviour.GetDuration());

			// Clock Effect는 아이템 Icon부터 mapLock Icon까지 이동하는 Effect위를 이동하게 보여준다.
			EffectManager.ShowClockEffect(mGameUi.mMapLock.transform, -new Vector3(0f, 23.7f, 2f));
			EffectManager.Easing(effectBehaviour.transform, mGameUi.mMapLock.transform);

			// Stop the time
			// 시간이 다 되면 시계가 망가진 상태를 끝낸다.
			float itemTime = cTurnTime;

			// Counts down from 15 at 0.8 times the smoothed frame time, about 18.75 real seconds.
			// The loop also ends early when something else clears broken-clock time, such as
			// CoCheck deciding the game or DestroyGame.
			while (GameStatus.IsBrokenClockTime())
			{
				yield return null;
				itemTime -= (Time.smoothDeltaTime) * 0.8f;
				mGameUi.ChangeItemExplanCountDownTimer(itemTime);
				if (itemTime < 0.0f)
				{
					GameStatus.SetBrokenClockTime(false);
				}
			}
			// 시계효과가 사라진다
			EffectManager.StopClockEffect();

			// 공격 중, 몬스터 턴, 게임 종료 때 끝나면 상태는 그대로 두고 아이템 표시만 갱신한다
			if (GameStatus.CheckStatus(EGameStatus.ZalronixTurn))
				ChangeToMyTurn(EItemType.BrokenClock);
			else
			{
				mGameUi.HideItemExplan(EItemType.BrokenClock);
				mGameUi.ReloadItemCount();
			}
		}


		/// <summary>
		/// Returns to the hero turn and refreshes the item panel and counts; every item action ends
		/// here.
		/// </summary>
		private void ChangeToMyTurn(EItemType type)
		{
			GameStatus.ChangeStatus(EGameStatus.ZalronixTurn);
			mGameUi.HideItemExplan(type);

			// 소모한 아이템의 수량을 갱신한다.
			mGameUi.ReloadItemCount();

		}
		#endregion

		#region MakeStage
		/// <summary>
		/// Makes the stage.
		/// </summary>
		public void MakeStage()
		{
			// The navigation entry at the player's current order gives the stage number, and that
			// number indexes the actor layout table.
			int currentOrder = PlayerInfo.Instance.GetCurrentNavigationOrder();
			mCurrentStage = DataManager.SpotInfo.mNavigations[currentOrder].mNumber;
			mActorPosInfo = DataManager.StageInfo.mActorPosInfos[mCurrentStage];

			// Stage background 초기화
			mStageBgType = mActorPosInfo.mBackground;
			ChangeBackground();

			// Stage element add
			MakeActor();

			// Zalronix team add
			MakeHeros();


			//message
			GameStatus.ChangeStatus(EGameStatus.ReadyComplete);
			// Broken-clock time is cleared after the status change, so no clock effect from the
			// last game carries into the new stage.
			GameStatus.SetBrokenClockTime(false);

			// Control UI Update ( ActorInfomation )
			mGameUi.ShowActorInfo();
			// MakeStage builds heroes with MakeHeros and resets potions; MakeNextStage uses
			// RestoreHeroStatus instead.
			mGameUi.InitUsedPotions();
        }

        /// <summary>
        /// Zeroes both arrays, then copies current health and skill amount into the slot of each
        /// choiced hero that is still on the field; heroes already removed keep 0.
        /// </summary>
        private void SaveHeroStatus()
		{
			// 계속하기, 다시 하기, 다음 일 때 사용중인 actor의 상태를 저장하고 쓰고 있는 item을 저장하고 있어야 한다.
			for (int i = 0; i < mActorsEnergies.Length; i++)
			{
				mActorsEnergies[i] = 0.0f;
				mActorsSkill[i] = 0.0f;
			}

			EActorType[] playingHeros = PlayerInfo.Instance.GetChoicedActors();
			List<ZalronixTeamBehaviour> playingTingbos = PlayingActor.GetPlayingZalronixTeamBehaviours();

			for (int i = 0; i < playingHeros.Length; i++)
			{
				for (int j = 0; j < playingTingbos.Count; j++)
				{
					if (playingHeros[i] == playingTingbos[j].ActorType)
					{
						mActorsEnergies[i] = playingTingbos[j].GetCurrentHealth();
						mActorsSkill[i] = playingTingbos[j].GetSkillAmount();
					}
				}
			}
		}

		/// <summary>
		/// Re-adds every choiced hero, including those that had fallen, in its slot and rewires its
		/// touch handlers. Only the skill amount is written back; each hero is cast to
		/// ZalronixTeamBehaviour for that.
		/// </summary>
		private void RestoreHeroStatus()
		{
			EActorType[] actors = PlayerInfo.Instance.GetChoicedActors();
			for (int i = 0, leni = actors.Length; i < leni; i++)
			{
				// restore hero spec.
				ActorBehaviour actor = PlayingActor.AddHero(actors[i], i);
				//restore dragger
				Dragger dragger = actor.GetComponent<Dragger>();
				dragger.InitDelegate(FingerDown, FingerMove, FingerUp, FingerCancel);
				// restore skill amount
				(actor as ZalronixTeamBehaviour).SetSkillAmount(mActorsSkill[i]);
			}
		}

		private void ReleaseStage()
		{
			// Saving must come before FlushAllActor, which removes the hero objects the values are
			// read from.
			SaveHeroStatus();

			// joystick Release
			mLauncher.GoPool();
			mFocusRing.GoPool();
			// background Release
			mStageBackground.GoPool();

			// Actor release
			PlayingActor.FlushAllActor();

			// The page is taken off AppLogic's refresh list here; CoGameOver calls OnRefresh
			// directly after the new stage is built.
			AppLogic.Instance.RemoveAllRefreshPage();
		}

		/// <summary>
		/// Makes the next stage.
		/// </summary>
		private void MakeNextStage()
		{
			// index update
			PlayerInfo.Instance.IncreaseCurrentNavigationOrder();
			// The order is raised first, so the stage number and layout read below belong to the
			// next stage; no status is changed, and the caller sets ReadyComplete.
			int currentOrder = PlayerInfo.Instance.GetCurrentNavigationOrder();
			mLauncher.GoGameAreaInvisiblePosition();
			mFocusRing.GoGameAreaInvisiblePosition();

			// Current Strage update
			mCurrentStage = DataManager.SpotInfo.mNavigations[currentOrder].mNumber;
			mActorPosInfo = DataManager.StageInfo.mActorPosInfos[mCurrentStage];

			mStageBgType = mActorPosInfo.mBackground;
			ChangeBackground();


			// Stage element add
			MakeActor();

			// Zalronix team add
			RestoreHeroStatus();

			// message
			GameStatus.SetBrokenClockTime(false);

			// Control UI Update ( ActorInfomation )
			mGameUi.ShowActorInfo();
		}
		#endregion
		#region StageBackground

		/// <summary>
		/// Reskins the pooled background for the stage type, puts it back in the game area, then
		/// sets the drag ratio and the LiveZone bounds used by FindEnablePosition.
		/// </summary>
		private void ChangeBackground()
		{
			Prefab.ChangeStageBackground(mStageBackground, mStageBgType);
			mStageBackground.GoGameArea();

			// RightXBound 의 값이 hedgehog 끼인 위치와 일치함
			StageBoundary stageBoundary = DataManager.StageBgInfo.GetStageBoundary(mStageBgType);
			// 드래그가 적용되는 capacity 설정
			LiveZone.SetDragRatio(mStageBgType);
			LiveZone.SetZone(
				stageBoundary.mLeft,
				stageBoundary.mRight,
				stageBoundary.mTop,
				stageBoundary.mBottom);

		}
		#endregion
		#region Make Actor



		/// <summary>
		/// Makes the actor.
		/// </summary>
		private void MakeActor()
		{
			// mActorTypes, mX and mY are parallel arrays: entry i gives the type and position of
			// the i-th actor, and each actor keeps the z of its pooled object.
			EActorType[] types = mActorPosInfo.mActorTypes;
			for (int i = 0; i < types.Length; i++)
			{
				//monster ( Attack )
				ActorBehaviour monster = ObjectPool.Instance.GetActor(types[i]);
				monster.GoGameArea();
				Vector3 position = new Vector3(mActorPosInfo.mX[i], mActorPosInfo.mY[i], monster.transform.localPosition.z);
				monster.transform.localPosition = position;

				PlayingActor.AddActor(monster);
			}
		}

		/// <summary>
		/// Makes the heros.
		/// </summary>
		private void MakeHeros()
		{
			// Heroes are added in choiced-actor order, so slot i matches index i of mActorsSkill
			// and of the UI actor list.
			EActorType[] actors = PlayerInfo.Instance.GetChoicedActors();
			for (int i = 0, len = actors.Length; i < len; i++)
			{
				ActorBehaviour ab = PlayingActor.AddHero(actors[i], i);

				Dragger dragger = ab.GetComponent<Dragger>();
				dragger.InitDelegate(FingerDown, FingerMove, FingerUp, FingerCancel);
			}
		}
		#endregion
		#region Fire UI

		#region Monster Turn
		/// <summary>
		/// Before the monster turn.
		/// </summary>
		public void BeforeMonsterTurn()
		{
			// Actors get their before-turn notice first, then the turn banner plays before the
			// monster turn status.
			PlayingActor.NotifyBeforeTurn();

			mLocalCo.StartCoroutine(ChangeMonsterTurnUi());
		}

		/// <summary>
		/// Changes the monster turn UI.
		/// </summary>
		/// <returns></returns>
		private IEnumerator ChangeMonsterTurnUi()
		{
			// The turn count passed to both banner coroutines is always 0 here.
			int turnCount = 0;

			// additional count when the broken clock is used
			if (GameStatus.IsBrokenClockTime())
			{
				// During broken-clock time the banner plays and CoCheck goes straight to
				// AfterMonsterTurn, so no monster attacks that turn.
				yield return mLocalCo.StartCoroutine (mGameUi.ChangeTurnBrokenClock (turnCount, ETeamType.TeamMonster));
				mLocalCo.StartCoroutine (CoCheck(EGameStatus.AfterMonsterTurn));
			}
			else
			{
				yield return mLocalCo.StartCoroutine (mGameUi.ChangeTurn (turnCount, ETeamType.TeamMonster));
				GameStatus.ChangeStatus (EGameStatus.MonsterTurn);
			}
		}

		public void MonsterTurn()
		{
			// Leads to FireMonster, which runs the AI and either fires a monster or ends the
			// monster turn.
			mLocalCo.StartCoroutine(FireMonster());
		}

		public void MonsterAttackTurn()
		{
			mLocalCo.StartCoroutine(CoCheck(EGameStatus.AfterMonsterTurn));
		}

		public void AfterMonsterTurn()
		{
			// Actors get their after-turn notice, and control passes back to the heroes.
			PlayingActor.NotifyAfterTurn();

			GameStatus.ChangeStatus(EGameStatus.BeforeZalronixTurn);
		}
		#endregion

		#region Implements for callback monster attack
		public void MonsterAttackInfo(CandidateAttack attackInfo)
		{
			// Called by MonsterAi during GetAttackerAndForce; the last call before the AI
			// coroutine ends decides the attack.
			mAttackInfo = attackInfo;
		}

		public void CancelMonsterAttack()
		{
			// Clearing the stored attack makes FireMonster skip the shot and end the monster turn.
			mAttackInfo = null;
		}

		#endregion

		/// <summary>
		/// Fires the monster.
		/// </summary>
		/// <returns>The monster.</returns>
		private IEnumerator FireMonster()
		{
			// Prevent exception situation that can not get attackee id.
			yield return new WaitForFixedUpdate();

			// Cleared before the AI runs, so a result from an earlier turn is never fired again.
			mAttackInfo = null;

			// monster is always active when game is playing

			yield return mLocalCo.StartCoroutine(mMonsterAi.GetAttackerAndForce(this, mLocalCo));

			// hit heros
			if (mAttackInfo !=  null)
			{
				GameStatus.ChangeStatus(EGameStatus.MonsterAttackTurn);
				// The status becomes MonsterAttackTurn before the force is applied;
				// MonsterAttackTurn then runs CoCheck until the actors settle.
				mAttackInfo.mMonsterBehaviour.Fire(mAttackInfo.mCandidateDirection, mAttackInfo.mCandidatePower, ForceMode2D.Force);
			}
			else
			{
				GameStatus.ChangeStatus(EGameStatus.AfterMonsterTurn);
			}
	
		}
		#endregion

		#region Implements IPotionClickable
		public void OnPotionClick(EPotionType type)
		{

		}

		#endregion

		#region Zalronix Team Turn
		/// <summary>
		/// The start animation and the turn timer start together; the timer only counts in
		/// ZalronixTurn, which the animation sets when it ends.
		/// </summary>
		public void ReadyComplete()
		{
			mLocalCo.StartCoroutine(ShowReadyAnimation());
			ContinueGame();
		}

		public void ContinueGame()
		{
			// Each call starts another CoTurnTimer loop on mLocalCo; the loop only ends when
			// mLocalCo's coroutines are stopped.
			mGameUi.OffHurryUp();
			mLocalCo.StartCoroutine(CoTurnTimer());
		}

		private IEnumerator ShowReadyAnimation()
		{
			yield return mLocalCo.StartCoroutine(mGameUi.ShowStartAnimation());
			GameStatus.ChangeStatus(EGameStatus.BeforeZalronixTurn);
		}


		/// <summary>
		/// Befores the zalronix turn.
		/// </summary>
		public void BeforeZalronixTurn()
		{
			// Gives actors their before-turn notice and refocuses when the focused hero is missing
			// or dead. It also clears the recorded attacker and turns off the heroes' launch
			// objects before the turn banner plays.
			PlayingActor.NotifyBeforeTurn();

			// ------ Check alive focused actor.
			if (mFocusedActor == null || mFocusedActor.IsDead())
			{
				TransferFocusActor();
			}

			// Zalronix attack status initialize.
			GameStatus.SetZalronixAttack(null);

			DisableTrailRenderer();

			mLocalCo.StartCoroutine(ChangeZalronixTurnUi());
		}

		/// <summary>
		/// Changes the zalronix turn UI.
		/// </summary>
		/// <returns></returns>
		private IEnumerator ChangeZalronixTurnUi()
		{
			// The banner plays with a turn count of 0, in its broken-clock form when that item is
			// active; potions are reset before the hero turn opens.
			int turnCount = 0;
			// additional count when the broken clock is used
			if (GameStatus.IsBrokenClockTime()) {
				yield return mLocalCo.StartCoroutine (mGameUi.ChangeTurnBrokenClock (turnCount, ETeamType.TeamZalronix));
			} else{
				yield return mLocalCo.StartCoroutine(mGameUi.ChangeTurn(turnCount, ETeamType.TeamZalronix));
			}

			mGameUi.InitUsedPotions();
			GameStatus.ChangeStatus(EGameStatus.ZalronixTurn);
		}

		/// <summary>
		/// Transfers the focus actor.
		/// </summary>
		private void TransferFocusActor()
		{
			// Focus goes to the first hero type in enum order from Zalronix to Shoun that has
			// exactly one instance on the field; if none has, focus is left unchanged.
			for (EActorType type = EActorType.Zalronix; type <= EActorType.Shoun; type++)
			{
				if (PlayingActor.GetActorCount(type) == 1)
				{
					SetFocusToActor(PlayingActor.GetFirstActor(type));
					break;
				}
			}
		}

		/// <summary>
		/// Disables the trail renderer.
		/// </summary>
		private void DisableTrailRenderer()
		{
			for (EActorType type = EActorType.Zalronix; type <= EActorType.Shoun; type++)
			{
				if (PlayingActor.GetActorCount(type) == 1)
				{
					// The first child of each hero is what Fire switches on at launch; turning it
					// off here ends that effect for every hero present.
					PlayingActor.GetFirstActor(type).transform.GetChild(0).SetActive(false);
				}
			}
		}

		/// <summary>
		/// Sets the focus to actor.
		/// </summary>
		/// <param name="ab">The ab.</param>
		private void SetFocusToActor(ActorBehaviour ab)
		{
			// prevent exceptional flow
			NormalizeUnSelectedActor(ab);

			// disable before focused actor
			if (mFocusedActor != null && mFocusedActor.IsAlive())
			{
				mFocusedActor.SetFocus(false);
			}

			// set focus ui
			mFocusedActor = ab as ZalronixTeamBehaviour;
			mFocusedActor.SetFocus(true);


			mGameUi.SetFocus(mFocusedActor);
			mFocusRing.GoInvisiblePosition();

			// set skill using rotation
			CheckSkillUsingRotation();
		}

		private void NormalizeUnSelectedActor(ActorBehaviour ab)
		{
			List<ZalronixTeamBehaviour> tingbos = PlayingActor.GetPlayingZalronixTeamBehaviours();
			// prevent exceptional flow.
			for (int i = 0; i < tingbos.Count; i++)
			{
				if (tingbos[i] != ab)
				{
					tingbos[i].UnSelected();
				}
			}
		}

		/// <summary>
		/// Checks the skill using rotation.
		/// </summary>
		private void CheckSkillUsingRotation()
		{
			// The skill button rotates only while the focused hero's skill is in its working time.
			if (mFocusedActor.IsSkillWorkingTime())
			{
				mGameUi.ShowUsingSkillButtonRotation();
			}
			else
			{
				mGameUi.HideUsingSkillButtonRotation();
			}
		}

		/// <summary>
		/// After the zalronix turn.
		/// </summary>
		public void AfterZalronixTurn()
		{
			// for cut sound.
			mTurntime = 0.0f;
			DisableTrailRenderer();
			mEnableDrag = mEnableFire = false;
			mGameUi.ShowHurryUp(false);
			mGameUi.ChangeTurnTimer(0.0f);
			mLauncher.GoInvisiblePosition();
			mFocusRing.GoInvisiblePosition();

			// 사용 하지 않은 skill 포인트 저장
			List<ZalronixTeamBehaviour> playingTingbos = PlayingActor.GetPlayingZalronixTeamBehaviours();
			for (int i = 0; i < playingTingbos.Count; i++)
			{
				playingTingbos[i].IncreaseSkillAmount();
			}

			GameStatus.InitTurnScore();

			PlayingActor.NotifyAfterTurn();
			GameStatus.ChangeStatus(EGameStatus.BeforeMonsterTurn);
			mGameUi.HideUsingSkillButtonRotation();
		}

		/// <summary>
		/// Co the focus animation.
		/// </summary>
		/// <returns>The focus animation.</returns>
		private IEnumerator CoFocusAnimation()
		{
			mFocusRing.transform.localPosition = mFocusedActor.transform.localPosition + new Vector3(0.0f, 0.0f, 1.0f);
			mFocusRing.transform.localScale = Vector3.one;
			float from = 1.0f;
			float to = 1.2f;
			float percentage = 0.0f;
			while (GameStatus.CheckStatus(EGameStatus.ZalronixTurn))
			{
				yield return null;
				percentage += Time.smoothDeltaTime;
				float scale = Mathf.Lerp(from, to, percentage);
				mFocusRing.transform.localScale = new Vector3(scale, scale, 1);
				if (1.0f <= percentage)
				{
					float temp = to;
					to = from;
					from = temp;
					percentage = 0.0f;
				}
			}
		}

		/// <summary>
		/// Tingbos the turn.
		/// </summary>
		public void ZalronixTurn()
		{
			// Fire is allowed but drag waits for FingerDown; mShot is cleared so CoTurnTimer
			// counts down from the full cTurnTime.
			mEnableFire = true;
			mEnableDrag = false;
			mShot = false;
			mTurntime = cTurnTime;
		}

		/// <summary>
		/// Tingbos the attack turn.
		/// </summary>
		public void ZalronixAttackTurn()
		{
			// Waits for the shot to settle, then moves to AfterZalronixTurn or ends the game.
			mLocalCo.StartCoroutine(CoCheck(EGameStatus.AfterZalronixTurn));
		}

		#endregion
		#region Countdown
		// control timer at 15 sec

		/// <summary>
		/// Co the turn timer.
		/// </summary>
		/// <returns>The turn timer.</returns>

		private IEnumerator CoTurnTimer()
		{

			// Ticks every frame and never returns on its own. It counts down only in ZalronixTurn
			// before a shot. Under 3 seconds it toggles the hurry-up sign each time 0.3 seconds
			// build up, and at zero it ends the turn.
			float alertElapsedTime = 0.0f;

			while (true)
			{


				if (GameStatus.CheckStatus(EGameStatus.ZalronixTurn))
				{
					if (0.0f < mTurntime && !mShot)
					{
						mTurntime -= Time.smoothDeltaTime;

						// Battle 준비 단계에서는 Turn arrow 이동을 무시한다.
						if (mGameUi.CanMovingTurnArrow())
						{
							// The timer bar gets the remaining fraction; for example 7.5 of 15
							// seconds draws it half full.
							mGameUi.ChangeTurnTimer(mTurntime / cTurnTime);
						}


						if (mTurntime < 3.0f)
						{
							alertElapsedTime += Time.smoothDeltaTime;
							if (0.3f < alertElapsedTime)
							{
								// Subtracting 0.3 instead of zeroing keeps the leftover, so the
								// blink rate stays steady when frame times vary.
								alertElapsedTime -= 0.3f;
								mGameUi.ToggleHurryUp();
							}
						}
					}
					else if (!mShot)
					{
						Debug.Log("CoTurnTimer - > AfterZalronixTurn");
						GameStatus.ChangeStatus(EGameStatus.AfterZalronixTurn);
					}	
						
				}
				else
				{
					if (0.0f < alertElapsedTime)
					{
						alertElapsedTime = 0.0f;
					}
				}

				yield return null;
			}
		}


		private IEnumerator CoEffectTimerError()
		{
			float time = cTurnTime;
			float alertElapsedTime = 0.0f;
			while (0.0f < time && !mShot)
			{
				yield return null;
				if (GameStatus.CheckStatus(EGameStatus.ZalronixTurn))
				{
					time -= Time.smoothDeltaTime;
				}

				mGameUi.ChangeTurnTimer(time / cTurnTime);


				if (time < 3.0f)
				{
					alertElapsedTime += Time.smoothDeltaTime;
					if (0.3f < alertElapsedTime)
					{
						alertElapsedTime -= 0.3f;
						mGameUi.ToggleHurryUp();
					}

				}
			}

		}

		#endregion


		#region Fire, Force, Direction
		private float GetMaxDistance()
		{
			return cMaxDistance;
		}


		/// <summary>
		/// Determines whether this instance is enable fire.
		/// </summary>
		/// <returns></returns>
		private bool IsEnableFire()
		{
			// Aiming is blocked during hammer mode so that touches only pick hammer targets.
			return mEnableFire && (!GameStatus.CheckStatus(EGameStatus.UsingItemHammer));
		}

		/// <summary>
		/// Determines whether this instance is enable fire and drag.
		/// </summary>
		/// <returns></returns>
		private bool IsEnableFireAndDrag()
		{
			return mEnableDrag && mEnableFire && (!GameStatus.CheckStatus(EGameStatus.UsingItemHammer));
		}

		/// <summary>
		/// Fingers down.
		/// </summary>
		/// <param name="dragger">The dragger.</param>
		/// <param name="screenPosition">The screen position.</param>
		private void FingerDown(Dragger dragger, Vector2 screenPosition)
		{

			// A touch on a hero moves focus to it; a touch on the background keeps the current
			// focus. The launcher style follows whether the focused hero's skill is full. Screen
			// points are turned into world points at depth 65, and the drag lengths start at zero.
			if (IsEnableFire())
			{
				// start drag
				mEnableDrag = true;

				if (dragger.GetComponent<ActorBehaviour>())
				{
					SetFocusToActor(dragger.GetComponent<ActorBehaviour>());
				}
					
				mFocusedActor.ChangeFaceType(EActorStatus.att);
				if (mFocusedActor.IsSkillFull())
				{
					AppLogic.Instance.ShowDefaultLauncher(false);
				}
				else
				{
					AppLogic.Instance.ShowDefaultLauncher(true);
				}

				mFirstPosition = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 65));
				mBeforePosition = mFirstPosition;
				mEffectiveLength = 0;
				mBeforeLength = 0;
				mCurrentLength = 0;
			}

		}

		/// <summary>
		/// Fingers the move.
		/// </summary>
		/// <param name="dragger">The dragger.</param>
		/// <param name="screenPosition">The screen position.</param>
		private void FingerMove(Dragger dragger, Vector2 screenPosition)
		{
			if (IsEnableFireAndDrag())
			{

				mCurrentPosition = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 65));

				mBeforeLength = Vector2.Distance(mFirstPosition, mBeforePosition);
				mCurrentLength = Vector2.Distance(mFirstPosition, mCurrentPosition);

				// Example: with the first point at (0,0), a move to (40,0) adds 40 - 0 = 40, and a
				// move back to (20,0) adds 20 - 40, giving 20. Once clamped at 150, pulling back
				// from 200 to 180 gives 130, not 180.
				mEffectiveLength += (mCurrentLength - mBeforeLength);
				mEffectiveLength = Mathf.Clamp(mEffectiveLength, 0.0f, GetMaxDistance());

				AdjustArrowSize();

				mBeforePosition = mCurrentPosition;
			}
		}

		/// <summary>
		/// Adjusts the size of the arrow.
		/// </summary>
		private void AdjustArrowSize()
		{
			// A short drag hides the arrow and sets the standby face. Otherwise the squared power
			// curve is scaled by the hero's capacity, gaining 0.5 / 11 per capacity point, and by
			// 1.10 when Potion3 is applied. A power of 0.5 or more switches the arrow to its
			// second form.
			if (mEffectiveLength <= cMinDistance)
			{
				mLauncher.GoInvisiblePosition();

                mFocusedActor.ChangeFaceType(EActorStatus.stnby);
			}
			else
			{
				float power = 0.0f;
				int use = 0;
				int strength = PlayerInfo.Instance.GetCapacity(mFocusedActor.ActorType);
				power = CalculatePower(mEffectiveLength);
				if (power < 0.5f)
				{
					use = 0;
				}
				else
				{
					use = 1;
				}

				// result * ( 최고 21 / 최대 스킬사용시 22 ) 의 비율로 늘어나도록 설계함.
				float basicHarf = strength * 0.5f / 11.0f + 0.95454544f;

				// potion effect apply
				float enlarge = mFocusedActor.IsPotionApplied(EPotionType.Potion3) ? 1.10f : 1.0f;

				power = power * basicHarf * enlarge;

				// The arrow points from the finger back toward the first touch, so pulling one way
				// launches the hero the opposite way.
				Vector3 directionVector = (mFirstPosition - mCurrentPosition).normalized;
				mLauncherBehaviour.AdjustSize(mFocusedActor.transform, directionVector, power, use == 1);
			}
		}

		/// <summary>
		/// Fingers up.
		/// </summary>
		/// <param name="dragger">The dragger.</param>
		/// <param name="screenPosition">The screen position.</param>
		private void FingerUp(Dragger dragger, Vector2 screenPosition)
		{
			// Makes the last length update from the release point; a drag of at most cMinDistance
			// cancels the shot. Otherwise LauncherBehaviour turns the length into a distance and
			// Fire launches the hero.
			if (IsEnableFireAndDrag())
			{
				mCurrentPosition = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 65));
				mBeforeLength = Vector2.Distance(mFirstPosition, mBeforePosition);
				mCurrentLength = Vector2.Distance(mFirstPosition, mCurrentPosition);

				mEffectiveLength += (mCurrentLength - mBeforeLength);
				mEffectiveLength = Mathf.Clamp(mEffectiveLength, 0.0f, GetMaxDistance());

				if (mEffectiveLength <= cMinDistance)
				{
					mFocusedActor.ChangeFaceType(EActorStatus.stnby);
					mLauncher.GoInvisiblePosition();
				}
				else
				{	


					float distance = mLauncherBehaviour.GetCalculatedActorPower(mEffectiveLength);
					mLocalCo.StartCoroutine(Fire(distance));
				}
            }
        }

        private void FingerCancel(Dragger dragger, Vector2 screenPosition)
        {
            // A cancelled touch stops the drag and hides the arrow; the focused hero keeps its
            // focus and its current face.
            mEnableDrag = false;
            mLauncher.GoInvisiblePosition();
        }
        #endregion

        #region Launcher Size Management

        /// <summary>
        /// Maps a length to a squared ratio: ((distance - 30) / 120)^2, so 30 gives 0, 90 gives
        /// 0.25 and 150 gives 1.
        /// </summary>
        private float CalculatePower(float distance)
        {
            distance -= cMinDistance;
            distance /= 120.0f;

            return distance * distance;

        }
        #endregion

        #region Fire

        /// <summary>
        /// Closes input at once so a second release cannot fire again, and sets mShot so the
        /// countdown stops. It then waits one physics step and fires only if the turn is still
        /// ZalronixTurn. A ratio under 0.5 is halved, so 0.4 becomes 0.2 while 0.6 stays 0.6.
        /// </summary>
        private IEnumerator Fire(float distance)
		{
			// 즉각적인 현상을 막기 위해 잠시 유예한다.
			mEnableDrag = mEnableFire = false;
			mLauncher.GoInvisiblePosition();
			mFocusRing.GoInvisiblePosition();

			float powerRatio = CalculatePower(distance);
			if (powerRatio < 0.5f)
			{
				powerRatio /= 2;
			}

			Vector3 direction = (mFirstPosition - mCurrentPosition).normalized;

			mShot = true;
			// Prevent exception situation that can not get attackee id.
			yield return new WaitForFixedUpdate();


			// The timer may have ended the turn during the wait, in which case no shot is made.
			if (GameStatus.CheckStatus(EGameStatus.ZalronixTurn))
			{
				// 그동안 필살기를 발동한 탱보가 있다면 발동시키고 이펙트를 hide시킨다.
				if (mFocusedActor.UseSkillIfPossible())
				{
					Debug.Log("=====> Auto Using Skill =====> ");
				}

				// The attacker is recorded and its first child switched on before the status
				// change and the force.
				GameStatus.SetZalronixAttack(mFocusedActor);
				mFocusedActor.transform.GetChild(0).SetActive(true);
				GameStatus.ChangeStatus(EGameStatus.ZalronixAttackTurn);
				mFocusedActor.Fire(direction, powerRatio, ForceMode2D.Force);
				yield return new WaitForFixedUpdate();
			}
		}
		#endregion
	}
}
