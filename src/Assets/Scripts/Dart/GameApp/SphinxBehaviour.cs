/*
 * Adds nothing to GoldLionBehaviour and acts exactly as it does, under its own component type.
 */
using Dart.Utility;

namespace Dart.GameApp
{
    public class SphinxBehaviour : GoldLionBehaviour
    {

    }
}
