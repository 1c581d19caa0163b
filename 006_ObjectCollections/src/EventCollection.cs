/*
 * Typed list of Event objects whose GetProperties override returns one
 * EventCollectionPropertyDescriptor per item, so a property grid lists each event as a row;
 * RefreshProperties.All asks the grid to re-read every property when a value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObjectCollections
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [RefreshProperties(RefreshProperties.All)]
    public class EventCollection : myCollectionBase
    {
        public Event this[int index]
        {
            get
            {
                // Past the end, a new default Event (type "Protocol", disabled) is returned
                // without being stored.
                if (index < List.Count )
                    return (Event)List[index];
                else
                {
                    Event dummy = new Event();
                    return dummy;
                }
            }
        }
        
        public override PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
            for( int i = 0 ; i < List.Count ; ++i) 
            {
                EventCollectionPropertyDescriptor pd = new EventCollectionPropertyDescriptor(this, i);   
                pds.Add(pd);
            }
            return pds;
        }
        
        public override string ToString()
        {
            return "Function events";
        }
    }
}
