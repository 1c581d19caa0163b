/*
 * Exposes a list of Device objects to a property grid and to XML. The indexer, UpdateIDs, ToXML
 * and FromXML work over the base collection's List. The ICustomTypeDescriptor members hand
 * standard queries back to TypeDescriptor, but replace the property set with one
 * DeviceCollectionPropertyDescriptor per stored device, so each device shows as its own row.
 * FromXML builds devices through Device.CreateDeviceOfType and adds each one to the list before it
 * reads its settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace ObjectCollections
{
    public class DeviceCollection : myCollectionBase, ICustomTypeDescriptor
    {
        public Device this[int index]
        {
            get
            {
                // An index at or past Count yields a fresh Device instead of failing, so callers
                // get an object; that device is not added to the list.
                if (index < List.Count)
                    return (Device)List[index];
                else
                    return new Device();
            }
        }
        
        public void UpdateIDs()
        {
            if (Count > 0)
            {
                foreach (Device d in this)
                {
                    // Only devices still marked with id -1 get a new number and existing ids are
                    // kept, so a second call changes nothing.
                    if( d.id == -1 ) d.id = GetNextID();
                }
            }
        }

        public void ToXML(ref XmlDocument xd, ref XmlNode moniterNode )
        {
            // Each device appends its own XML under the node passed in, in list order.
            foreach (Device h in this) h.ToXML(ref xd, ref moniterNode);
        }

        public void FromXML(XmlNode deviceNode)
        {
            Device dev;
            foreach (XmlNode node in deviceNode)
            {
                // Every child named "type" produces one device, and each such device reads its
                // settings from the same whole deviceNode; an unknown type name makes the factory
                // return null and that entry is skipped.
                if (node.Name == "type")
                {
                    dev = Device.CreateDeviceOfType(node.InnerText);
                    if (dev != null)
                    {
                        // Add runs before FromXML, so the device is already in the collection
                        // while it loads.
                        Add(dev);
                        dev.FromXML(deviceNode);
                    }
                }
            }
        }


        public string GetClassName()
        {
            // Passing true tells TypeDescriptor to skip custom descriptors for this object, which
            // keeps these delegating calls from coming back into this class.
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored and the same per-item set is returned.
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // Builds one descriptor per index: three devices give three properties for indexes 0,
            // 1 and 2, and an empty collection gives an empty set.
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
            for (int i = 0; i < List.Count; ++i)
            {
                DeviceCollectionPropertyDescriptor pd = new DeviceCollectionPropertyDescriptor(this, i);
                pds.Add(pd);
            }
            return pds;
        }

        public override string ToString()
        {
            return "Devices";
        }
    }
}
