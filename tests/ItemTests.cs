using System.Linq;
using UnityEngine;
using Xunit;

namespace Dart.GameApp.Tests
{
	/// <summary>Items and potions during the heroes' turn.</summary>
	public class ItemTests
	{
		/// <summary>
		/// Sets the stock to exactly count by passing the difference, which is negative when more
		/// is held: holding 3, Give(item, 1) passes -2.
		/// </summary>
		static void Give(EItemType item, int count) =>
			PlayerInfo.Instance.IncreaseItem(item, count - PlayerInfo.Instance.GetCount(item));

		/// <summary>
		/// Sets both balances to exact values, the same way Give does.
		/// </summary>
		static void SetMoney(int coins, int dimon)
		{
			PlayerInfo.Instance.IncreaseCoin(coins - PlayerInfo.Instance.GetCoin());
			PlayerInfo.Instance.IncreaseDimon(dimon - PlayerInfo.Instance.GetDimon());
		}

		[Fact]
		public void HammerRemovesTheTouchedObstacle()
		{
			TestGame.StartStage();
			Give(EItemType.Hammer, 1);
			ActorBehaviour wood = TestGame.Actor(EActorType.Wood);

			TestGame.Run("wait 2", "click ButtonHammer", "wait 1");
			Assert.True(GameStatus.CheckStatus(EGameStatus.UsingItemHammer));
			// A drag that starts and ends on the same point acts as a tap on the obstacle.
			TestGame.cPlayer.Drag(wood.transform.position, wood.transform.position);
			Assert.True(TestGame.WaitUntil(() => GameStatus.CheckStatus(EGameStatus.ZalronixTurn)));

			Assert.Equal(0, PlayingActor.GetObstacleCount());
			Assert.Equal(0, PlayerInfo.Instance.GetCount(EItemType.Hammer));
			// With no hammers left, the count label shows "+" instead of a number.
			Assert.Equal("+", TestGame.Text("GameUi", "ItemCountHammer"));
			Assert.Empty(FrameDriver.Errors);
		}

		[Fact]
		public void LightningStrikesEveryMonsterAndObstacle()
		{
			TestGame.StartStage();
			Give(EItemType.Lightning, 2);

			TestGame.Run("click ButtonLightning");
			Assert.True(TestGame.WaitUntil(() => GameStatus.CheckStatus(EGameStatus.ZalronixTurn)));

			Assert.All(PlayingActor.GetPlayingMonsterBehaviours(), m => Assert.Equal(75f, m.GetCurrentHealth()));
			Assert.True(TestGame.Actor(EActorType.Wood).IsDead());
			// Using lightning takes one of the two, not the whole stock.
			Assert.Equal(1, PlayerInfo.Instance.GetCount(EItemType.Lightning));
		}

		[Fact]
		public void BrokenClockSkipsTheMonstersTurn()
		{
			TestGame.StartStage();
			Give(EItemType.BrokenClock, 1);
			Vector3[] monsters = PlayingActor.GetPlayingMonsterBehaviours().Select(m => m.transform.position).ToArray();

			TestGame.Run("click ButtonBrokenClock", "wait 1");
			Assert.True(GameStatus.IsBrokenClockTime());
			ActorBehaviour hero = TestGame.Actor(EActorType.Uto);
			// Aims 100 units straight above the hero, so the turn ends without aiming at a
			// monster.
			TestGame.Shoot(hero, hero.transform.position + Vector3.up * 100f, 60f);
			Assert.True(GameStatus.CheckStatus(EGameStatus.ZalronixAttackTurn));
			Assert.True(TestGame.WaitUntil(() => GameStatus.CheckStatus(EGameStatus.ZalronixTurn)));

			// The positions match the ones taken before the turn, so the monsters never moved.
			Assert.Equal(monsters, PlayingActor.GetPlayingMonsterBehaviours().Select(m => m.transform.position).ToArray());
			Assert.Empty(GameStatus.GetMonsterAttack());
			Assert.True(TestGame.WaitUntil(() => !GameStatus.IsBrokenClockTime()));
			// Clears the clock effect this test started.
			EffectManager.StopClockEffect();
		}

		[Fact]
		public void BrokenClockLeavesAWonStageOver()
		{
			TestGame.StartStage();
			Give(EItemType.BrokenClock, 1);

			TestGame.Run("click ButtonBrokenClock", "wait 1");
			foreach (MonsterBehaviour monster in PlayingActor.GetPlayingMonsterBehaviours()) monster.SetDead();
			ActorBehaviour hero = TestGame.Actor(EActorType.Uto);
			TestGame.Shoot(hero, hero.transform.position + Vector3.up * 100f, 60f);
			Assert.True(TestGame.WaitUntil(() => GameStatus.CheckStatus(EGameStatus.GameOver)));
			// A further half second shows the game stays over and the broken clock does not start
			// another turn.
			TestGame.Wait(0.5f);
			Assert.True(GameStatus.CheckStatus(EGameStatus.GameOver));
		}

		[Fact]
		public void EmptyItemOpensTheItemStoreThatSellsForDimonOrSendsToTheDimonStore()
		{
			TestGame.StartStage();
			Give(EItemType.Hammer, 0);
			SetMoney(0, 10);

			TestGame.Run("click ButtonHammer");
			Assert.Equal("망치 구매", TestGame.Open<PpItemStore>().mTitle.text);
			// The first pack costs all 10 dimon and gives 3 hammers, and buying closes the store.
			TestGame.Run("click ButtonPurchase00", "click ButtonConfirm");
			Assert.Equal(3, PlayerInfo.Instance.GetCount(EItemType.Hammer));
			Assert.Equal(0, PlayerInfo.Instance.GetDimon());
			Assert.Null(TestGame.Open<PpItemStore>());

			Give(EItemType.Lightning, 0);
			// With 0 dimon the second pack cannot be bought. The confirm sends the player to the
			// dimon tab and no lightning is added.
			TestGame.Run("click ButtonLightning", "click ButtonPurchase01");
			Assert.Equal("다이몬 추가", TestGame.Open<PpConfirm>().mTitle.text);
			TestGame.Run("click ButtonConfirm");
			Assert.True(TestGame.Open<PpStore>().transform.Find("SubDimon").gameObject.activeSelf);
			Assert.Equal(0, PlayerInfo.Instance.GetCount(EItemType.Lightning));
		}

		[Fact]
		public void PotionButtonAppliesAPotionToTheFocusedHeroForCoins()
		{
			TestGame.StartStage();
			SetMoney(300, 0);
			ZalronixTeamBehaviour hero = TestGame.Actor(EActorType.Zalronix) as ZalronixTeamBehaviour;

			float attack = hero.AttackPower;
			TestGame.cPlayer.Drag(hero.transform.position, hero.transform.position);
			TestGame.Run("click ButtonPotion2");
			Assert.True(hero.IsPotionApplied(EPotionType.Potion2));
			Assert.Equal(0, PlayerInfo.Instance.GetCoin());
			// Potion2 raises attack by half, e.g. 40 becomes 60, checked to one decimal. It costs
			// all 300 coins.
			Assert.Equal(attack * 1.5f, hero.AttackPower, 1);
			Assert.NotEqual(0f, GameUi.Instance.mPotionButtons[(int)EPotionType.Potion5].mPotionEffect.mImage.color.a);

			TestGame.Run("click ButtonPotion3");
			// With 0 coins left, a second potion is refused with a toast.
			Assert.False(hero.IsPotionApplied(EPotionType.Potion3));
			Assert.Equal("코인이 부족합니다.", TestGame.Open<PpToast>().mText.text);

			TestGame.Shoot(hero, TestGame.Actor(EActorType.Thief));
			Assert.True(GameStatus.CheckStatus(EGameStatus.ZalronixAttackTurn));
			// The potion still holds during the hero's own attack.
			Assert.Equal(attack * 1.5f, hero.AttackPower, 1);
			Assert.True(TestGame.WaitUntil(() => GameStatus.CheckStatus(EGameStatus.ZalronixTurn)));
		}

		[Fact]
		public void ItemShopSellsAPotionToTheHeroPickedOrRefuses()
		{
			TestGame.StartStage();
			SetMoney(300, 0);

			TestGame.Run("wait 2", "click ItemShop");
			// The shop stops time until a hero is picked.
			Assert.Equal(0f, Time.timeScale);
			TestGame.Run("click PurchaseButton");
			Assert.Null(TestGame.Open<PpItemShop>());
			// Purchase closes the shop and holds the potion until a hero is tapped. ActorInfo1 is
			// Uto in the default team.
			Assert.Equal(EPotionType.Potion1, AppLogic.Instance.CurrentPurchasePotion);
			TestGame.Run("click ActorInfo1");
			Assert.True((TestGame.Actor(EActorType.Uto) as ZalronixTeamBehaviour).IsPotionApplied(EPotionType.Potion1));
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(1, PlayerInfo.Instance.GetPotionPurchaseCount());

			TestGame.Run("click ItemShop", "click >NaviButton", "click PurchaseButton");
			Assert.NotNull(TestGame.Open<PpPurchasePotion>());
			// The second try opens PpPurchasePotion and sells nothing, so the count stays at 1.
			Assert.Equal(1, PlayerInfo.Instance.GetPotionPurchaseCount());
			Assert.Empty(FrameDriver.Errors);
		}

		[Fact]
		public void SelectionMarkBobsFromItsPlaceEachTimeItIsShown()
		{
			TestGame.StartStage();
			SetMoney(600, 0);
			Transform mark = GameUi.Instance.mActorInfos[0].mSelectionMark.transform;
			Vector3 rest = mark.localPosition;

			TestGame.Run("wait 2", "click ItemShop", "click PurchaseButton", "wait 0.8", "click ActorInfo1");
			TestGame.Run("click ItemShop", "click PurchaseButton", "wait 0.5");
			// Shown a second time, the mark bobs within 20 units below its rest place, not from
			// where the first showing left it.
			Assert.InRange(mark.localPosition.y, rest.y - 20f, rest.y);
			TestGame.Run("click ActorInfo1");
		}
	}
}
