/*
 * Each hero skill is checked by starting a stage with that hero and two other heroes and placing
 * the thief where that type's upward launch reaches it. The mate's health and gauge are set to
 * known values, and the hero's gauge is filled. The test then drags the hero, waits until the
 * monsters' turn, and asserts the effect for that type. Two further tests check that Zalronix's
 * skill is not stopped by a plain collider, and that the face button does not fail in a second
 * game.
 */
using UnityEngine;
using Xunit;

namespace Dart.GameApp.Tests
{
	/// <summary>A hero whose gauge is full fires its skill when launched, each as its behaviour says.</summary>
	public class SkillTests
	{
		[Theory]
		[InlineData(EActorType.Zalronix, -90f, 20f)]
		[InlineData(EActorType.Uto, -90f, 20f)]
		[InlineData(EActorType.Nora, 200f, 300f)]
		[InlineData(EActorType.Jaymi, -140f, -110f)]
		[InlineData(EActorType.Jjong, 200f, 300f)]
		[InlineData(EActorType.Erai, -90f, 20f)]
		[InlineData(EActorType.Bimpi, 200f, 300f)]
		[InlineData(EActorType.Shoun, -90f, 20f)]
		public void FullGaugeFiresTheHerosSkill(EActorType type, float thiefX, float thiefY)
		{
			// Keeps the three heroes distinct. For example, Jjong gives Jjong, Uto, Nora, and Nora
			// gives Nora, Uto, Zalronix.
			EActorType mateType = type == EActorType.Uto ? EActorType.Zalronix : EActorType.Uto;
			TestGame.StartStage(new[] { type, mateType, type == EActorType.Nora ? EActorType.Zalronix : EActorType.Nora });
			ZalronixTeamBehaviour hero = TestGame.Actor(type) as ZalronixTeamBehaviour;
			ZalronixTeamBehaviour mate = TestGame.Actor(mateType) as ZalronixTeamBehaviour;
			MonsterBehaviour thief = TestGame.Actor(EActorType.Thief) as MonsterBehaviour;
			thief.transform.position = new Vector3(thiefX, thiefY, 0f);
			// Health of 100 lets Nora's heal show as full health. A zero gauge lets Jjong's fill
			// be measured from nothing.
			mate.SetCurrentHealth(100f);
			mate.SetSkillAmount(0f);
			// Erai's mate is moved to a known spot so that any change in its position can be
			// asserted.
			if (type == EActorType.Erai) mate.transform.position = new Vector3(-250f, -40f, 0f);
			Vector3 mateStart = mate.transform.position;
			hero.SetSkillAmount(hero.mFullSkillAmount);
			// Drag and skill energy are read before launch because the Bimpi and Uto checks
			// compare against them.
			float drag = hero.GetComponent<Rigidbody2D>().drag;
			float energy = DataManager.ZalronixTeamInfo.GetActorSkill(type, 0);

			TestGame.Run("wait 2");
			// Jaymi gets a 60 pull instead of 40, matching its lower thief position.
			TestGame.Shoot(hero, hero.transform.position + Vector3.up * 100f, type == EActorType.Jaymi ? 60f : 40f);
			Assert.True(hero.IsSkillWorkingTime());
			Assert.True(TestGame.WaitUntil(() => GameStatus.IsMyTurn(ETeamType.TeamMonster)));

			switch (type)
			{
				case EActorType.Zalronix: Assert.Equal(75f, thief.GetCurrentHealth()); break;
				// The thief starts at 150. If energy were 0.5, the expected health would be 150 -
				// 75 = 75, compared to one decimal place.
				case EActorType.Uto: Assert.Equal(150f - 150f * energy, thief.GetCurrentHealth(), 1); break;
				case EActorType.Nora: Assert.Equal(mate.Health, mate.GetCurrentHealth()); break;
				case EActorType.Jaymi: Assert.True(thief.IsIced()); break;
				// From an empty gauge, the mate should reach 40% of full. For example, a full
				// gauge of 100 gives 40.
				case EActorType.Jjong: Assert.Equal(mate.mFullSkillAmount * 0.4f, mate.GetSkillAmount(), 1); break;
				case EActorType.Erai:
					Assert.NotEqual(mateStart, mate.transform.position);
					Assert.Equal(new Vector3(thiefX, thiefY, 0f), thief.transform.position);
					break;
				// Drag is multiplied by 1000 times energy. For example, drag 1 with energy 0.002
				// gives 2.
				case EActorType.Bimpi: Assert.Equal(drag * 1000f * energy, hero.GetComponent<Rigidbody2D>().drag, 1); break;
				// Shoun's damage may land after the turn passes, so the test waits up to 5 more
				// seconds.
				case EActorType.Shoun: Assert.True(TestGame.WaitUntil(() => thief.GetCurrentHealth() < 150f, 5f)); break;
			}
			// FrameDriver.Errors collects errors raised during frames, and the message lists them
			// all.
			Assert.True(FrameDriver.Errors.Count == 0, string.Join("\n", FrameDriver.Errors));
		}

		[Fact]
		public void ZalronixGhostFliesPastAColliderWithoutAnActor()
		{
			TestGame.StartStage();
			ZalronixTeamBehaviour hero = TestGame.Actor(EActorType.Zalronix) as ZalronixTeamBehaviour;
			MonsterBehaviour thief = TestGame.Actor(EActorType.Thief) as MonsterBehaviour;
			// The thief sits at the same spot as in the Zalronix theory case, so reaching the same
			// 75 shows the wall placed on the way did not stop the hero.
			thief.transform.position = new Vector3(-90f, 20f, 0f);
			GameObject wall = new GameObject("Wall");
			wall.AddComponent<BoxCollider2D>().size = new Vector2(20f, 20f);
			wall.transform.position = new Vector3(-140f, -150f, 0f);
			hero.SetSkillAmount(hero.mFullSkillAmount);

			TestGame.Run("wait 2");
			TestGame.Shoot(hero, hero.transform.position + Vector3.up * 100f, 40f);
			Assert.True(TestGame.WaitUntil(() => GameStatus.IsMyTurn(ETeamType.TeamMonster)));
			// The game is shared by every test in the process, so the wall is removed before it
			// can affect later tests.
			Object.Destroy(wall);
			Assert.Equal(75f, thief.GetCurrentHealth());
			Assert.True(FrameDriver.Errors.Count == 0, string.Join("\n", FrameDriver.Errors));
		}

		[Fact]
		public void FaceButtonInALaterGameBeforeAHeroIsTouchedDoesNothing()
		{
			TestGame.StartStage();
			// Starting twice gives a later game, and the face button is clicked there before any
			// hero is dragged.
			TestGame.StartStage();
			TestGame.Run("click ActorFaceButton");
			Assert.Empty(FrameDriver.Errors);
		}
	}
}
