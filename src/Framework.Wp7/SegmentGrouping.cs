using System.Collections.Generic;
using System.Linq;
namespace Framework.Wp7
{
    /// <summary>
    /// One segment that EnumerableExtensions.Segment fills: its items, in order, under its key.
    /// </summary>
    public class SegmentGrouping<TKey, T> : List<T>, IGrouping<TKey, T>
    {
        public TKey key;
        // ---
        public SegmentGrouping(int a_Capacity) : base(a_Capacity)
        {
        }
        // ---
        public TKey Key
        {
            get { return key; }
        }
    }
}
