/*
 * Holds a fixed price and item count for each of the five products, built once in a static
 * constructor and looked up by EProductType. Each spec also tracks, across all specs, which one
 * has the longest display price string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dart.GameApp
{
    public class ProductSpec
    {
        public readonly EProductType mType;
        public readonly string mProductId;
        public readonly string mPrice; // 달러를 잡았을 때
        public string mUiPrice; // 현재 통화 
        public readonly List<int> mCount;

        /// <summary>
        /// Starts at -1 so that the first price of any length becomes the maximum.
        /// </summary>
        static int sMaxCharacter = -1;
        public static ProductSpec mMaxSpec = null;

        public ProductSpec(EProductType type, string price, List<int> count)
        {
            mType = type;
            mProductId = type.ToString();
            mPrice = price;
            SetUiPrice(price);
            mCount = count;
        }

        /// <summary>
        /// 수집한 통화 값에 따라 UI 보여주는 가격은 달라집니다.
        /// </summary>
        /// <param name="price">Price.</param>
        public void SetUiPrice(string price)
        {
            // Only a strictly longer price counts, so ties keep the earlier spec. The static setup
            // passes "1000", "2000", "4000", "10000" and "30000", which makes dimon120 the max as
            // the first price with 5 characters. The length never shrinks, so a shorter later
            // price does not drop a spec from being the max.
            if (sMaxCharacter < price.Length)
            {
                sMaxCharacter = price.Length;
                mMaxSpec = this;
            }

            mUiPrice = price;
        }
    }

    public class ProductSpecManager
    {

        static readonly Dictionary<EProductType, ProductSpec> cSpecs;

        static ProductSpecManager()
        {
            cSpecs = new Dictionary<EProductType, ProductSpec>();

            List<int> count;

            count = new List<int>() { 10 };
            cSpecs.Add(EProductType.dimon10, new ProductSpec(EProductType.dimon10, "1000", count));

            count = new List<int>() { 25 };
            cSpecs.Add(EProductType.dimon25, new ProductSpec(EProductType.dimon25, "2000", count));

            count = new List<int>() { 55 };
            cSpecs.Add(EProductType.dimon55, new ProductSpec(EProductType.dimon55, "4000", count));

            count = new List<int>() { 120 };
            cSpecs.Add(EProductType.dimon120, new ProductSpec(EProductType.dimon120, "10000", count));

            count = new List<int>() { 400 };
            cSpecs.Add(EProductType.dimon400, new ProductSpec(EProductType.dimon400, "30000", count));

        }


        /// <summary>
        /// Accessing this runs the static constructor first, so the max is already set from the
        /// five specs.
        /// </summary>
        public static ProductSpec GetMaxLengthSpec()
        {
            return ProductSpec.mMaxSpec;
        }

        public static ProductSpec GetSpec(EProductType productType)
        {
            return cSpecs[productType];
        }

        public static string GetItemUiPrice(EProductType productType)
        {
            return cSpecs[productType].mUiPrice;
        }

        public static int GetItemCount(EProductType productType)
        {
            // Each list holds one count, so index 0 is the item count, e.g. 25 for dimon25.
            return cSpecs[productType].mCount[0];
        }

        public static List<ProductSpec> GetSpecs()
        {
            return new List<ProductSpec>(cSpecs.Values);
        }
    }
}
