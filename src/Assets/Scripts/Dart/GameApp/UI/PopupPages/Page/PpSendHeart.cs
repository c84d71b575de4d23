/*
 * A heart-sending popup with no behaviour beyond the PopupPage base.
 */
using UnityEngine;
using UnityEngine.UI;
using Dart.Utility;
using Dart.Social;

namespace Dart.GameApp
{
    public class PpSendHeart : PopupPage
    {
    }

}
