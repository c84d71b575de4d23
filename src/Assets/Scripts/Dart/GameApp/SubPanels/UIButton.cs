using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    /// <summary>
    /// 정수 태그를 가진 버튼. 같은 처리기를 쓰는 여러 버튼 중 어느 것이 눌렸는지 가린다.
    /// </summary>
    public class UIButton : Button
    {
        [SerializeField]
        private int mIntTag;

        /// <summary>
        /// Serialized so the tag can be set per button in the inspector.
        /// </summary>
        public int IntTag
        {
            get { return mIntTag; }
            set { mIntTag = value; }
        }
    }
}
