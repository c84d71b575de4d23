namespace Dart.GameApp
{
	// AppLogic 이 바꿔 보여주는 화면(인트로, 로비, 게임)
	public interface IPage
	{
		void OnShow();
		void OnHide( string message );
		// 뒤로 가기 키
		void OnPreviousKey();
		void OnRefresh();
		/// <summary>
		/// On a MonoBehaviour that implements this, Unity also calls this method by name.
		/// </summary>
		void OnDestroy();
	}
}
