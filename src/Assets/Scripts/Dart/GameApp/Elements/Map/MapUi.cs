/*
 * A MonoBehaviour with no members of its own.
 */
using UnityEngine;

namespace Dart.GameApp
{
    public class MapUi : MonoBehaviour
    {
    }
}
