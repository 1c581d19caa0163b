using System;
using System.Xml;
using System.ComponentModel;
using Common;



namespace ObjectCollections
{
	/// <summary>
	/// A processor holding code text, created with the sizes 400 and 45.
	/// </summary>
	public class ProcessorCode : Processor
	{
		public ProcessorCode() : base(400,45)
		{
			Value = "";
			this.type = "Code";
		}
		public ProcessorCode(XmlNode processor) : base(400,45,processor)
		{
			this.type = "Code";
			foreach(XmlNode xn in processor.ChildNodes)
			{
				switch (xn.Name)
				{
					case "value":
						Value = xn.InnerText;
						break;
				}
			}
		}
		public override void ToXML(ref System.Xml.XmlDocument xd, ref System.Xml.XmlNode _xn)
		{
			// The value and type elements are written before the base fields, inside a new
			// "processor" element.
			System.Xml.XmlNode processorNode = xd.CreateNode(XmlNodeType.Element, "processor", "");
			_xn.AppendChild(processorNode);
								
			System.Xml.XmlNode vn = xd.CreateNode(XmlNodeType.Element, "value", "");
			vn.InnerText = this.Value;
			processorNode.AppendChild(vn);

			vn = xd.CreateNode(XmlNodeType.Element, "type", "");
			vn.InnerText = this.type;
			processorNode.AppendChild(vn);
				
			base.ToXML(ref xd, ref processorNode);
		}
		/// <summary>
		/// Writes Value into the text box only when it differs, because setting Text raises
		/// TextChanged, which runs Process again.
		/// </summary>
		public bool ShowValue()
		{
			if(created)
			{
				if(Value!="")
				{
					// IMPORTANT !!
					if(txtValue.Text != Value)
					{
						txtValue.Text = Value;
						return true;
					}
				}
			}		
			return false;
		}
		/// <summary>
		/// Value holds the typed text only while Process runs, and is restored afterwards.
		/// </summary>
		public override void txtValue_TextChanged(object sender, System.EventArgs e)
		{
			// this event runs over and over when loading. (from Device.cs)
			string initialValue = Value;
			// Process reads the new text from Value, so it has to be set first.
			Value = txtValue.Text;

			// this process runs, not having inited the Value correctly, can cause
			// chaos in grids that are monitoring things.
			Processor.Process();

			// put it back for the check below...
			Value = initialValue;

			// Show the change in a grid, if its there.
			if(Processor.pg.SelectedObject == this)
				Processor.pg.SelectedObject = this;
		}

		[Browsable(false)]
		private string code = "";

		public string Value
		{
			get{ return code; }
			set{ code = value; }
		}
		/// <summary>
		/// Length of the current code text, so it does not include any edit still in progress in
		/// the text box.
		/// </summary>
		public int Length
		{
			get{ return code.Length; }
		}
	}
}
