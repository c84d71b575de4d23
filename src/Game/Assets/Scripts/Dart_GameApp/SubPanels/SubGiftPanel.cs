using Dart.GameApp;
using Dart.Utility;
using Sbl;
using UnityEngine;
using UnityEngine.UI;

public class SubGiftPanel : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
