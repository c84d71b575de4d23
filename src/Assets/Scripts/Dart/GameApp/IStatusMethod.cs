/*
 * Callbacks for each EGameStatus value except Nothing, one per state in the enum's order, so an
 * implementer supplies all fifteen.
 */
namespace Dart.GameApp {

	/// <summary>
	/// 게임 진행상태마다 실행될 메서드들(GameStatus.MakeStatusMethod 에서 등록)
	/// </summary>
	public interface IStatusMethod {
		void MakeStage();
		void ReadyComplete();

		void BeforeZalronixTurn();
		void ZalronixTurn();
		void ZalronixAttackTurn();
		void AfterZalronixTurn();

		void BeforeMonsterTurn();
		void MonsterTurn();
		void MonsterAttackTurn();
		void AfterMonsterTurn();

		void GameOver();
		void EndGame();

		void UsingItemHammer();
		void UsingItemLightning();
		void UsingItemBrokenClock();
	}
}
