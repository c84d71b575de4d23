/*
 * A skill-up toast popup with no behaviour beyond the PopupPage base.
 */
using UnityEngine;
using UnityEngine.UI;
using Dart.Utility;

namespace Dart.GameApp
{
    public class PpSkillUpToast : PopupPage
    {
    }

}
