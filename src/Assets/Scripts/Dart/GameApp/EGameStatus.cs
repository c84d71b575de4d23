namespace Dart.GameApp {

	/// <summary>
	/// 게임 진행상태(GameStatus)
	/// * 틴보 턴, 몬스터 턴은 각각 Before ~ After 가 이어져 있어야 함(GameStatus.IsMyTurn 이 범위로 비교)
	/// </summary>
	public enum EGameStatus {
		Nothing,
		MakeStage,
		ReadyComplete,

		// 틴보 턴
		BeforeZalronixTurn,
		ZalronixTurn,
		ZalronixAttackTurn,
		AfterZalronixTurn,

		// 몬스터 턴
		BeforeMonsterTurn,
		MonsterTurn,
		MonsterAttackTurn,
		AfterMonsterTurn,

		GameOver,
		EndGame,

		// 아이템 사용
		UsingItemHammer,
		UsingItemLightning,
		UsingItemBrokenClock
	}
}
