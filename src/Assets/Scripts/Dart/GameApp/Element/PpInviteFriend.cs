/*
 * A popup page that adds nothing to PopupPage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpInviteFriend : PopupPage
    {
    }
}
