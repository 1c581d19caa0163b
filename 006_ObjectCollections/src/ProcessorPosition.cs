/*
 * Cuts a character range out of a string as one Processor step, and saves and loads that range as
 * XML. Both positions are zero-based, and the range runs from StartPosition up to but not
 * including EndPosition. The XML constructor reads the startPosition and endPosition child
 * elements. ToXML writes them back along with the type before the base class adds its own content.
 * Process replaces the string in place and, when created is set, shows the outcome in txtValue.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using ObjectCollections;

namespace ObjectCollections
{
    public class ProcessorPosition : Processor
    {
        private int startPosition = 0;
        [System.ComponentModel.Description("Index of start character position. Starts at 0")]
        public int StartPosition
        {
            get { return startPosition; }
            set { startPosition = value; }
        }

        private int endPosition = 0;
        [System.ComponentModel.Description("Index of end character position. Starts at 0")]
        public int EndPosition
        {
            get { return endPosition; }
            set { endPosition = value; }
        }

        public ProcessorPosition()
            : base(200, 45)
        {
            
            type = "Position";
            startPosition = 0;
            this.endPosition = 0;
            
        }

        public ProcessorPosition(System.Xml.XmlNode processor)
            : base(200, 45, processor)
        {
            type = "Position";
            
            
            

            // Child elements with other names are ignored here; an empty or unparsable value
            // leaves that position at its default of 0.
            foreach(XmlNode n in processor.ChildNodes)
            {
                switch (n.Name)
                {
                    case "startPosition":
                        if (n.InnerText != "")
                        {
                            try
                            {
                                StartPosition = int.Parse(n.InnerText);
                            }
                            catch
                            {
                            }
                        }
                        break;
                    case "endPosition":
                        if (n.InnerText != "")
                        {
                            try
                            {
                                EndPosition = int.Parse(n.InnerText);
                            }
                            catch
                            {
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            
        }

        public override void ToXML(ref XmlDocument xd, ref XmlNode _xn)
        {
            // A new processor element is appended under _xn, and each child element below goes
            // inside it.
            XmlNode xp = xd.CreateNode(XmlNodeType.Element, "processor", "");
            _xn.AppendChild(xp);

            XmlNode ns = xd.CreateNode(XmlNodeType.Element, "startPosition", "");
            ns.InnerText = StartPosition.ToString();
            xp.AppendChild(ns);

            ns = xd.CreateNode(XmlNodeType.Element, "endPosition", "");
            ns.InnerText = EndPosition.ToString();
            xp.AppendChild(ns);
            
            ns = xd.CreateNode(XmlNodeType.Element, "type", "");
            ns.InnerText = type;
            xp.AppendChild(ns);

            // The base class gets xp rather than _xn, so its content lands inside this processor
            // element after the type element.
            base.ToXML(ref xd, ref xp);
        }

        public void Init()
        {
            type = "Position";
        }
        

         public override bool Process(ref string s)
        {

            // EndPosition must fit within the string and lie strictly after StartPosition; for
            // example "abcdef" with 1 and 4 gives Substring(1, 3) = "bcd", while equal positions
            // take the failure branch.
            if (s.Length >= this.EndPosition && this.EndPosition > this.StartPosition)
            {
                s = s.Substring(StartPosition, EndPosition - StartPosition);
                if (created)
                {
                    txtValue.Text = s;
                    txtValue.BackColor = Color.DarkGray;
                }
                return true;
            }
            else
            {
                // On failure the caller's string is emptied rather than left unchanged, and false
                // is returned.
                s = "";
                if (created)
                {
                    txtValue.Text = "";
                    txtValue.BackColor = Color.Salmon;
                }
                return false;
            }
        }
    }
}
