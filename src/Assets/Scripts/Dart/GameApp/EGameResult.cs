namespace Dart.GameApp {

	/// <summary>
	/// 게임 종료 결과(Combat: 아직 승부가 나지 않음)
	/// </summary>
	public enum EGameResult {
		/// <summary>
		/// Combat is the first value, so a default EGameResult means the match is still undecided.
		/// </summary>
		Combat,
		ZalronixWin,
		MonsterWin
	}
}
