using UnityEngine;

namespace Dart.GameApp {
	// 공격할 몬스터와 방어할 틴보 한 쌍
	public class Couple {
		public MonsterBehaviour mAttackBehaviour;
		public ZalronixTeamBehaviour mDefenseBehaviour;
		// 몬스터에서 틴보로 향하는 방향(정규화)
		public Vector2 mDirection;
		public float mDistance;
		// 가로막는 것 없이 바로 맞출 수 있는지
		public bool mEnableDirectShot;

		public Couple(MonsterBehaviour attacker, ZalronixTeamBehaviour defender) {
			mAttackBehaviour = attacker;
			mDefenseBehaviour = defender;
			// Both ends use localPosition, and mDistance is the straight line between them. For
			// example, (0,0) to (3,4) gives a distance of 5 and a direction of (0.6,0.8).
			Vector2 from = attacker.transform.localPosition;
			Vector2 to = defender.transform.localPosition;
			mDirection = (to - from).normalized;
			mDistance = Vector2.Distance(from, to);
		}
	}
}
