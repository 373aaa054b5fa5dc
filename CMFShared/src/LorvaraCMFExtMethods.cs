/*
 * Adds items from a sequence to an ObservableCollection one at a time, so each Add raises its own
 * change notification; a null sequence throws.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CMFShared
{
    public static class LorvaraCMFExtMethods
    {
        public static void AddRange<T>(this ObservableCollection<T> lst, IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                lst.Add(item);
            }
        }
    }
}
