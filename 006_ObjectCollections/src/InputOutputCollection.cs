/*
 * Shows input/output collections in a PropertyGrid as one property per element, named #0, #1 and
 * so on, in place of the collection's own properties. CacheDirectoryCollection and its descriptor
 * list each cache directory under its Name as a read-only entry whose type comes from the item
 * itself.
 */
using System;
using System.Linq;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;


namespace ObjectCollections
{
    public class InputOutputCollection : myCollectionBase
    {
        public InputOutput this[int index]
        {
            get
            {
                return (InputOutput)List[index];
            }
        }
        /// <summary>
        /// Builds new descriptors on every call, one for each current index.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
        {
            // Create a new collection object PropertyDescriptorCollection
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            for (int i = 0; i < List.Count; i++)
            {
                InputOutputCollectionPropertyDescriptor pd = new InputOutputCollectionPropertyDescriptor(this, i);
                pds.Add(pd);
            }
            return pds;
        }
        public override string ToString()
        {
            return "Input Outputs";
        }
    }
    [TypeConverterAttribute(typeof(ExpandableObjectConverter)),
     RefreshProperties(RefreshProperties.All)]
    public class CacheDirectoryCollection : InputOutputCollection
    {
        public new CacheDirectory this[int index]
        {
            get
            {
                // An index at or past the end returns a new placeholder named ***Deleted***
                // instead of throwing, so a descriptor kept after an item is removed still has
                // something to show.
                if (index < List.Count)
                    return (CacheDirectory)List[index];
                else
                {
                    CacheDirectory temp = new CacheDirectory();
                    temp.Name = "***Deleted***";
                    return temp;
                }
            }
        }
        public override PropertyDescriptorCollection GetProperties()
        {
            // Create a new collection object PropertyDescriptorCollection
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            for (int i = 0; i < List.Count; i++)
            {
                CacheDirectoryCollectionPropertyDescriptor pd = new CacheDirectoryCollectionPropertyDescriptor(this, i);
                pds.Add(pd);
            }
            return pds;
        }
        public override string ToString()
        {
            return "Cache Directorys.";
        }

    }
    public class CacheDirectoryCollectionPropertyDescriptor : System.ComponentModel.PropertyDescriptor
    {
        CacheDirectoryCollection collection = null;
        int index = -1;

        /// <summary>
        /// Holds the collection and an index rather than the item, so each lookup reads whatever
        /// currently sits at that index.
        /// </summary>
        public CacheDirectoryCollectionPropertyDescriptor(CacheDirectoryCollection cdc, int idx) : base("#" + idx.ToString(), null)
        {
            collection = cdc;
            index = idx;
        }

        public override AttributeCollection Attributes
        {
            get
            {
                return new AttributeCollection(null);
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get
            {
                return collection.GetType();
            }
        }
        public override string DisplayName
        {
            get
            {
                CacheDirectory c = collection[index];
                return c.Name;
            }
        }
        public override string Description
        {
            get
            {
                return "Cache Directory.";
            }
        }
        public override object GetValue(object component)
        {
            return collection[index];
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override string Name
        {
            get { return "#" + index.ToString(); }
        }

        public override Type PropertyType
        {
            // The item's runtime type decides how the grid shows and expands the value; for a real
            // item that type is CacheDirectory.
            get { return collection[index].GetType(); }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        /// <summary>
        /// Does nothing, in line with IsReadOnly, so this descriptor never replaces an item.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }
    }
}
