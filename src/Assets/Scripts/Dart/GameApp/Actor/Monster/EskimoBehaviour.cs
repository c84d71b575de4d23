/*
 * Monster that adds nothing to the shared MonsterBehaviour logic.
 */
namespace Dart.GameApp
{
	public class EskimoBehaviour : MonsterBehaviour
	{
		
	}
}
