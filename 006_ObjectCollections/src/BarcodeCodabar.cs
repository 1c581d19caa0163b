/*
 * Wraps a barcode profile set to the Codabar symbology, exposes the checksum flag and the
 * start/stop characters as property-grid values, and stores them as extra XML child elements. The
 * constructor sets the symbology first and then the defaults. ToXML and FromXML both call the base
 * first, so the base's elements come before the Codabar ones. FromXML matches children by element
 * name and ignores names it does not know.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml;
using Neodynamic.WinControls.BarcodeProfessional;

namespace ObjectCollections
{
    class BarcodeCodabar : Barcode1D
    {
        /// <summary>
        /// These element names are written by ToXML and matched by FromXML, so renaming one means
        /// previously saved documents lose that setting on load.
        /// </summary>
        public const string ITEM_ADD_CHECKSUM = "AddChecksum";
        public const string ITEM_START_CHAR = "CodabarStartChar";
        public const string ITEM_STOP_CHAR = "CodabarStopChar";
        

        [Category("Codabar")]
        public bool AddChecksum
        {
            get { return bp.AddChecksum; }
            set { bp.AddChecksum = value; }
        }

        [Category("Codabar")]
        [TypeConverter(typeof(CodabarStartStopTypeConverter))]
        public string StartChar
        {
            // The enum value is exposed by name so the converter can offer names in the grid; the
            // setter parses the name back, and Enum.Parse throws for a name it does not recognise.
            get { return Enum.GetName(typeof(Neodynamic.WinControls.BarcodeProfessional.CodabarStartStopChar), bp.CodabarStartChar); }
            set { bp.CodabarStartChar = (Neodynamic.WinControls.BarcodeProfessional.CodabarStartStopChar)Enum.Parse(typeof(Neodynamic.WinControls.BarcodeProfessional.CodabarStartStopChar), value); }
        }

        [Category("Codabar")]
        [TypeConverter(typeof(CodabarStartStopTypeConverter))]
        public string StopChar
        {
            get { return Enum.GetName(typeof(Neodynamic.WinControls.BarcodeProfessional.CodabarStartStopChar), bp.CodabarStopChar); }
            set { bp.CodabarStopChar = (Neodynamic.WinControls.BarcodeProfessional.CodabarStartStopChar)Enum.Parse(typeof(Neodynamic.WinControls.BarcodeProfessional.CodabarStartStopChar), value); }
        }


        public BarcodeCodabar()
        {
            bp.Symbology = Symbology.Codabar;
            AddChecksum = true;
            // The defaults, start A and stop B, go through the string setters like any grid edit
            // would.
            StartChar = Enum.GetName(typeof(Neodynamic.WinControls.BarcodeProfessional.CodabarStartStopChar), CodabarStartStopChar.A);
            StopChar = Enum.GetName(typeof(Neodynamic.WinControls.BarcodeProfessional.CodabarStartStopChar), CodabarStartStopChar.B);
            BarHeight = 0.2F;
            BarRatio = 2;
            BarWidth = 0.007F;
            DisplayCode = false;
        }

        public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
        {
            base.ToXML(ref xd, ref itemNode);
            XmlNode propNode = xd.CreateNode(XmlNodeType.Element, ITEM_ADD_CHECKSUM, "");
            propNode.InnerText = AddChecksum.ToString();
            itemNode.AppendChild(propNode);

            propNode = xd.CreateNode(XmlNodeType.Element, ITEM_START_CHAR, "");
            propNode.InnerText = StartChar;
            itemNode.AppendChild(propNode);

            propNode = xd.CreateNode(XmlNodeType.Element, ITEM_STOP_CHAR, "");
            propNode.InnerText = StopChar;
            itemNode.AppendChild(propNode);
           
        }

        public override void FromXML(XmlNode itemNode)
        {
            base.FromXML(itemNode);
            foreach (XmlNode node in itemNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case ITEM_ADD_CHECKSUM:
                        try
                        {
                            // An unparsable value is swallowed, leaving AddChecksum at its current
                            // value (true after construction).
                            AddChecksum = bool.Parse(node.InnerText);
                        }
                        catch { }
                        break;
                        
                    case ITEM_START_CHAR:
                        // Unlike the checksum case there is no catch here, so a name Enum.Parse
                        // rejects propagates out of FromXML and the remaining children are not
                        // read.
                        StartChar = node.InnerText;
                        break;

                    case ITEM_STOP_CHAR:
                        StopChar = node.InnerText;
                        break;
                }
            }
          
        }
    }
}
