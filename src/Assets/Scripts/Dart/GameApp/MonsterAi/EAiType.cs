namespace Dart.GameApp {
	// MonsterAi 의 Ai 목록 순서(Ai1 = 0)
	public enum EAiType {
		/// <summary>
		/// The int value indexes MonsterAi's Ai list, so a new member must go at the end, in step
		/// with InitAi.
		/// </summary>
		Ai1,
		Ai2,
		Ai3,
		Ai4,
		Ai5,
		Ai6,
		Ai7,
		Ai8,
		Ai9
	}
}
