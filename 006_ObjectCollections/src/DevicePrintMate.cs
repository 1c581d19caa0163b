/*
 * Models a device with twelve hoppers and three outlets, adds a property that reads or writes a
 * collection-system parameter over a PrintMate connection, and stores the device in XML. Create
 * builds the default hoppers and outlets, while fromXML appends them from child elements and
 * accepts both an older per-outlet name format and a nested outlet element. toXML writes
 * maxQuantity, then each outlet, then each hopper, using the element names fromXML reads. The
 * remaining methods delegate to the Hoppers and Outlets collections.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Common;

namespace ObjectCollections
{
    public class DevicePrintMate : DeviceMicrowriter
    {
        #region Props
        [Description("Indicates whether a Collection system is present. NOTE: This property is only valid if a PrintMate is connected and reset!")]
        public bool CollectionSystem
        { 
            get {// (Parameter 96) if 1 I.R. system is present - if 0 no collection system
                bool present = false;
                // The device is only contacted when GetStatus returns nonzero; otherwise, or if
                // the send fails, the getter reports false. The connection is closed after every
                // attempt.
                if (PrintMate.GetStatus() != 0)
                {
                    Command cmd = new Command((byte)30);
                    cmd.Add((byte)1);
                    cmd.Add((byte)96);
                    Int16 data = 0;
                    if(PrintMate.SendCommandReturnShort(cmd.buffer, 100, ref data))
                    {
                        // Any nonzero reply counts as present, so a reply of 2 also yields true.
                        if (data == 0)
                            present = false;
                        else present = true;
                    }
                    PrintMate.Close();
                }

                return present;
            }
            set
            {// (3,PARARM_IR_ENABLED=96,VAL(Present is 1/0))
                // When status is 0 the write is skipped without notice.
                if (PrintMate.GetStatus() != 0)
                {
                    Command cmd = new Command((byte)29);
                    cmd.Add((byte)3);
                    cmd.Add((byte)96);
                    // The value goes out as a 16-bit short (1 or 0), unlike the byte-sized
                    // arguments before it.
                    if (value == true) cmd.Add((short)1);
                    else cmd.Add((short)0);
                    byte result = 0;// Success or fail
                    // The returned result byte is not inspected, so a rejected write is not
                    // reported to the caller.
                    PrintMate.SendCommandReturnByte(cmd.buffer, 100, ref result);
                    PrintMate.Close();
                }
            }
        }
        #endregion

        #region methods
        public override void Create()
        {
            // Create Hopppers
            for (int i = 0; i < 12; i++)
            {
                Hopper hop = new Hopper();
                Hoppers.Add(hop);
                // The id is 0-based and the name 1-based: i = 0 gives id 0 and name "Hopper1".
                hop.id = i;
                int x = i + 1;
                hop.Name = "Hopper" + x.ToString();
            }
            // Create Outlets
            for (int i = 0; i < 3; i++)
            {
                Outlet outlet = new Outlet();
                Outlets.Add(outlet);
                outlet.id = i;
                int x = i + 1;
                outlet.Name = "Outlet" + x.ToString();
            }
        }

        /// <summary>
        /// Neither collection is cleared first, so every element read is appended to whatever
        /// Hoppers and Outlets already hold.
        /// </summary>
        public override void fromXML(XmlNode deviceNode)
        {
            
            foreach (XmlNode node in deviceNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "maxQuantity":
                        try
                        {
                            // An unparsable maxQuantity is swallowed and keeps the previous value.
                            MaxQuantity = int.Parse(node.InnerText);
                        }
                        catch { }
                        break;

                    case "outlet1":  // old values -- replaced with OutletName & Color
                    case "outlet2":// old values -- replaced with OutletName & Color
                    case "outlet3":// old values -- replaced with OutletName & Color
                        Outlet newOut = new Outlet();
                        // In the legacy format the id comes from the current count, so
                        // outlet1..outlet3 read in order get ids 0, 1, 2; only the name is taken
                        // from the element text.
                        newOut.id = Outlets.Count;
                        Outlets.Add(newOut);
                        newOut.Name = node.InnerText;
                        break;

                    case "outlet": // new on all releases from this date on
                        Outlet outlet = new Outlet();
                        Outlets.Add(outlet);
                        // The outlet is added to the collection before FromXML fills in its
                        // properties.
                        outlet.FromXML(node);
                        break;

                    case "hopper":
                        Hopper hopper = new Hopper();
                        Hoppers.Add(hopper);
                        hopper.FromXML(node);
                        break;
                }
            }
        }

        public override void toXML(ref XmlDocument xd, ref XmlNode xe)
        {
            XmlNode node = xd.CreateNode(XmlNodeType.Element, "maxQuantity", "");
            node.InnerText = MaxQuantity.ToString();
            xe.AppendChild(node);
           
            foreach (Outlet outlet in Outlets)
            {
                node = xd.CreateNode(XmlNodeType.Element, "outlet", "");
                // Each outlet or hopper writes its own properties into a fresh element, which is
                // then appended under the device node.
                outlet.ToXML(ref xd, ref node);
                xe.AppendChild(node);
            }

            foreach (Hopper hopper in Hoppers)
            {
                node = xd.CreateNode(XmlNodeType.Element, "hopper", "");
                hopper.ToXML(ref xd, ref node);
                xe.AppendChild(node);
            }
        }
        #endregion

        public int GetOutletIndex(string outletName)
        {
            return Outlets.GetOutletIndex(outletName);
        }

        public override string[] GetOutlets()
        {
            return Outlets.GetAllNames();
        }

        public void Refill()
        {
            Hoppers.Refill();
        }

        public void SetHopperEmpty(int index)
        {
            Hoppers.SetHopperEmpty(index);
        }
    }
}
