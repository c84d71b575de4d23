/*
 * Defines the two reward kinds and an empty IAds class.
 */
namespace Dart.GameApp
{

    public enum AdRewardType
    {
        Coin,
        Heart
    }

    public class IAds
    {

    }

}
