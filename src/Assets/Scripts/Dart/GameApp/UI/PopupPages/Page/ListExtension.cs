namespace Dart.GameApp
{
    using System.Collections.Generic;
    
    public static class ListExtension
    {
        /// <summary>
        /// index 자리의 값을 꺼내고 리스트에서 뺀다.
        /// </summary>
        public static T GetAndRemoveAt<T>(this List<T> list, int index)
        {
            // The item is read before RemoveAt, which shifts later items down. An out-of-range
            // index throws.
            T item = list[index];
            list.RemoveAt(index);
            
            return item;
        }
        
        /// <summary>
        /// 맨 앞의 값을 꺼내고 리스트에서 뺀다.
        /// </summary>
        public static T GetFirstAndRemove<T>(this List<T> list)
        {
            // An empty list throws ArgumentOutOfRangeException. Removing at 0 shifts every
            // remaining item.
            return list.GetAndRemoveAt(0);
        }
    }
}
