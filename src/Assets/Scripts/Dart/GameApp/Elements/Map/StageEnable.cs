/*
 * A map button holding a star image and star sprites from the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class StageEnable : BaseMapButton
    {
        public Image mStarImage;
        public Sprite[] mStarSprites;
    }
}
