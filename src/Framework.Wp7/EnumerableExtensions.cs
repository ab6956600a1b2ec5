using System;
using System.Collections.Generic;
using System.Linq;
namespace Framework.Wp7
{
    public static class EnumerableExtensions
    {
        // Divides an enumerable into a n groups of (nearly) equal size.
        // If number of segments is < number of items in the collection
        // then always n groups are returned, some of which may be empty.
        public static IEnumerable<IGrouping<int, T>> Segment<T>(this IEnumerable<T> a_Enumerable, int a_Segments)
             where T : class
        {
            // Because of yield, these checks run on the first MoveNext, not when Segment is
            // called.
            if (a_Enumerable == null) throw new ArgumentException("Source collection is null!");
            if (a_Segments <= 0) throw new ArgumentException("Number of segments must be > 0 !");
            // The source is enumerated twice, once by Count and once by the loop below.
            int l_Count = a_Enumerable.Count();
            // Example: 10 items in 3 segments gives a size of 4, so the segments hold 4, 4 and 2
            // items.
            double l_Size = Math.Ceiling((double)l_Count / a_Segments);
            SegmentGrouping<int, T>[] l_Segments = new SegmentGrouping<int, T>[a_Segments];
            // Create segments.
            for (int i = 0; i < a_Segments; i++)
            {
                // Keys run from 1 to a_Segments.
                SegmentGrouping<int, T> l_Segment = new SegmentGrouping<int, T>((int)l_Size) { key = i + 1 };
                l_Segments[i] = l_Segment;
            }
            // Add items to segments and return each segment as soon as it is full.
            int l_SegmentItemsCount = 0;
            int l_SegmentNumber = 1;
            SegmentGrouping<int, T> l_SegmentCurrent = l_Segments[0];
            foreach (T l_Item in a_Enumerable)
            {
                l_SegmentCurrent.Add(l_Item);
                l_SegmentItemsCount++;
                // The last segment is never treated as full, so it takes all remaining items.
                if (l_SegmentNumber < a_Segments && l_SegmentItemsCount == (int)l_Size)
                {
                    yield return l_SegmentCurrent;
                    l_SegmentItemsCount = 0;
                    l_SegmentNumber++;
                    l_SegmentCurrent = l_Segments[l_SegmentNumber - 1];
                }
            }
            // Return remaining segments.
            for (; l_SegmentNumber <= a_Segments; l_SegmentNumber++)
                yield return l_Segments[l_SegmentNumber - 1];
        }
    }
}
