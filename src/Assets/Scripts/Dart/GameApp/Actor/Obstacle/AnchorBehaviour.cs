/*
 * Obstacle that uses the base actor behaviour as it is.
 */
namespace Dart.GameApp
{
	public class AnchorBehaviour : ActorBehaviour
	{
		
	}
}
