/*
 * Plays stage 1 of the shared game through TestGame. Each test starts from the heroes' turn,
 * launches heroes with simulated drags, and runs frames until the game status changes. Tests then
 * check health, score, coins, UI texts, saved player info and popups. The cases cover a hit
 * followed by the monsters' answer, a cancelled pull, the turn timer, falling off the field, the
 * focus marker, puddle and marsh grounds, clearing every stage, losing with continue or game over,
 * and the pause menu. Most tests end by requiring that no frame errors were logged.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

namespace Dart.GameApp.Tests
{
	/// <summary>Playing a stage: the hero turn, hits, the monster turn, the timer, winning and losing.</summary>
	public class StageTests
	{
		static bool Status(EGameStatus status) => GameStatus.CheckStatus(status);

		[Fact]
		public void HeroHitDamagesMonsterScoresEarnsCoinsAndMonstersAnswer()
		{
			TestGame.StartStage();
			int coins = PlayerInfo.Instance.GetCoin();
			ActorBehaviour thief = TestGame.Actor(EActorType.Thief);

			// The default pull of 118 aimed at the thief is enough to kill it.
			TestGame.Shoot(TestGame.Actor(EActorType.Zalronix), thief);
			Assert.True(Status(EGameStatus.ZalronixAttackTurn));
			Assert.True(TestGame.WaitUntil(() => Status(EGameStatus.MonsterAttackTurn)));

			Assert.True(thief.IsDead());
			Assert.True(0 < GameStatus.GetStageScore());
			Assert.Equal(GameStatus.GetStageScore().ToString(), TestGame.Text("GameUi", "Score"));
			// Killing the thief earns exactly 3 coins.
			Assert.Equal(coins + 3, PlayerInfo.Instance.GetCoin());
			Assert.NotEmpty(GameStatus.GetMonsterAttack());
			Assert.True(TestGame.WaitUntil(() => Status(EGameStatus.ZalronixTurn)));
			Assert.Empty(FrameDriver.Errors);
		}

		[Fact]
		public void ShortPullCancelsAndTheTurnTimerEndsTheHeroTurn()
		{
			TestGame.StartStage();
			ActorBehaviour hero = TestGame.Actor(EActorType.Zalronix);
			Vector3 start = hero.transform.position;

			// A pull of 20 is too short to launch. The hero stays put, and the status is still the
			// heroes' turn after 12 seconds but changes within 4 more, so the turn timer lies
			// between 12 and 16 seconds.
			TestGame.Shoot(hero, TestGame.Actor(EActorType.Thief), 20f);
			TestGame.Wait(12f);
			Assert.True(Status(EGameStatus.ZalronixTurn));
			Assert.Equal(start, hero.transform.position);

			Assert.True(TestGame.WaitUntil(() => !Status(EGameStatus.ZalronixTurn), 4f));
			Assert.True(TestGame.WaitUntil(() => Status(EGameStatus.ZalronixTurn)));
		}

		[Fact]
		public void AnObstacleFallingOffTheFieldScoresItsBreakScoreAndAHeroNothing()
		{
			TestGame.StartStage();
			ActorBehaviour hero = TestGame.Actor(EActorType.Zalronix), mate = TestGame.Actor(EActorType.Uto), wood = TestGame.Actor(EActorType.Wood);
			// The hero is launched upward first, and the score is recorded before anything leaves
			// the field.
			TestGame.Shoot(hero, hero.transform.position + Vector3.up * 100f, 40f);
			int score = GameStatus.GetStageScore();
			// A hero dropped far below dies without changing the score.
			mate.transform.position = new Vector3(0f, -5000f, 0f);
			TestGame.Wait(0.1f);
			Assert.True(mate.IsDead());
			Assert.Equal(score, GameStatus.GetStageScore());

			// Wood pushed far right dies and adds exactly its BreakScore.
			wood.transform.position = new Vector3(5000f, 0f, 0f);
			TestGame.Wait(0.1f);
			Assert.True(wood.IsDead());
			Assert.Equal(score + wood.BreakScore, GameStatus.GetStageScore());
			Assert.True(TestGame.WaitUntil(() => Status(EGameStatus.ZalronixTurn)));
		}

		[Fact]
		public void AnActorThatAlreadyHoldsItsFocusShowsItOnItsTurn()
		{
			// No stage is running here, so the thief is loaded and set up by hand. After
			// Constructor and BeforeTurn, its child CharacterFocus is expected to be inactive.
			TestGame.Lobby();
			DuelBehaviour thief = Prefab.LoadActor(EActorType.Thief) as DuelBehaviour;
			GameObject focus = new GameObject("CharacterFocus");
			focus.AddComponent<tk2dSprite>();
			focus.transform.parent = thief.transform;
			thief.Constructor();
			thief.BeforeTurn();
			Assert.False(focus.activeSelf);
			Object.Destroy(thief.gameObject);
		}

		/// <summary>
		/// Builds a ground object with a kinematic body and a trigger circle of radius 40, so
		/// actors within 40 units of its position overlap it.
		/// </summary>
		static T Ground<T>(Vector3 position) where T : ActorBehaviour
		{
			GameObject ground = new GameObject(typeof(T).Name);
			T behaviour = ground.AddComponent<T>();
			ground.AddComponent<Rigidbody2D>().isKinematic = true;
			CircleCollider2D trigger = ground.AddComponent<CircleCollider2D>();
			trigger.isTrigger = true;
			trigger.radius = 40f;
			ground.transform.position = position;
			return behaviour;
		}

		[Fact]
		public void PuddleSwallowsOnlyActorsAndMarshHurtsEachFighterOncePerSecond()
		{
			TestGame.StartStage();
			PuddleBehaviour puddle = Ground<PuddleBehaviour>(new Vector3(-250f, 0f, 0f));
			// A plain wall collider is placed inside the puddle, where only actors are expected to
			// be swallowed.
			GameObject wall = new GameObject("Wall");
			wall.AddComponent<BoxCollider2D>().size = new Vector2(20f, 20f);
			wall.transform.position = puddle.transform.position;
			// An extra thief is loaded and prepared by hand, then placed in the puddle. It must be
			// dead within 1.5 seconds.
			ActorBehaviour thief = Prefab.LoadActor(EActorType.Thief);
			thief.Constructor();
			thief.ReadyForStage();
			thief.transform.position = puddle.transform.position;
			TestGame.Wait(1.5f);
			Assert.True(thief.IsDead());

			MarshBehaviour marsh = Ground<MarshBehaviour>(new Vector3(250f, 0f, 0f));
			ActorBehaviour hero = TestGame.Actor(EActorType.Nora);
			Vector3 start = hero.transform.position;
			float health = hero.GetCurrentHealth();
			// The hero stays 0.3 s in the marsh, leaves for 0.2 s, then stays 1.2 s. Across this
			// exit and re-entry the total loss must be exactly 700.
			hero.transform.position = marsh.transform.position;
			TestGame.Wait(0.3f);
			hero.transform.position = start;
			TestGame.Wait(0.2f);
			hero.transform.position = marsh.transform.position;
			TestGame.Wait(1.2f);
			Assert.Equal(health - 700f, hero.GetCurrentHealth());
			// Added objects are destroyed because the game outlives the test.
			Object.Destroy(thief.gameObject);
			Object.Destroy(puddle.gameObject);
			Object.Destroy(wall);
			Object.Destroy(marsh.gameObject);
			Assert.True(FrameDriver.Errors.Count == 0, string.Join("\n", FrameDriver.Errors));
		}

		/// <summary>
		/// Kills every monster, then launches the first hero upward with a pull of 60 so that the
		/// turn can end with the field cleared.
		/// </summary>
		static void ClearMonstersAndShoot()
		{
			foreach (MonsterBehaviour monster in PlayingActor.GetPlayingMonsterBehaviours()) monster.SetDead();
			ActorBehaviour hero = PlayingActor.GetPlayingZalronixTeamBehaviours()[0];
			TestGame.Shoot(hero, hero.transform.position + Vector3.up * 100f, 60f);
		}

		[Fact]
		public void WonStageLeadsToTheNextAndTheLastEndsInTheLobby()
		{
			TestGame.StartStage();
			ClearMonstersAndShoot();
			// Navigation order 1 is the second stage, and its label shows "2". That stage has one
			// ThiefKing and all three heroes.
			Assert.True(TestGame.WaitUntil(() => PlayerInfo.Instance.GetCurrentNavigationOrder() == 1 && Status(EGameStatus.ZalronixTurn)));
			Assert.Equal("2", TestGame.Text("GameUi", "StageNumber"));
			Assert.Equal(1, PlayingActor.GetActorCount(EActorType.ThiefKing));
			Assert.Equal(3, PlayingActor.GetPlayingZalronixTeamBehaviours().Count);

			ClearMonstersAndShoot();
			// Clearing the second stage shows the final toast, returns to the lobby, and records
			// stage "2" as the latest history.
			Assert.True(TestGame.WaitUntil(() => TestGame.Open<PpToast>()?.mText.text.StartsWith("모든 스테이지를 클리어했습니다.") == true));
			Assert.True(TestGame.WaitUntil(() => AppLogic.Instance.GetLobbyUiTransform().gameObject.activeSelf));
			Assert.Equal("2", PlayerInfo.Instance.GetLatelyHistories().mHistories[0].mStage);
			Assert.True(FrameDriver.Errors.Count == 0, string.Join("\n", FrameDriver.Errors));
		}

		/// <summary>
		/// Kills all heroes but the first, then shoots it downward, and waits until the continue
		/// popup opens.
		/// </summary>
		static void LoseStage()
		{
			foreach (ZalronixTeamBehaviour hero in PlayingActor.GetPlayingZalronixTeamBehaviours().Skip(1)) hero.SetDead();
			ActorBehaviour last = PlayingActor.GetPlayingZalronixTeamBehaviours()[0];
			TestGame.Shoot(last, last.transform.position + Vector3.down * 100f);
			Assert.True(TestGame.WaitUntil(() => TestGame.Open<PpContinue>() != null));
		}

		[Fact]
		public void LostStageOffersContinueThenGameOverAndKeepsExperienceAndRecord()
		{
			TestGame.StartStage();
			// Ad show requests are summed before the loss so the test can assert that losing
			// requests at least one interstitial.
			int interstitials = InterstitialAd.Created.Sum(ad => ad.ShowRequests);
			TestGame.Shoot(TestGame.Actor(EActorType.Zalronix), TestGame.Actor(EActorType.Thief));
			Assert.True(TestGame.WaitUntil(() => Status(EGameStatus.ZalronixTurn)));
			int score = GameStatus.GetStageScore();
			int experience = PlayerInfo.Instance.GetExperience(EActorType.Zalronix);

			LoseStage();
			Assert.Equal("이어하기 알 부활", TestGame.Open<PpContinue>().mTitle.text);
			Assert.True(interstitials < InterstitialAd.Created.Sum(ad => ad.ShowRequests));
			// Cancelling continue opens game over. StartStage set the hero to level 1, so gaining
			// the stage score as experience must raise its level above 1.
			TestGame.Run("click ButtonCancel");

			PpGameOver gameOver = TestGame.Open<PpGameOver>();
			Assert.NotNull(gameOver);
			Assert.Equal(score.ToString(), gameOver.mScore.text);
			Assert.Equal(experience + score, PlayerInfo.Instance.GetExperience(EActorType.Zalronix));
			Assert.True(1 < PlayerInfo.Instance.GetLevel(EActorType.Zalronix));
			Assert.Equal(score.ToString(), PlayerInfo.Instance.GetLatelyHistories().mHistories[0].mScore);

			TestGame.Run("click ButtonExit", "wait 1");
			Assert.True(AppLogic.Instance.GetLobbyUiTransform().gameObject.activeSelf);
			Assert.Empty(FrameDriver.Errors);
		}

		[Fact]
		public void ContinueBuysBackTheChosenEggsForDimonAndALaterLossGrantsItsScoreOnce()
		{
			TestGame.StartStage();
			TestGame.Shoot(TestGame.Actor(EActorType.Zalronix), TestGame.Actor(EActorType.Thief));
			Assert.True(TestGame.WaitUntil(() => Status(EGameStatus.ZalronixTurn)));
			LoseStage();
			// Sets dimon to exactly 3 by adding the difference. For example, holding 5 adds -2.
			PlayerInfo.Instance.IncreaseDimon(3 - PlayerInfo.Instance.GetDimon());

			// Purchasing with no egg chosen only shows a toast. After choosing EggBoxes0, the
			// purchase costs all 3 dimon and revives only the first chosen hero.
			TestGame.Run("click ButtonPurchase");
			Assert.Equal("부활시킬 캐릭터를 선택하세요.", TestGame.Open<PpToast>().mText.text);
			TestGame.Run("click EggBoxes0", "click ButtonPurchase");

			Assert.Equal(0, PlayerInfo.Instance.GetDimon());
			Assert.Null(TestGame.Open<PpContinue>());
			Assert.True(TestGame.WaitUntil(() => Status(EGameStatus.ZalronixTurn)));
			Assert.Equal(PlayerInfo.Instance.GetChoicedActors()[0], PlayingActor.GetPlayingZalronixTeamBehaviours().Single().ActorType);

			int experience = PlayerInfo.Instance.GetExperience(EActorType.Zalronix);
			LoseStage();
			// The second loss adds the stage score to experience exactly once.
			Assert.Equal(experience + GameStatus.GetStageScore(), PlayerInfo.Instance.GetExperience(EActorType.Zalronix));
		}

		[Fact]
		public void PauseStopsTimeAndItsButtonsContinueReplayOrGiveUp()
		{
			TestGame.StartStage();
			// Pausing sets time scale to 0. The Music02 toggle switches the first audio clip to
			// M02, and continue restores time scale 1.
			TestGame.Run("click PauseButton");
			Assert.NotNull(TestGame.Open<PpPause>());
			Assert.Equal(0f, Time.timeScale);
			TestGame.Run("toggle Music02 on");
			Assert.Equal("M02", AppLogic.Instance.GetComponents<AudioSource>()[0].clip.name);
			TestGame.Run("click ButtonContinue");
			Assert.Equal(1f, Time.timeScale);

			TestGame.Actor(EActorType.Thief).SetDead();
			// After waiting 2 seconds, escape opens the pause popup. Replay then brings back the
			// heroes' turn with two thieves counted.
			TestGame.Run("wait 2", "key escape");
			Assert.NotNull(TestGame.Open<PpPause>());
			TestGame.Run("click ButtonReplay");
			Assert.True(TestGame.WaitUntil(() => Status(EGameStatus.ZalronixTurn)));
			Assert.Equal(2, PlayingActor.GetActorCount(EActorType.Thief));

			// Giving up from pause reaches the lobby within a second.
			TestGame.Run("click PauseButton", "click ButtonGameOver", "wait 1");
			Assert.True(AppLogic.Instance.GetLobbyUiTransform().gameObject.activeSelf);
			Assert.Empty(FrameDriver.Errors);
		}
	}
}
