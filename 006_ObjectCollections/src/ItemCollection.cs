/*
 * Gives read-only, typed indexing over Items held in the inherited List.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace ObjectCollections
{
    public class ItemCollection : myCollectionBase
    {
        public Item this[int index]
        {
            get
            {
                if (index < List.Count)
                    return (Item)List[index];

                // High out-of-range indexes get a new blank Item, not an exception.
                return new Item();
            } 
        }
    }
}
