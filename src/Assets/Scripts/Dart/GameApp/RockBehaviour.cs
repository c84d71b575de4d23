/*
 * A plain actor whose Constructor only defers to ActorBehaviour.
 */
using UnityEngine;
using Dart.Utility;

namespace Dart.GameApp
{
	public class RockBehaviour : ActorBehaviour
	{
		public override void Constructor()
		{
			base.Constructor();
		}	
	}
}
