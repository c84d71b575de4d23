using System.Collections.Generic; // for List<T>
using Dart.Utility; // for Miscellaneous

namespace Dart.GameApp {

	/// <summary>
	/// * 게임의 상태 변화(턴제 RPG에서 최고 목표는 상대방보다 빠르게 턴을 돌리는 것이다)
	/// </summary>
	public class GameStatus {

		// 내 게임 진행상태
		private static EGameStatus sStatus;
		// 게임이 할 일들
		private delegate void StatusMethod();
		/// <summary>
		/// Filled only by MakeStatusMethod. Until then, ChangeStatus throws KeyNotFoundException
		/// for every status, Nothing included. A second MakeStatusMethod call throws
		/// ArgumentException on the first duplicate Add, so it must run exactly once.
		/// </summary>
		private static readonly IDictionary<EGameStatus, StatusMethod> cStatusMethod = new Dictionary<EGameStatus, StatusMethod>();
		// 최근 공격 받은 몬스터(원한을 산 순서대로 리스트 구성)
		private static readonly List<MonsterBehaviour> cBeatenMonster = new List<MonsterBehaviour>();
		// 최근 공격한 몬스터(복수를 당한 순서대로 리스트 구성)
		private static readonly List<MonsterBehaviour> cMonsterAttack = new List<MonsterBehaviour>();
		// 내 게임 진행상태가 실행될 메서드들을 넣어줌
		private static IStatusMethod sStatusMethod;
		// 현재 시공시계 아이템 사용중?!
		private static bool sIsBrokenClockTime;
		// 게임 종료 결과
		private static EGameResult sResult;
		// 스테이지 점수
		private static int sStageScore;
		// 턴에서 획득한 점수(턴이 진행될 때마다 턴점수 0으로 만들어줌)
		private static int sTurnScore;
		// 스테이지, 턴에서 획득한 코인(턴이 진행될 때마다 코인 0으로 만들어줌)
		private static int sCoin;
		// 정틴보에게 공격당해서 죽은 한방에 보내진 몬스터들의 숫자
		private static int sOneShotDeadCount;
		private static int sCurrentStageScore;
		private static int sLastStageScore;

		// 마지막으로 공격한 틴보(최근 공격한 몬스터(복수를 당한 순서대로 리스트 구성) 때문에..)
		private static ZalronixTeamBehaviour sZalronixAttack;

		/// <summary>
		/// * 게임상태(상황)에 맞는 플레이어, 몬스터의 메서드(이벤트)를 만들어준다
		/// * MakeStatusMethod가 게임 초반에 호출되서 cStatusMethod에 메서드(이벤트)가 등록된다
		/// </summary>
		public static void MakeStatusMethod(IStatusMethod iMethod) {
			GameStatus.sStatusMethod = iMethod;
			// 정지(준비) 상태임을 기술
			cStatusMethod.Add(EGameStatus.Nothing, () => { });
			// 스테이지 이벤트(박스, 빈 상자, 돌상자 이벤트 처리)를 열 때 MakeStage를 호출해 준다
			cStatusMethod.Add(EGameStatus.MakeStage, iMethod.MakeStage);
			// 스테이지 초기 준비가 완료됨을 기술
			cStatusMethod.Add(EGameStatus.ReadyComplete, iMethod.ReadyComplete);
			// 틴보 턴 시작 준비 시 발생됨을 기술
			cStatusMethod.Add(EGameStatus.BeforeZalronixTurn, iMethod.BeforeZalronixTurn);
			// 틴보가 물약, 스킬, 아이템을 사용이가 가능할 때 ZalronixTurn를 호출 해줌
			cStatusMethod.Add(EGameStatus.ZalronixTurn, iMethod.ZalronixTurn);
			// 틴보 턴 시작 시 발생함을 기술
			cStatusMethod.Add(EGameStatus.ZalronixAttackTurn, iMethod.ZalronixAttackTurn);
			// 틴보 턴 종료 시 발생함을 기술
			cStatusMethod.Add(EGameStatus.AfterZalronixTurn, iMethod.AfterZalronixTurn);
			// 몬스터 턴 시작 준비 시 발생됨을 기술
			cStatusMethod.Add(EGameStatus.BeforeMonsterTurn, BeforeMonsterTurn);
			// 몬스터 턴일 때 호출되는 메서드
			cStatusMethod.Add(EGameStatus.MonsterTurn, iMethod.MonsterTurn);
			// 몬스터 턴 시작 시 발생함을 기술
			cStatusMethod.Add(EGameStatus.MonsterAttackTurn, iMethod.MonsterAttackTurn);
			// 몬스터 턴 종료 시 발생함을 기술
			cStatusMethod.Add(EGameStatus.AfterMonsterTurn, AfterMonsterTurn);
			// 게임 오버 시 호출
			cStatusMethod.Add(EGameStatus.GameOver, iMethod.GameOver);
			// 게임 끝났음을 기술
			cStatusMethod.Add(EGameStatus.EndGame, iMethod.EndGame);
			// UsingItemHammer를 호출해 줌
			cStatusMethod.Add(EGameStatus.UsingItemHammer, iMethod.UsingItemHammer);
			// UsingItemLightning를 호출해 줌
			cStatusMethod.Add(EGameStatus.UsingItemLightning, iMethod.UsingItemLightning);
			// UsingItemBrokenClock를 호출해 줌
			cStatusMethod.Add(EGameStatus.UsingItemBrokenClock, iMethod.UsingItemBrokenClock);
			// 정지(준비) 상태로 시작
			ChangeStatus(EGameStatus.Nothing);
		}

		/// <summary>
		/// 몬스터 턴 초기 준비 메서드
		/// </summary>
		private static void BeforeMonsterTurn() {
			// Reads sStatusMethod each time it is called instead of binding the delegate at
			// registration like the other entries.
			sStatusMethod.BeforeMonsterTurn();
		}

		/// <summary>
		/// 몬스터 턴 종료
		/// </summary>
		private static void AfterMonsterTurn() {
			sStatusMethod.AfterMonsterTurn();
		}

		/// <summary>
		/// 게임 현재 상태를 바꾸고 해당 상태에서 실행할 함수 호출
		/// </summary>
		/// <param name="newStatus">새로운 게임 상태(보통 다음턴이 되는 경우가 주를 이룰것입니다.)</param>
		public static void ChangeStatus(EGameStatus newStatus) {
			// The status is stored before its handler runs, so the handler already sees
			// CheckStatus(newStatus) as true. A handler may call ChangeStatus again. The nested
			// call then finishes first, so after this call returns sStatus can already differ from
			// newStatus.
			sStatus = newStatus;
			// Throws KeyNotFoundException for any status that was not registered in
			// MakeStatusMethod.
			StatusMethod method = cStatusMethod[newStatus];
			method();
		}

		/// <summary>
		/// 게임 현재 상태가 이 상태인지?!
		/// </summary>
		/// <param name="status">체크해볼 상태</param>
		/// <returns>현재 상태 == status</returns>
		public static bool CheckStatus(EGameStatus status) {
			return sStatus == status;
		}

		/// <summary>
		/// 상태 조회
		/// </summary>
		/// <returns>게임 현재 상태</returns>
		public static EGameStatus GetGameStatus() {
			return sStatus;
		}

		/// <summary>
		/// * 한 게임이 종료되면 발생(한 스테이지 종료, 한판 승부 결론남, 승패 여부 등이 결정되면 호출)
		/// </summary>
		public static void Reset() {
			// 게임 진행 상태를 초기 상태로 만듬
			ChangeStatus(EGameStatus.Nothing);
			// 한 게임 얻은 스테이지, 턴 점수를 초기화
			sStageScore = sTurnScore = 0;
			// 코인 리셋
			sCoin = 0;
			// 몬스터 에이아이 리셋
			InitMonsterAi();
		}

		/// <summary>
		/// 시공시계 사용시
		/// </summary>
		/// <param name="state">시간이 씹힘과 동시에 true</param>
		public static void SetBrokenClockTime(bool state) {
			sIsBrokenClockTime = state;
		}

		/// <summary>
		/// 시공시계 아이템 사용 중?!
		/// </summary>
		public static bool IsBrokenClockTime() {
			return sIsBrokenClockTime;
		}

		/// <summary>
		/// * 물약 사용 가능 여부
		/// * 몬스터 턴 때는 기본 터치가 안되므로 몬스터 턴일때 변경해줄 필요가 없다
		/// </summary>
		/// <returns>현재 사용가능한가?!</returns>
		public static bool IsCanUsePotion() {
			return GameStatus.sStatus == EGameStatus.ZalronixTurn;
		}

		/// <summary>
		/// * 바로 가능한가? - 아이템을 사용할 수 있는지 여부
		/// * 시공시계를 사용중이면 하지 못함
		/// </summary>
		public static bool IsCanUseItem() {
			// Potions and skills only need ZalronixTurn, while items are also blocked while the
			// broken clock is active.
			return ((GameStatus.sStatus == EGameStatus.ZalronixTurn) && (false == IsBrokenClockTime()));
		}

		/// <summary>
		/// 틴보가 스킬을 사용 할 수 있는지?!
		/// </summary>
		/// <returns>지금 틴보인가?!</returns>
		public static bool IsCanUseSkill() {
			return GameStatus.sStatus == EGameStatus.ZalronixTurn;
		}

		/// <summary>
		/// 지금 틴보가 공격할 차례인가?!
		/// </summary>
		/// <returns>현재 공격차례인가?!</returns>
		public static bool IsZalronixAttack() {
			return GameStatus.sStatus == EGameStatus.ZalronixAttackTurn;
		}

		/// <summary>
		/// 이 팀이 공격 차례인가?!
		/// </summary>
		/// <param name="teamType">체크 할 팀</param>
		/// <returns>이 팀이 공격 차례인가?!</returns>
		public static bool IsMyAttack(ETeamType teamType) {
			// Team types without a case fall through and return false. The same applies to
			// IsMyTurn, IsMyBeforeTurn and IsMyAfterTurn.
			bool result = false;

			switch (teamType) {
				case ETeamType.TeamZalronix:
					result = (GameStatus.sStatus == EGameStatus.ZalronixAttackTurn);
					break;

				case ETeamType.TeamMonster:
					result = (GameStatus.sStatus == EGameStatus.MonsterAttackTurn);
					break;
			}

			return result;
		}

		/// <summary>
		/// 이 팀의 차례인가?!
		/// </summary>
		/// <param name="teamType">체크 할 팀</param>
		/// <returns>이 팀의 차례인가?!</returns>
		public static bool IsMyTurn(ETeamType teamType) {
			bool result = false;

			switch (teamType) {
				case ETeamType.TeamZalronix:
					// 틴보가 움직일 수 있는 상태인가?!
					result = ((EGameStatus.BeforeZalronixTurn <= sStatus) &&
						(sStatus <= EGameStatus.AfterZalronixTurn));
					break;

				case ETeamType.TeamMonster:
					// 몬스터가 움직일 수 있는 상태인가?!
					result = ((EGameStatus.BeforeMonsterTurn <= sStatus) &&
						(sStatus <= EGameStatus.AfterMonsterTurn));
					break;
			}

			return result;
		}

		/// <summary>
		/// 반대쪽 팀이 공격 중인가?!
		/// </summary>
		/// <param name="teamType">상대를 체크 할 팀</param>
		/// <returns>반대쪽 팀이 공격 중인가?!</returns>
		public static bool IsEnemeyAttack(ETeamType teamType) {
			// True only while some team is in its attack status and that team is not teamType. For
			// a team type the switch does not handle, it is true whenever either team attacks.
			return (false == IsMyAttack(teamType)) && (IsMyAttack(ETeamType.TeamZalronix) || IsMyAttack(ETeamType.TeamMonster));
		}

		/// <summary>
		/// 이 팀의 턴 준비 상태인가?!
		/// </summary>
		/// <param name="teamType">체크 할 팀</param>
		/// <returns>이 팀의 턴 준비 상태인가?!</returns>
		public static bool IsMyBeforeTurn(ETeamType teamType) {
			bool result = false;

			switch (teamType) {
				case ETeamType.TeamZalronix:
					result = (GameStatus.sStatus == EGameStatus.BeforeZalronixTurn);
					break;

				case ETeamType.TeamMonster:
					result = (GameStatus.sStatus == EGameStatus.BeforeMonsterTurn);
					break;
			}

			return result;
		}

		/// <summary>
		/// 이 팀의 턴 종료 상태인가?!
		/// </summary>
		/// <param name="teamType">체크 할 팀</param>
		/// <returns>이 팀의 턴 종료 상태인가?!</returns>
		public static bool IsMyAfterTurn(ETeamType teamType) {
			bool result = false;

			switch (teamType) {
				case ETeamType.TeamZalronix:
					result = (GameStatus.sStatus == EGameStatus.AfterZalronixTurn);
					break;

				case ETeamType.TeamMonster:
					result = (GameStatus.sStatus == EGameStatus.AfterMonsterTurn);
					break;
			}

			return result;
		}

		/// <summary>
		/// 게임 결과를 알려줌
		/// </summary>
		public static EGameResult GetGameResult() {
			return sResult;
		}

		/// <summary>
		/// 승리했니?!
		/// </summary>
		public static bool IsVictory() {
			return (EGameResult.ZalronixWin == sResult);
		}

		/// <summary>
		/// 실패했니?!
		/// </summary>
		public static bool IsLose() {
			// Every result other than ZalronixWin counts as a loss, so IsVictory and IsLose are
			// always opposite.
			return (EGameResult.ZalronixWin != sResult);
		}

		/// <summary>
		/// 게임 결과
		/// </summary>
		/// <param name="result">승, 패 등의 게임 결과</param>
		public static void SetGameResult(EGameResult result) {
			sResult = result;
		}

		/// <summary>
		/// 현재 턴의 점수 추가(턴 점수는 UI에서 보여지기도 함)
		/// </summary>
		/// <param name="score">추가 혹은 차감 할 점수</param>
		public static void AddScore(int score) {
			// The score may be negative for a deduction. It changes both totals, and only
			// InitTurnScore or Reset clears the turn total.
			sStageScore += score;
			sTurnScore += score;
		}

		/// <summary>
		/// 현재 스테이지 점수 추가
		/// </summary>
		public static void AddCurrentStageScore(int score) {
			sCurrentStageScore += score;
		}

		public static int GetCurrentStageScore() {
			return sCurrentStageScore;
		}

		public static void InitCurrentStageScore() {
			sCurrentStageScore = 0;
		}

		public static void SetLastStageScore(int score) {
			sLastStageScore = score;
		}

		public static int GetLastStageScore() {
			return sLastStageScore;
		}

		public static void InitLastStageScore() {
			sLastStageScore = 0;
		}

		/// <summary>
		/// * 원샷 보수 점수
		/// </summary>
		public static int GetOneShotBonusScore() {
			// 50 points per one-shot kill, for example 3 kills give 150. Reset does not clear this
			// count, so InitOneShotCount must be called separately.
			return GetOneShotCount() * 50;
		}

		/// <summary>
		/// * 생존 보수 점수
		/// </summary>
		public static int GetAliveBonusScore() {
			int bonusScore = 0;
			// Count of playing Zalronix members: 1 gives 10, 2 gives 50, 3 gives 100. Zero or more
			// than three gives 0.
			int heroMemberCount = PlayingActor.GetPlayingZalronixTeamBehaviours().Count;

			if (heroMemberCount == 1) {
				bonusScore = 10;
			} else if (heroMemberCount == 2) {
				bonusScore = 50;
			} else if (heroMemberCount == 3) {
				bonusScore = 100;
			}

			return bonusScore;
		}

		/// <summary>
		/// 한 스테이지 점수
		/// </summary>
		public static int GetStageScore() {
			return sStageScore;
		}

		/// <summary>
		/// 턴 점수
		/// </summary>
		public static int GetTurnScore() {
			return sTurnScore;
		}

		/// <summary>
		/// 턴 점수 초기화
		/// </summary>
		public static void InitTurnScore() {
			sTurnScore = 0;
		}

		/// <summary>
		/// *원샷 보수 점수를 위한 초기화
		/// </summary>
		public static void InitOneShotCount() {
			sOneShotDeadCount = 0;
		}

		/// <summary>
		/// * 몬스터가 스테이지 바닥에 떨어지면 한방에 보내진 몬스터 숫자 세기
		/// </summary>
		public static void IncreaseOneShotCount() {
			++sOneShotDeadCount;
		}

		/// <summary>
		/// * 한방에 보낸 몬스터 숫자 세기
		/// </summary>
		public static int GetOneShotCount() {
			return sOneShotDeadCount;
		}

		/// <summary>
		/// * 보유 코인 획득
		/// </summary>
		/// <param name="coin">몬스터로 부터 획득한 코인</param>
		public static void AddTemporaryCoin(int coin) {
			sCoin += coin;
		}

		/// <summary>
		/// * 획득한 코인 초기화
		/// </summary>
		public static void RemoveTemporaryCoin() {
			GameStatus.sCoin = 0;
		}

		/// <summary>
		/// * 획득한 코인
		/// </summary>
		public static int GetTemporaryCoin() {
			return sCoin;
		}

		/**
		 * 몬스터 어그로는 몬스터가 한번 공격 받으면 계속 쫒아오는 시스템
		 */
		private static void InitMonsterAi() {
			// Clears both aggro orders and the last attacker together, so that none of them refers
			// to a previous game.
			cBeatenMonster.Clear();
			cMonsterAttack.Clear();
			sZalronixAttack = null;
		}

		// 공격 받은 몬스터를 맨 앞으로
		public static void AddBeatenMonster(MonsterBehaviour mb) {
			Miscellaneous.InsertToFirstOrMoveToFirst(cBeatenMonster, mb);
		}

		// 몬스터들의 공격 순위
		public static void AddMonsterAttack(MonsterBehaviour mb) {
			Miscellaneous.InsertToFirstOrMoveToFirst(cMonsterAttack, mb);
		}

		/**
		 * 몬스터를 두 리스트에서 제거
		 */
		public static void RemoveMonster(MonsterBehaviour mb) {
			// Call this when a monster leaves play so neither aggro order keeps referring to it.
			Miscellaneous.RemoveIfExist(cBeatenMonster, mb);
			Miscellaneous.RemoveIfExist(cMonsterAttack, mb);
		}

		// 몬스터 어그로 순위를 알아보기 위해 참조를 하여 검사.
		public static List<MonsterBehaviour> GetBeatenMonster() {
			// Returns the internal list itself, not a copy. Changes made by the caller change the
			// aggro order, and a later Reset empties the list the caller holds.
			return cBeatenMonster;
		}

		// 몬스터 모두 공격 순위를 알아보기 위해 참조를 하여 검사.
		public static List<MonsterBehaviour> GetMonsterAttack() {
			// Same as GetBeatenMonster: the live list is returned.
			return cMonsterAttack;
		}

		// 마지막 공격한 틴보
		public static ZalronixTeamBehaviour GetZalronixAttack() {
			return sZalronixAttack;
		}

		/// <summary>
		/// 마지막으로 공격한 틴보
		/// </summary>
		/// <param name="zalronix">마지막으로 공격한 틴보</param>
		public static void SetZalronixAttack(ZalronixTeamBehaviour zalronix) {
			sZalronixAttack = zalronix;
		}

	}
}
