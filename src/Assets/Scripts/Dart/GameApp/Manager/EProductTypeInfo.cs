/*
 * Maps between the EProductType values and their names, which are also used as the store product
 * ids. A static constructor caches the names once, and lookups by index, by enum or by name then
 * read those caches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dart.GameApp
{
    // 이름이 그대로 스토어 상품 id (EProductTypeInfo.GetAllProductIds)
    public enum EProductType
    {
        dimon10,
        dimon25,
        dimon55,
        dimon120,
        dimon400
    }

    public static class EProductTypeInfo
    {
        private static readonly string[] cNames;
        private static readonly int cCount;
        private static readonly Dictionary<string, EProductType> cDictionary;


        /// <summary>
        /// Relies on the enum values running 0 to 4 in declaration order, so the i-th name pairs
        /// with (EProductType)i.
        /// </summary>
        static EProductTypeInfo()
        {
            cDictionary = new Dictionary<string, EProductType>();
            cNames = System.Enum.GetNames(typeof(EProductType));
            cCount = cNames.Length;

            for (int i = 0; i < cCount; ++i)
            {
                cDictionary.Add(cNames[i], (EProductType)i);
            }
        }

        public static int GetCount()
        {
            return cCount;
        }

        public static string GetName(int index)
        {
            return cNames[index];
        }

        public static string GetName(EProductType index)
        {
            return cNames[(int)index];
        }

        public static EProductType GetProductTypeById(string id)
        {
            return GetEnum(id);
        }

        /// <summary>
        /// An unknown name is not an error: TryGetValue leaves id at its default, so this returns
        /// dimon10 (value 0). Use IsExist to tell the two cases apart.
        /// </summary>
        public static EProductType GetEnum(string name)
        {
            EProductType id;
            cDictionary.TryGetValue(name, out id);
            return id;
        }

        public static bool IsExist(string name, out EProductType type)
        {
            return cDictionary.TryGetValue(name, out type);
        }

        public static string[] GetAllProductIds()
        {
            return cNames;
        }
    }
}
