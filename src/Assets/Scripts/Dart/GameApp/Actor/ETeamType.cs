/*
 * Names the three teams: Zalronix, monsters and obstacles.
 */
namespace Dart.GameApp
{
	public enum ETeamType
	{
		TeamZalronix,
		TeamMonster,
		TeamObstacle
	}
}
