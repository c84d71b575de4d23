using UnityEngine;

namespace Dart.GameApp
{
    using UnityEngine.UI;


    /// <summary>
    /// 물약이 걸린 캐릭터 버튼 위에 물약 색 덮개를 보이고 숨긴다.
    /// </summary>
    public class PotionEffect : MonoBehaviour
    {
        public Image mImage; // 물약 색으로 칠할 덮개

        public void SetColor(Color color)
        {
            this.mImage.color = color;
        }

        public void OnShow(bool show)
        {
            // Only the Image is turned off; the GameObject stays active.
            this.mImage.enabled = show;
        }
    }
}
