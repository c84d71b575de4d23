/*
 * A map button that marks itself as a disabled stage in Awake.
 */
namespace Dart.GameApp
{
    public class StageDisable : BaseMapButton
    {
        public void Awake()
        {
            mSpotType = ESpotType.Stage;
            mClearType = EClearType.Disable;
        }
    }
}
