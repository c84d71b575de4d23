using AppframeworkForUnity;
using UnityEngine;
using UnityEngine.UI;
using Dart.Utility;
using Dart.Social;
using MiniJSON;
using Dart.Social.JsonData;

namespace Dart.GameApp
{
    public class PpSendHeart : PopupPage
    {
    }

}
