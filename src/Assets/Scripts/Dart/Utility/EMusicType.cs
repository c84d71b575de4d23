namespace Dart.Utility
{
	/// <summary>
	/// 게임 중에 나오는 음악의 종류 (일시정지 화면에서 고른다).
	/// 이름이 곧 Resources/Sound 아래의 파일 이름이다.
	/// </summary>
	public enum EMusicType
	{
		M01,
		M02,
	}
}
