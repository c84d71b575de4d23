using UnityEngine;

namespace Dart.GameApp
{
    /// <summary>
    /// An empty MonoBehaviour whose lifecycle methods do nothing.
    /// </summary>
    public class PpNoticeLast : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }

}
