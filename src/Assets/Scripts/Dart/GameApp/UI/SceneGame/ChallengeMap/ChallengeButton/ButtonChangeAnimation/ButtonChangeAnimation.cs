/*
 * Base for coroutines that animate a map button changing state; subclasses use navOrder to index
 * the spot navigation list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dart.GameApp
{
    public abstract class ButtonChangeAnimation : MonoBehaviour
    {
        public RectTransform GetRectTransform()
        {
            return (this.transform as RectTransform);
        }

        public abstract IEnumerator ShowChangeAnim(int navOrder);
    }
}
