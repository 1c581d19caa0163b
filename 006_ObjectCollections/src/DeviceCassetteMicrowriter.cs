using System.Xml;

namespace ObjectCollections
{
    /// <summary>
    /// Cassette device whose settings are stored as one maxQuantity element followed by one hopper
    /// element per hopper.
    /// </summary>
    public class DeviceCassetteMicrowriter : DeviceMicrowriter
    {
        /// <summary>
        /// Stays at 10 when the XML has no maxQuantity element or its text is not an integer.
        /// </summary>
        private int maxQuantity = 10;
        /// <summary>
        /// Gets or sets the maximum count of hopper allowed in this device.
        /// </summary>
        public int MaxQuantity
        {
            get { return maxQuantity; }
            set { maxQuantity = value; }
        }

        /// <summary>
        /// This method initializes device parameters using the XML node specified.
        /// </summary>
        /// <param name="deviceNode">A valid XML node to load the parameters from.</param>
        public override void fromXML(XmlNode deviceNode)
        {
            Hopper hopper;

            // Unknown child elements are skipped. Hoppers are appended to the existing list, so
            // loading twice into the same object repeats them.
            foreach (XmlNode deviceChildNode in deviceNode.ChildNodes)
            {
                switch (deviceChildNode.Name)
                {
                    case "maxQuantity":
                        // A value that will not parse is ignored and the previous value is kept.
                        try { MaxQuantity = int.Parse(deviceChildNode.InnerText); }
                        catch { }
                        break;
                    case "hopper":
                        hopper = new Hopper();
                        // The hopper is added before it is filled, so it is already in the list
                        // when its FromXML runs.
                        this.Hoppers.Add(hopper);
                        hopper.FromXML(deviceChildNode);
                        break;
                }
            }
        }

        /// <summary>
        /// Serializes device parameters into XML for storing purposes.
        /// </summary>
        /// <param name="xd"> Initialized XmlDocument object for the current profile containing labels and other object </param>
        public override void toXML(ref XmlDocument xd, ref XmlNode xe)
        {
            // Written before the hoppers, and hoppers are written in list order, so a reload
            // through fromXML gives the same order back.
            XmlNode quantityNode = xd.CreateNode(XmlNodeType.Element, "maxQuantity", "");
            quantityNode.InnerText = MaxQuantity.ToString();
            xe.AppendChild(quantityNode);
            foreach (Hopper hopper in this.Hoppers)
            {
                XmlNode hopperNode = xd.CreateNode(XmlNodeType.Element, "hopper", "");
                hopper.ToXML(ref xd, ref hopperNode);
                xe.AppendChild(hopperNode);                
            }
        }
    }
}
