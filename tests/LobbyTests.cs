using System;
using System.Linq;
using Dart.Social;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Dart.GameApp.Tests
{
	/// <summary>The intro, the lobby and the popups it opens.</summary>
	public class LobbyTests
	{
		/// <summary>
		/// The first AudioSource on AppLogic plays the music.
		/// </summary>
		static AudioSource Music => AppLogic.Instance.GetComponents<AudioSource>()[0];

		static void SetMoney(int coins, int dimon)
		{
			PlayerInfo.Instance.IncreaseCoin(coins - PlayerInfo.Instance.GetCoin());
			PlayerInfo.Instance.IncreaseDimon(dimon - PlayerInfo.Instance.GetDimon());
		}

		/// <summary>
		/// A button counts as shown only when TestGame.Button finds it.
		/// </summary>
		static bool Shown(string name) => TestGame.Button(name) != null;

		[Fact]
		public void IntroAppliesSavedSettingsAndATapOpensTheLobby()
		{
			TestGame.Lobby();
			PlayerInfo.Instance.SetMusicOnOff(false);
			// GoIntro reads the saved music switch, so the music stays off here and plays on the
			// next call.
			AppLogic.Instance.GoIntro();
			Assert.False(Music.isPlaying);

			PlayerInfo.Instance.SetMusicOnOff(true);
			AppLogic.Instance.GoIntro();
			Assert.True(Music.isPlaying);
			Assert.Equal("Bgm", Music.clip.name);

			TestGame.Run("click GameStartButton");
			Assert.False(AppLogic.Instance.GetIntroUiTransform().gameObject.activeSelf);
			Assert.True(AppLogic.Instance.GetLobbyUiTransform().gameObject.activeSelf);
		}

		[Fact]
		public void BackKeyOpensTheExitPopupOrItsFacebookFormAfterANewBest()
		{
			TestGame.Lobby();
			// No new best level, so the first escape gives the plain exit popup.
			PlayerInfo.Instance.mBestLevel = 1;
			PlayerInfo.Instance.mRenewalBestLevel = false;
			TestGame.Run("key escape");
			Assert.NotNull(TestGame.Open<PpExit>());
			TestGame.Run("click ButtonCancel");
			Assert.Null(TestGame.Open<PpExit>());

			// A game saved at stage 2 raises the best level to 2, which switches the exit popup to
			// its facebook form.
			PlayerInfo.Instance.SetHistories("500", "2");
			TestGame.Run("key escape");
			Assert.Contains("최고레벨(2)", TestGame.Open<PpExitWithFacebook>().mTxtDescription.text);
		}

		[Fact]
		public void LobbyShowsTheTeamSwapsHeroesAndOpensTheirDetails()
		{
			TestGame.Lobby();
			PlayerInfo.Instance.SetChoicedActors(new[] { EActorType.Zalronix, EActorType.Uto, EActorType.Nora });
			PlayerInfo.Instance.ForceSetLevel(EActorType.Uto, 3);
			SetMoney(40, 12);
			// The labels are redrawn only by RefreshPage, after setting the team, level and money
			// directly.
			AppLogic.Instance.RefreshPage();
			Assert.Equal("Lv-3. Uto", TestGame.Text("ImageHeroFace2"));
			Assert.Equal("12", TestGame.Text("ButtonPlusDimon"));
			Assert.Equal("40", TestGame.Text("ButtonPlusCoin"));
			Assert.Equal(PlayerInfo.Instance.ReadHeart().ToString(), TestGame.Text("ButtonPlusHeart"));

			// The second swap button swaps slots two and three, Uto and Nora.
			TestGame.Run("click ButtonHeroPositionChange2");
			Assert.Equal(new[] { EActorType.Zalronix, EActorType.Nora, EActorType.Uto }, PlayerInfo.Instance.GetChoicedActors());
			Assert.Equal("Lv-3. Uto", TestGame.Text("ImageHeroFace3"));

			TestGame.Run("click ButtonHeroInfo3");
			Assert.Equal("우토", TestGame.Open<PpEggDetail>().mActorName.text);
			int capacity = PlayerInfo.Instance.GetCapacity(EActorType.Uto);
			// Level up then reinforcement: the level goes from 3 to 4 and the capacity rises by
			// one.
			TestGame.Run("click ButtonLevelUp", "click ButtonReinforcement");
			Assert.Equal(4, PlayerInfo.Instance.GetLevel(EActorType.Uto));
			Assert.Equal(capacity + 1, PlayerInfo.Instance.GetCapacity(EActorType.Uto));
		}

		[Fact]
		public void GameStartSpendsAHeartOrOffersTheHeartStore()
		{
			TestGame.Lobby();
			PlayerInfo.Instance.WriteHeart(2);
			TestGame.Run("click ButtonGameStart");
			Assert.Equal(1, PlayerInfo.Instance.ReadHeart());
			Assert.True(AppLogic.Instance.GetGameUiTransform().gameObject.activeSelf);
			Assert.Equal("1", TestGame.Text("GameUi", "StageNumber"));

			// Second case: with no hearts the game must not start.
			TestGame.Lobby();
			PlayerInfo.Instance.WriteHeart(0);
			TestGame.Run("click ButtonGameStart");
			Assert.Equal("하트 부족", TestGame.Open<PpConfirm>().mTitle.text);
			TestGame.Run("click ButtonConfirm");
			Assert.True(TestGame.Open<PpStore>().transform.Find("SubHeart").gameObject.activeSelf);
			Assert.False(AppLogic.Instance.GetGameUiTransform().gameObject.activeSelf);
		}

		[Fact]
		public void HeartsRefillByTheTimerAndSellForDimonInTheStore()
		{
			TestGame.Lobby();
			PlayerInfo.Instance.WriteHeart(3);
			// The timer is set to have started cHeartFillSecond - 2 seconds ago, so the next heart
			// is due within 2 seconds. ApplicationPause(false) makes AppLogic read the timer as on
			// a resume.
			PlayerInfo.Instance.WriteTimerStartDate(DateTime.Now.AddSeconds(-(AppLogic.cHeartFillSecond - 2)));
			FrameDriver.ApplicationPause(false);
			int remain = AppLogic.Instance.GetRemainSec();
			Assert.InRange(remain, 0, 2);
			// The timer runs on DateTime.Now, not game time, so real time has to pass.
			System.Threading.Thread.Sleep(3500);
			TestGame.Run("wait 1");
			Assert.Equal(4, PlayerInfo.Instance.ReadHeart());
			Assert.InRange(AppLogic.Instance.GetRemainSec(), AppLogic.cHeartFillSecond - 1, AppLogic.cHeartFillSecond);

			SetMoney(0, 20);
			// The 20-heart pack costs 15 dimon: 20 dimon becomes 5 and 4 hearts become 24. The
			// 5-heart pack then takes the last 5.
			TestGame.Run("click ButtonHeart", "click ButtonBuyHeart20");
			Assert.Equal(24, PlayerInfo.Instance.ReadHeart());
			Assert.Equal(5, PlayerInfo.Instance.GetDimon());
			// Both dimon labels in the lobby must be refreshed.
			Assert.Equal(new[] { "5", "5" }, new[] { TestGame.Text("ButtonPlusDimon"), TestGame.Text("LobbyUiPanel", "DimonText") });
			TestGame.Run("click ButtonBuyHeart20");
			Assert.Equal("다이몬이 부족합니다.", TestGame.Open<PpToast>().mText.text);
			TestGame.Run("click ButtonBuyHeart5");
			Assert.Equal(29, PlayerInfo.Instance.ReadHeart());
			Assert.Equal(0, PlayerInfo.Instance.GetDimon());

			// With no ad loaded, a toast is shown and the button is disabled for about 3 seconds.
			TestGame.Run("click ButtonHeartAds");
			Assert.Equal("잠시후 다시 시도해 주세요.", TestGame.Open<PpToast>().mText.text);
			Assert.False(TestGame.Button("ButtonHeartAds").interactable);
			TestGame.Wait(3.2f);
			Assert.True(TestGame.Button("ButtonHeartAds").interactable);
		}

		[Fact]
		public void RefillTimeSpentOnTheNextHeartIsKeptAcrossResumesAndSpending()
		{
			TestGame.Lobby();
			PlayerInfo.Instance.WriteHeart(2);
			// Started cHeartFillSecond + 100 seconds ago with 2 hearts: one heart is added and 100
			// seconds already count toward the next.
			PlayerInfo.Instance.WriteTimerStartDate(DateTime.Now.AddSeconds(-(AppLogic.cHeartFillSecond + 100)));
			FrameDriver.ApplicationPause(false);
			Assert.Equal(3, PlayerInfo.Instance.ReadHeart());
			TestGame.Run("click ButtonGameStart");
			Assert.Equal(2, PlayerInfo.Instance.ReadHeart());
			AppLogic.Instance.IncreaseHeartByEvent(1);
			TestGame.Lobby();
			FrameDriver.ApplicationPause(false);
			// Spending a heart and the event heart both keep those 100 seconds. The lower bound
			// leaves 10 seconds for the test to run.
			Assert.InRange(AppLogic.Instance.GetRemainSec(), AppLogic.cHeartFillSecond - 110, AppLogic.cHeartFillSecond - 100);
		}

		[Fact]
		public void LobbyTimerCountsDownWhileHeartsAreShort()
		{
			TestGame.Lobby();
			PlayerInfo.Instance.WriteHeart(2);
			// 60 seconds into the refill with 2 hearts.
			PlayerInfo.Instance.WriteTimerStartDate(DateTime.Now.AddSeconds(-60));
			FrameDriver.ApplicationPause(false);
			AppLogic.Instance.GoLobby();
			TestGame.Run("wait 1");
			// The label shows hearts, then the minutes and seconds left. With 60 seconds spent,
			// that is 08 or 09 minutes.
			Assert.Matches("^2, 0[89]:[0-5][0-9]$", TestGame.Text("LobbyUiPanel", "HeartText"));
		}

		[Fact]
		public void LobbyNumberShowsItsDigitsInOrder()
		{
			TestGame.Lobby();
			GameObject number = new GameObject("Number");
			number.AddComponent<Button>();
			LobbyNumber lobbyNumber = number.AddComponent<LobbyNumber>();
			// A short wait lets the new component start before its value is set.
			TestGame.Wait(0.1f);
			lobbyNumber.mSourceNumber.Value = "12";
			Transform digits = number.transform.Find("numbers");
			Assert.True(digits.Find("bfont1").localPosition.x < digits.Find("bfont2").localPosition.x);
			UnityEngine.Object.Destroy(number);
		}

		[Fact]
		public void StoreOpensOnTheTabAskedForWithItsPacks()
		{
			TestGame.Lobby();
			TestGame.Run("click ButtonPlusCoin");
			PpStore store = TestGame.Open<PpStore>();
			// The coin button opens the store on the coin tab, with five coin packs.
			Assert.Equal(new[] { false, true, false, false }, new[] { "SubDimon", "SubCoin", "SubGift", "SubHeart" }.Select(t => store.transform.Find(t).gameObject.activeSelf));
			Assert.Equal(new[] { "1,000", "5,000", "11,000", "36,000", "120,000" }, store.GetComponentsInChildren<SubProductPanel>().Select(p => p.mAmount.text));

			TestGame.Run("click ButtonExit", "click ButtonDimon");
			Assert.True(TestGame.Open<PpStore>().transform.Find("SubDimon").gameObject.activeSelf);
			Assert.Equal(new[] { "10", "25", "55", "120", "400" }, store.GetComponentsInChildren<SubProductPanel>().Select(p => p.mAmount.text));
			TestGame.Run("toggle ToggleGift on");
			Assert.True(store.transform.Find("SubGift").gameObject.activeSelf);
			Assert.False(store.transform.Find("SubDimon").gameObject.activeSelf);
		}

		[Fact]
		public void ChoiceEggWantsThreeHeroesAndSellsOthersForDimon()
		{
			TestGame.Lobby();
			PlayerInfo.Instance.SetChoicedActors(new[] { EActorType.Zalronix, EActorType.Uto, EActorType.Nora });
			// Picks the last hero type among the first 8 that the player does not own. It gets
			// exactly its price, so buying it leaves 0.
			EActorType hero = Enumerable.Range(0, 8).Select(i => (EActorType)i).Last(t => !PlayerInfo.Instance.IsOwnedActor(t));
			SetMoney(0, SubChoiceEggScrollItem.mIntPrice[(int)hero]);
			// With slot three cleared only two heroes remain, so confirming is refused and the
			// popup stays.
			TestGame.Run("click ButtonCharacter", "click DeSelectButtons2", "click ButtonConfirm");
			Assert.Equal("세개의 알이 선택되어야 합니다!", TestGame.Open<PpToast>().mText.text);
			Assert.NotNull(TestGame.Open<PpChoiceEgg>());

			TestGame.Run("wait 2", "click Purhcase", "click ButtonConfirm");
			Assert.True(PlayerInfo.Instance.IsOwnedActor(hero));
			Assert.Equal(0, PlayerInfo.Instance.GetDimon());
			TestGame.Run("click Select", "click ButtonConfirm");
			Assert.Null(TestGame.Open<PpChoiceEgg>());
			// The bought hero fills the cleared third slot.
			Assert.Equal(new[] { EActorType.Zalronix, EActorType.Uto, hero }, PlayerInfo.Instance.GetChoicedActors());
		}

		[Fact]
		public void SettingSwitchesDriveTheAudioAndAreKept()
		{
			TestGame.Lobby();
			TestGame.Run("click ButtonSetting");
			Assert.Single(AppLogic.Instance.GetPopupUiTransform().GetComponentsInChildren<PpSetting>());
			TestGame.Run("toggle BackgroundMusic off", "toggle EffectSound off");
			Assert.False(PlayerInfo.Instance.GetMusicOn());
			Assert.False(PlayerInfo.Instance.GetSoundOn());
			Assert.True(Music.mute);
			TestGame.Run("toggle BackgroundMusic on", "toggle EffectSound on", "click ButtonExit");
			Assert.True(PlayerInfo.Instance.GetMusicOn());
			Assert.True(Music.isPlaying);
		}

		[Fact]
		public void RecordShowsBestTodayAndTheThreeMostRecentScores()
		{
			TestGame.Lobby();
			// Four games are saved oldest first. 900000 drops out of the recent three but stays
			// the best and today's high.
			foreach (string[] game in new[] { new[] { "900000", "1" }, new[] { "120", "1" }, new[] { "340", "2" }, new[] { "560", "1" } }) PlayerInfo.Instance.SetHistories(game[0], game[1]);
			TestGame.Run("click ButtonRecord");
			Assert.Equal(": 900000", TestGame.Text("PpRecord(Clone)", "BestHighScore"));
			Assert.Equal(": 900000", TestGame.Text("PpRecord(Clone)", "TodayHighScore"));
			Assert.Equal(new[] { ": 340", ": 560", ": 120" }, Enumerable.Range(0, 3).Select(i => TestGame.Text("PpRecord(Clone)", "Lately3Scores" + i)));
			Assert.Equal(new[] { "560", "340", "120" }, PlayerInfo.Instance.GetLatelyHistories().mHistories.Select(h => h.mScore));
		}

		[Fact]
		public void MessageBoxListsMessagesAndReceivingOneAddsItsGift()
		{
			TestGame.Lobby();
			TestGame.Run("click ButtonMessageBox");
			Assert.False(Shown("ButtonReceive"));
			TestGame.Run("click ButtonExit");

			// A Dimon message from a friend gives 10 dimon when received.
			Message.Send(new Message(new User("친구"), EMessageItemType.Dimon));
			int dimon = PlayerInfo.Instance.GetDimon();
			TestGame.Run("click ButtonMessageBox");
			Assert.Equal("친구", TestGame.Text("ScrollItem", "Name"));
			TestGame.Run("click ButtonReceive");
			Assert.Equal(dimon + 10, PlayerInfo.Instance.GetDimon());
			Assert.StartsWith("친구님 으로부터 Dimon", TestGame.Open<PpToast>().mText.text);
		}

		[Fact]
		public void LobbyButtonsOpenTheirPopupsOnce()
		{
			TestGame.Lobby();
			// Each button must open exactly one popup, and escape must close it. ButtonMarket and
			// ButtonCoin both open PpStore.
			var popups = new (string, Type)[] { ("ButtonSendHeart", typeof(PpSendHeart)), ("ButtonInviteFriend", typeof(PpInviteFriend)), ("ButtonManageEgg", typeof(PpChoiceEgg)), ("ButtonMarket", typeof(PpStore)), ("ButtonCoin", typeof(PpStore)) };
			foreach ((string button, Type popup) in popups)
			{
				TestGame.Run("click " + button);
				Assert.IsType(popup, Assert.Single(AppLogic.Instance.GetPopupUiTransform().GetComponentsInChildren<PopupPage>()));
				TestGame.Run("key escape");
				Assert.Empty(AppLogic.Instance.GetPopupUiTransform().GetComponentsInChildren<PopupPage>());
			}
		}

		[Fact]
		public void AdsShowTheBannerARewardedAdGivesAHeartAndAClosedInterstitialIsMadeAnew()
		{
			TestGame.Lobby();
			// Exactly one banner is made; it shows in the lobby and hides once a game starts.
			Assert.True(BannerView.Created.Single().IsShown);
			TestGame.Run("click ButtonGameStart");
			Assert.False(BannerView.Created.Single().IsShown);

			TestGame.Lobby();
			int hearts = PlayerInfo.Instance.ReadHeart();
			// TestLoad readies a rewarded ad; watching it gives a heart and uses the ad up.
			RewardBasedVideoAd.Instance.TestLoad();
			TestGame.Run("click ButtonHeartAds");
			Assert.Equal(hearts + 1, PlayerInfo.Instance.ReadHeart());
			Assert.False(RewardBasedVideoAd.Instance.IsLoaded());

			// Closing an interstitial must create a fresh one.
			InterstitialAd interstitial = InterstitialAd.Created.Last();
			interstitial.TestClose();
			Assert.NotSame(interstitial, InterstitialAd.Created.Last());
		}

		[Fact]
		public void BackKeyOverAToastLeavesItAndAfterItClosesTheTopPopup()
		{
			TestGame.Lobby();
			TestGame.Run("click ButtonHeroInfo1");
			// Escape with a toast over a popup closes neither of them.
			ObjectPool.Instance.ShowToast("토스트");
			TestGame.Run("key escape");
			Assert.NotNull(TestGame.Open<PpToast>());
			Assert.NotNull(TestGame.Open<PpEggDetail>());

			TestGame.Run("click ButtonExit", "click ButtonRecord");
			// After the toast has gone, escape closes the record popup.
			TestGame.Wait(2f);
			Assert.Null(TestGame.Open<PpToast>());
			TestGame.Run("key escape");
			Assert.Null(TestGame.Open<PopupPage>());
		}
	}
}
