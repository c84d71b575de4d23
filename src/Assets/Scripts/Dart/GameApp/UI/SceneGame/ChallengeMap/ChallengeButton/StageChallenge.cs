/*
 * Stage map button that adds no behaviour; its spot and clear types keep their enum defaults.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class StageChallenge : BaseMapButton
    {
    }
}
