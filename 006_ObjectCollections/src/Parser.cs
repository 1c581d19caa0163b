/*
 * Keeps a shared static list of parsers, each owning a tree of processors under a root code
 * processor, and moves that list to and from an XML config file. LoadAll rebuilds the list from
 * the file and then makes sure the two built-in parsers exist. SaveAll writes every parser back
 * and, under one version setting, also stores the XML in the database config table; Sync copies
 * the table's data into a separate sync file. Parse and Find set the static
 * Processor.codeProcessor and currentProcessor, so each run replaces whatever state another parser
 * left there. GetAllItems walks a parsed tree to collect item name/value pairs.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;

using newDB;
using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for ParserCollection.
	/// </summary>
	/// 
	public class ParserCollection : myCollectionBase
	{
		#region Constructors

		public ParserCollection()
		{
		}

		#endregion
	}

	/// <summary>
	/// A named parser whose behaviour comes entirely from its rootProcessor tree; originalCode is
	/// the sample text kept with it in the XML.
	/// </summary>
	public class Parser : myObjectBase
	{
		#region Constants

		//processor constants
		public const string PARSER_RULES = "Use Rules";
		public const string PARSER_NONE = "None";

		#region TYPES

		public const string PROCESSOR_TYPE_CODE = "Code";
		public const string PROCESSOR_TYPE_POSITION = "Position";
		public const string PROCESSOR_TYPE_DELIMITED = "Delimited";
		public const string PROCESSOR_TYPE_COMBINE = "Combine";
		public const string PROCESSOR_TYPE_SET_ITEM = "SetItem";
		public const string PROCESSOR_TYPE_COMMAND = "Command";
		public const string PROCESSOR_TYPE_CHECK = "Check";
		public const string PROCESSOR_TYPE_REPLACE = "Replace";
		public const string PROCESSOR_TYPE_TEST = "Test";
		public const string PROCESSOR_TYPE_TEST_RESULT = "TestResult";
		public const string PROCESSOR_TYPE_ADD_TEXT = "AddText";
		public const string PROCESSOR_TYPE_SELECT_OBJECT_TYPE = "SelectObjectType";
		public const string PROCESSOR_TYPE_AUTO_PREFIX = "AutoPrefix";

		#endregion

		#endregion

		#region Singleton References

		//static
		public static ParserCollection list = new ParserCollection();
		
		#endregion

		#region Declarations

		public string originalCode = "";
		public ProcessorCode rootProcessor = null;
		public string xml = "";
		/// <summary>
		/// Polls through WaitForProcess when processing must wait until Processor.IsCreated() is
		/// true.
		/// </summary>
		public Timer processTimer = new Timer();

		#endregion
		
		#region Properties

		public static string XMLFile
		{
			get
			{
				return(myConstants.folderConfig + "parsers.xml");
			}
		}

		public static string XMLSyncFile
		{
			get
			{
				return(myConstants.folderConfig + "sync\\parsers.xml");
			}
		}
				
		#endregion

		#region Constructors

		public Parser()
		{
			processTimer.Tick += new EventHandler(WaitForProcess);
		}

		#endregion

		#region Serialize Methods

		/// <summary>
		/// A later "processor" child replaces an earlier one, and children with other names are
		/// ignored; the processor built from XML must be a ProcessorCode, or the cast throws.
		/// </summary>
		public override void FromXML(XmlNode parserNode)
		{
			base.FromXML(parserNode);
			foreach(XmlNode n in parserNode.ChildNodes)
			{
				switch(n.Name)
				{
					case "processor":
						this.rootProcessor = (ProcessorCode)Processor.NewProcessor(n);
						break;
					case "originalCode":
						this.originalCode = n.InnerText;
						break;
				}
			}
		}

		public override void ToXML(ref XmlDocument xd, ref XmlNode parsersNode)
		{
			XmlNode parserNode = xd.CreateNode(XmlNodeType.Element, "parser", "");
			parsersNode.AppendChild(parserNode);
			base.ToXML(ref xd, ref parserNode);
			// originalCode is written only when a root processor exists, so a parser without
			// processors reloads with an empty code string.
			if(rootProcessor != null)
			{
				((Processor)rootProcessor).ToXML(ref xd, ref parserNode);
				XmlNode codeNode = xd.CreateNode(XmlNodeType.Element, "originalCode", "");
				codeNode.InnerText = this.originalCode;
				parserNode.AppendChild(codeNode);
			}
		}

		#endregion

		#region Public Processor Methods

		/// <summary>
		/// Takes the next free id from the shared list but does not add itself to it; callers must
		/// call list.Add.
		/// </summary>
		public Parser(string name)
		{
			this.Name = name;
			id = Parser.list.GetNextID();
			processTimer.Tick += new EventHandler(WaitForProcess);
		}

		public void Parse(string code, ref itemVal iv)
		{
		}

		/// <summary>
		/// Returns false without running anything when there is no tree; otherwise the input
		/// becomes the root's value and runs straight away, with show false.
		/// </summary>
		public bool Parse(string code)
		{
			if(this.rootProcessor == null)
				return(false);
			Processor.codeProcessor = this.rootProcessor;
			Processor.currentProcessor = this.rootProcessor;
			this.rootProcessor.Value = code;
			this.Process(false);
			return(true);			
		}

		public void AddItem(System.Collections.ArrayList vals)
		{
		}

		public static ArrayList GetParsersOfObjectType(string objectType)
		{
			ArrayList list = new ArrayList();
			return(list);
		}
		#endregion

		#region Static Methods

		/// <summary>
		/// Unless forced, asks tableConfig whether config entry 14 differs from the local file's
		/// creation time; if that check fails, nothing is written. Returns true only when the data
		/// was fetched and written to the sync file as UTF-8.
		/// </summary>
		public static bool Sync(bool force)
		{
			bool changed = force;
			if(!changed)
			{
				if(!tableConfig.HasChanged(14, File.GetCreationTime(Parser.XMLFile).Ticks, ref changed))
				{
					return(false);
				}
			}

			if(changed)
			{
				string xml = "";

				if(tableConfig.GetData(14, ref xml))
				{
					UTF8Encoding encoder = new UTF8Encoding();
					File.WriteAllBytes(XMLSyncFile, encoder.GetBytes(xml));
					return(true);
				}
			}
			return(false);
		}

		public static void SaveAll()
		{
            string message;
            // Under this version setting, saving is refused unless this monitor holds the lock; a
            // warning is shown and neither the file nor the table is written.
            if (Version.Vers == "talverio")
            {
                bool ok = (newDB.tableInfo.IsLockedByThisMoniter(Moniter.thisMoniter.id));
                if (!ok)
                {
                    message = "Invalid Admin session - please log off.";
                    MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            XmlDocument xd = new XmlDocument();
			xd.PreserveWhitespace = true;
			XmlNode decl = xd.CreateNode(XmlNodeType.XmlDeclaration, "?xml version='1.0'?", "");
			xd.AppendChild(decl);
			XmlNode parsersNode = xd.CreateNode(XmlNodeType.Element, "parsers", "");
			xd.AppendChild(parsersNode);
			// Each parser appends its own "parser" element under the root "parsers" node.
			foreach(Parser p in list)
			{
				p.ToXML(ref xd, ref parsersNode);
			}
			xd.Save(XMLFile);

            // The table copy is stored only after the file has been saved, and only under the same
            // version setting as the lock check.
            if (Version.Vers == "talverio")
                tableConfig.SetData(14, xd.OuterXml);
		}

		public static void LoadAll()
		{
            // Clearing first stops repeated loads from adding duplicates.
            list.Clear();

            if (File.Exists(XMLFile))
			{
				try
				{
					XmlDocument xd = new XmlDocument();
					// With no resolver, external DTDs and entities are not fetched while loading.
					xd.XmlResolver = null;
					xd.PreserveWhitespace = true;
					xd.Load(XMLFile);
					XmlNodeList parserNodes = xd.GetElementsByTagName("parser");
					foreach(XmlNode n in parserNodes)
					{
						Parser p = new Parser();
						p.FromXML(n);
						list.Add(p);
					}
				}
				catch(Exception ex)
				{
					// On a load error the parsers read so far stay in the list, and the built-ins
					// below are still added.
					MessageBox.Show("Error loading parsers: " + ex.Message,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				}
			}

			// Ensures the built-in entries exist even with no file; the id is fetched again from
			// the list, replacing the one the constructor set.
			if(!list.NameExists(Parser.PARSER_NONE))
			{
				Parser p = new Parser(Parser.PARSER_NONE);
				list.Add(p);
				p.id = list.GetNextID();
			}
			if(!list.NameExists(Parser.PARSER_RULES))
			{
				Parser p = new Parser(Parser.PARSER_RULES);
				p.id = list.GetNextID();
				list.Add(p);
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Depth-first search in child order. For example, root → Test →
		/// SelectObjectType("Invoice") returns "Invoice". Returns "" when no such processor exists.
		/// </summary>
		public string getObjectType(Processor processor)
		{
			if(processor.type == PROCESSOR_TYPE_SELECT_OBJECT_TYPE)
			{
				ProcessorSelectObject ps = (ProcessorSelectObject)processor;
				return(ps.ObjectType);
			}
			else
			{
				string value = "";
				foreach(Processor p in processor.children)
				{
					value = this.getObjectType(p);
					if(value != ""){
						return(value);
					}
				}
				return("");
			}
		}

		public string GetParserObjectType()
		{
			if(this.rootProcessor != null)
			{
				return(getObjectType(this.rootProcessor));
			}
			return("");
		}

		/// <summary>
		/// Tries parsers in list order and returns the first whose TestResult processor ends with
		/// value "True" after parsing the code; returns null if none match.
		/// </summary>
		public static Parser Find(string code)
		{
			foreach(Parser p in Parser.list)
			{
				//find the test result processor
				if(p.rootProcessor != null)
				{
					ProcessorTestResult testResult = null;

					// The TestResult processor is searched for only among the root's children,
					// grandchildren and great-grandchildren; deeper ones are not found, and
					// parsers without one are skipped.
					foreach(Processor trp in p.rootProcessor.children)
					{
						if(trp.type == Parser.PROCESSOR_TYPE_TEST_RESULT)
						{
							testResult = (ProcessorTestResult)trp;
							break;
						}
						else
						{
							foreach(Processor trp2 in trp.children)
							{
								if(trp2.type == Parser.PROCESSOR_TYPE_TEST_RESULT)
								{
									testResult = (ProcessorTestResult)trp2;
									break;
								}
								else
								{
									foreach(Processor trp3 in trp2.children)
									{
										if(trp3.type == Parser.PROCESSOR_TYPE_TEST_RESULT)
										{
											testResult = (ProcessorTestResult)trp3;
											break;
										}
									}
								}
							}
							if(testResult != null)
							{
								break;
							}
						}
					}

					if(testResult != null)
					{
						Processor.codeProcessor = p.rootProcessor;
						p.Parse(code);
						if(testResult.value == "True")				
						{
							return(p);
						}
					}
				}
			}
			return(null);
		}

		#endregion

		#region Timer Methods

		/// <summary>
		/// Stops the timer first so ticks don't pile up. If the processor isn't created yet it
		/// restarts and tries again on the next tick; when ShowValue returns true, Process is not
		/// called.
		/// </summary>
		public void WaitForProcess(object sender, EventArgs e)
		{
			processTimer.Stop();
			if(Processor.IsCreated())
			{
				if(!Processor.codeProcessor.ShowValue())
				{
					Processor.Process();
				}
			}
			else
			{
				processTimer.Start();
			}
		}

		/// <summary>
		/// show false always processes at once; show true waits, polling every 100 ms, until the
		/// processor exists.
		/// </summary>
		public void Process(bool show)
		{
			if(!show)
				Processor.Process();
			else if(!Processor.IsCreated())
			{
				processTimer.Interval = 100;
				processTimer.Start();
			}
			else Processor.Process();
		}

		#endregion

		#region getAllItems Methods

		/// <summary>
		/// SetItem and SelectObjectType add a pair and do not descend further; all other types,
		/// Combine included, recurse into their children. The object type is stored under the name
		/// Item.list.GetName(1) gives.
		/// </summary>
		public void getAllItems(Processor processor, ref itemVal items)
		{
			string type = processor.type;
			switch(type)
			{
				case PROCESSOR_TYPE_COMBINE:
					break;
				case PROCESSOR_TYPE_SET_ITEM:
					ProcessorSetItem psi = (ProcessorSetItem)processor;
					items.Add(psi.Item, psi.value);
					return;
				case PROCESSOR_TYPE_SELECT_OBJECT_TYPE:
					ProcessorSelectObject pso = (ProcessorSelectObject)processor;
					items.Add(Item.list.GetName(1), pso.ObjectType);
					return;
			}

			foreach(Processor p in processor.children)
			{
				getAllItems(p, ref items);
			}
		}

		/// <summary>
		/// Runs in two passes: the first collects values, and the second re-adds SetItem values
		/// containing "{" with each "{name}" replaced. For example, Code=AB12 and "{Code}-X" give
		/// "AB12-X", which then goes through Item.ConvertNamesToValues.
		/// </summary>
		public void GetAllItems(ref itemVal items)
		{
			if(rootProcessor != null)
			{
				//loop through all sub processors that can stand 
				//on their own
				foreach(Processor p in rootProcessor.children)
				{
					getAllItems(p, ref items);
				}

				//replace item names in set item values with the values found above
				foreach(Processor p in rootProcessor.children)
				{
					switch(p.type)
					{
						case PROCESSOR_TYPE_SET_ITEM:
							ProcessorSetItem psi = (ProcessorSetItem)p;
							if(psi.value.IndexOf("{") > -1)
							{
								string value = psi.value;
								for(int i=0; i<items.Count(); i++)
								{
									value = value.Replace("{" + items.GetName(i) + "}", items.GetVal(i));
								}
								value = Item.ConvertNamesToValues(value);
								items.Add(psi.Item, value);
							}
							continue;
					}

					//then do the same for the children of any other processor
					foreach(Processor pp in p.children)
					{
						switch(pp.type)
						{
							case PROCESSOR_TYPE_SET_ITEM:
								ProcessorSetItem psi = (ProcessorSetItem)pp;
								if(psi.value.IndexOf("{") > -1)
								{
									string value = psi.value;
									for(int i=0; i<items.Count(); i++)
									{
										value = value.Replace("{" + items.GetName(i) + "}", items.GetVal(i));
									}
									value = Item.ConvertNamesToValues(value);
									items.Add(psi.Item, value);
								}
								break;
						}
					}
				}
			}
		}

		#endregion
	}
}
