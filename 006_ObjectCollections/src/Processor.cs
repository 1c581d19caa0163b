/*
 * Holds a tree of text processors rooted at the static codeProcessor, each built from nested
 * "processor" XML nodes by NewProcessor according to its "type" element. Process feeds the code
 * processor's Value through each child branch depth-first, each node rewriting the string in
 * place. Create gives a node a panel with title and value boxes; clicking the title makes it
 * current, highlighted and shown in the shared grid pg.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace ObjectCollections
{
	/// <summary>
	/// Processor class.
	/// </summary>
	public class Processor
	{
		public const int PROCESSOR_WIDTH = 200;

		//data
		public Panel panel = null;
		public TextBox txtTitle = null;
		public TextBox txtValue = null;
		public Font titleFont = null;
		public bool hilite = false;
		public bool created = false;
		
		public Processor parentProcessor = null;
		public System.Collections.ArrayList children = new System.Collections.ArrayList();
		public static ProcessorCode codeProcessor = null;
		public static Processor currentProcessor = null;
		

		public static PropertyGrid pg = null;
		
		//serialized
		public string type = "";
		public XmlNodeList xnl = null;
		public int width = 0, height = 0;
		public string xml = "";
		public string value = "";

		public Processor(int _width, int _height)
		{
			width = _width;
			height = _height;
		}

		// Create child Processors from the nested processor nodes
		public Processor(int _width, int _height, XmlNode processor)
		{
			width = _width;
			height = _height;
			children.Clear();

			foreach(XmlNode child in processor.ChildNodes)
			{
				switch(child.Name)
				{
					case "processor":
						// Only "processor" elements become children; a node whose type
						// NewProcessor does not recognize comes back null and is skipped.
						Processor p = NewProcessor(child);
						if(p != null)
						{
							p.parentProcessor = this;
							children.Add(p);
						}
						break;
				}
			}
		}

		// Create Processor based on type
		public static Processor NewProcessor(XmlNode processor)
		{
			// Returns on the first "type" element naming a known subclass; unrecognized type text
			// only ends the inner switch, so scanning continues, and null results if nothing
			// matches.
			foreach(XmlNode child in processor.ChildNodes)
			{
				switch(child.Name)
				{
					case "type":
						switch(child.InnerText)
						{
							case "Code":
								return new ProcessorCode(processor);
							case "AddText":
								return new ProcessorAddText(processor);
							case "Combine":
								return new ProcessorCombine(processor);
							case "Delimited":
								return new ProcessorDelimited(processor);
							case "Position":
								return new ProcessorPosition(processor);
							case "Replace":
								return new ProcessorReplace(processor);
							case "SelectObjectType":
								return new ProcessorSelectObject(processor);
							case "SetItem":
								return new ProcessorSetItem(processor);
							case "Test":
								return new ProcessorTest(processor);
							case "TestResult":
								return new ProcessorTestResult(processor);
							case "AutoPrefix":
								return new ProcessorAutoPrefix(processor);
						}
						break;
				}
			}
			return null;
		}

		public static bool isCreated(Processor p)
		{
			if(!p.created) return false;
			foreach(Processor pc in p.children)
			{
				if(!isCreated(pc)) return false;
			}
			return true;
		}

		public static bool IsCreated()
		{
			bool ret = true;
			if(codeProcessor != null)
			{
				ret = isCreated(codeProcessor);
			}
			return ret;
		}

		private static void process(Processor p, ref string s)
		{
			// Pre-order walk: a parent rewrites s before its children see it, and the walk goes on
			// whatever Process returns.
			p.Process(ref s);
			foreach(Processor pc in p.children)
				process(pc, ref s);
		}

		public static void Process()
		{
			if(codeProcessor != null)
			{
				string code;
				foreach(Processor pc in codeProcessor.children)
				{
					// Each top-level branch restarts from the code value, so with two children
					// both receive the same Value and neither sees the other's output.
					code = codeProcessor.Value;
					process(pc, ref code);
				}
			}
		}	

		private static Processor get(Processor p, Panel panel)
		{
			if(p.panel == panel) return p;
			foreach(Processor child in p.children)
			{
				Processor match = get(child, panel);
				if(match != null) return match;
			}
			return null;
		}

		public static Processor Get(Panel panel)
		{
			if(codeProcessor != null) return get(codeProcessor, panel);
			return null;
		}

		public static void SetCurrent(Processor current)
		{
			if(current != null)
			{
				// A null argument is ignored; the old node is unhighlighted before the new one is
				// set, so only one stays highlighted.
				if(currentProcessor != null) {currentProcessor.SetHilite(false);}
				currentProcessor = current;
				if(currentProcessor != null) {currentProcessor.SetHilite(true);}
			}
		}
		
		public virtual void SetHilite(bool _hilite)
		{
			hilite = _hilite;
			// The flag is kept even before Create, which reapplies it through SetHilite(hilite)
			// once the title box exists.
			if(!created) return;

			if(hilite)
			{
				txtTitle.BackColor = Color.DarkBlue;
				txtTitle.ForeColor = Color.White;
			}
			else
			{
				txtTitle.BackColor = Color.LightGray;
				txtTitle.ForeColor = Color.Black;
			}
			if(pg != null) lock(pg) {pg.SelectedObject = currentProcessor;}
		}

		public bool Create()
		{
			bool ret = false;
			if(!created)
			{
				ret = true;
				created = true;
				titleFont = new Font("Arial",10 , FontStyle.Bold);

				panel = new Panel();
				panel.BorderStyle = BorderStyle.None;
				panel.Width = width;
				panel.Height = height;

				txtTitle = new TextBox();
				panel.Controls.Add(txtTitle);
				txtTitle.BorderStyle = BorderStyle.FixedSingle;
				txtTitle.Left = 0;
				txtTitle.Top = 0;
				txtTitle.Width = panel.Width;
				txtTitle.Height = 20;
				txtTitle.Font = titleFont;
				txtTitle.ReadOnly = true;
				txtTitle.Cursor = Cursors.Hand;
				txtTitle.Text = type;
				SetHilite(hilite);
				txtTitle.MouseDown+=new MouseEventHandler(txtTitle_MouseDown);

				txtValue = new TextBox();
				panel.Controls.Add(txtValue);
				txtValue.BorderStyle = BorderStyle.FixedSingle;
				txtValue.Left = 0;
				// Starts one pixel above the title's bottom so the two single borders share a
				// line.
				txtValue.Top = txtTitle.Bottom - 1;
				txtValue.Width = panel.Width;
				txtValue.Height = 20;
				txtValue.Font = titleFont;
				// Only a Code processor gets an editable value box; every other type shows output
				// read-only.
				if(type == "Code")
				{
					txtValue.BackColor = Color.LightYellow;
					txtValue.ForeColor = Color.Black;
				}
				else
				{
					txtValue.BackColor = Color.DarkGray;
					txtValue.ForeColor = Color.White;
					txtValue.ReadOnly = true;
				}
				txtValue.TextChanged+=new EventHandler(txtValue_TextChanged);
			}
			return ret;
		}
		
		public int GetIndex(Processor p)
		{
			return children.IndexOf(p);
		}

		public void AddProcessor(Processor p)
		{
			// On a non-root node, p is inserted below this node: the first child moves under p and
			// the children list is cleared, e.g. A→B becomes A→p→B. On the root, p is simply
			// appended.
			if(parentProcessor != null)
			{
				if(children.Count != 0)
				{
					Processor _child = (Processor)children[0];
					p.children.Add(_child);
					_child.parentProcessor = p;
					children.Clear();
				}
			}
			children.Add(p);
			p.parentProcessor = this;
		}

		public virtual bool Process(ref string s)
		{
			// The base step leaves s unchanged and reports whether the UI has been built.
			return created;
		}
		
		public virtual void ToXML(ref XmlDocument xd, ref XmlNode xn)
		{
			// Children are written into the node passed in, so subclasses pass their own processor
			// element to nest them.
			foreach(Processor p in children)
				p.ToXML(ref xd, ref xn);
		}

		public virtual void txtTitle_MouseDown(object sender, MouseEventArgs e)
		{
			TextBox txt = (TextBox)sender;
			SetCurrent(this);
		}

		public virtual void txtValue_TextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
