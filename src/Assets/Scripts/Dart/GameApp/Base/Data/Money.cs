/*
 * Describes a purchasable product in one of two currencies and keeps every created instance in a
 * static registry keyed by product key. AddDimon and AddCoin supply the currency and the per-item
 * price. The constructor derives an undiscounted amount and registers the instance, and GetMoney
 * reads it back, so a product must be added before it is looked up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
	public class Money
	{
		public const string	cDimonProductKeyPrefix = "dimon_product_";
		public const int	cDimonDefaultAmount = 10;
		public const int	cDimonDefaultPrice = 1000;
		private const int cDimonDefaultPricePerOneItem = cDimonDefaultPrice / cDimonDefaultAmount;

		public const string	cCoinProductKeyPrefix = "coin_product_";
		public const int	cCoinDefaultAmount = 1;
		public const int	cCoinDefaultPrice = 1;
		private const int	cCoinDefaultPricePerOneItem = cCoinDefaultPrice / cCoinDefaultPrice;

		private static readonly Dictionary< string, Money > cRepository = new Dictionary<string, Money>();

		public readonly string mProductKey;
		public readonly int mAmount;
		public readonly int mPrice;
		public readonly int mOriginalAmount;
		public readonly int mDiscountPercentage;
		public readonly Sprite mSprite;
		public readonly string mCurrency;

		public Money( string productKey, int amount, string currency, int price, Sprite sprite, int defaultPricePerOneItem )
		{
			mProductKey			= productKey;
			mAmount				= amount;
			mCurrency			= currency;
			mPrice				= price;
			mSprite				= sprite;
			// Integer division: a dimon price of 5000 over 100 per item gives 50. Coin keys divide
			// by 1 and then multiply by 1000, so price 3 gives 3000; the multiplier follows the
			// key prefix, not the factory used.
			int originalAmount	= price / defaultPricePerOneItem;
			if( productKey.StartsWith( cCoinProductKeyPrefix ) )
			{
				originalAmount *= cDimonDefaultPrice; 
			}
			mOriginalAmount		= originalAmount;
			mDiscountPercentage = 0;

			// Dictionary.Add throws on a repeated key, so each product key can be constructed only
			// once.
			cRepository.Add( productKey, this );
		}

		public static Money GetMoney( string key )
		{
			return cRepository[ key ];
		}

		public static Money AddDimon( string productKey, int amount, int price, Sprite sprite )
		{
			// HACK : UI폰트에 원화(\) 기호가 없다고 하여, 임시 방책으로 원화 기호에 대한 UTF-8 코드인 \의 ASCII코드인 92 대신체 원화 기호를 사용하고 있음.
			return new Money( productKey, amount, "\\", price, sprite, cDimonDefaultPricePerOneItem );
		}

		public static Money AddCoin( string productKey, int amount, int price, Sprite sprite )
		{
			return new Money( productKey, amount, String.Empty, price, sprite, cCoinDefaultPricePerOneItem );
		}
	}
}
