/*
 * A MonoBehaviour whose Start and Update bodies are both empty.
 */
using Dart.GameApp;
using Dart.Utility;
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
