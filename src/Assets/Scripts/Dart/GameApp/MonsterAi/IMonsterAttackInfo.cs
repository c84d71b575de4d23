namespace Dart.GameApp {
	// MonsterAi 가 공격할 몬스터와 힘을 정하면 알려줌
	public interface IMonsterAttackInfo {
		/// <summary>
		/// Every search reuses the same CandidateAttack instance and overwrites it.
		/// </summary>
		void MonsterAttackInfo(CandidateAttack attackInfo);
		// 공격할 몬스터가 없을 때
		void CancelMonsterAttack();
	}
}
