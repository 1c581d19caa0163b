/*
 * Typed indexers over the base List for GridView and GridViewColumn items; unlike the device and
 * event collections, an out-of-range index gets no default object.
 */
using System.Collections.Generic;

namespace ObjectCollections
{
    public class GridViewCollection : myCollectionBase
    {
        public GridView this[int index]
        {
            get { return (GridView)List[index]; }
        }
    }

    public class GridViewColumnCollection : myCollectionBase
    {
        public GridViewColumn this[int index]
        {
            get { return (GridViewColumn)List[index]; }
        }

    }
}
