using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObjectCollections
{
    [
    TypeConverter(typeof(ExpandableObjectConverter)),
    RefreshProperties(RefreshProperties.All)
    ]
    public class ComPortCollection : InputOutputCollection
    {

        public ComPort this[int index]
        {
            get
            {
                // An index past the end returns a placeholder port named "***Deleted***" so the
                // grid can still show a descriptor for a just-removed entry.
                if (index < this.List.Count)
                    return ((ComPort) List[index]);
                else
                {
                    ComPort ic = new ComPort();
                    ic.Name = "***Deleted***";
                    return ic;
                }
            }
        }

        /// <summary>
        /// One descriptor per port lets the property grid expand each port by its list position.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
        {
            // Create a new collection object PropertyDescriptorCollection
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            // Iterate the list of com ports
            for (int i=0; i < List.Count; i++)
            {
                // For each com port create a property descriptor 
                // and add it to the PropertyDescriptorCollection instance
                ComPortCollectionPropertyDescriptor pd = new ComPortCollectionPropertyDescriptor(this, i);
                pds.Add(pd);
            }
            // return the property descriptor collection
            return pds;
        }

        public override string ToString()
        {
            // Label shown beside the collapsed collection in the grid.
            return "ComPorts.";
        }
    }
}
