/*
 * Models a user account with a password, a quick-logon string, permitted function IDs and
 * contacts, serialized into the parent XML by ToXML and FromXML. A separate per-user configuration
 * of grid views and function options lives in its own file, loaded and saved on background threads
 * by LoadConfig and SaveConfig. A static lock shared by all users guards functionOptions during
 * those threads and during option reads and writes. In the version checked through Version.Vers,
 * the configuration is also mirrored to newDB.tableUserConfig.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using newDB;
using Common;

namespace ObjectCollections
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class User : myObjectBase
	{
		/// <summary>
		/// Holds UserFunctionOption entries, with at most one per (FunctionID, Option) pair,
		/// because SetFunctionOption and ConfigFromXML both look the pair up before adding.
		/// </summary>
		public ArrayList functionOptions = new ArrayList();

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public FunctionNameCollection Functions
		{
			get
			{
				return functions;
			}
		}
		private FunctionNameCollection functions = new FunctionNameCollection();

		/// <summary>
		/// Per-user grid layouts, unique by Name when filled from ConfigFromXML.
		/// </summary>
		public GridViewCollection views = new GridViewCollection();
		
		private string password;
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		private string quickLogon;
		public string QuickLogon
		{
			get
			{
				return quickLogon;
			}
			set
			{
				quickLogon = value;
			}
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ContactCollection Contacts
		{
			get
			{
				return contacts;
			}
		}
		ContactCollection contacts = new ContactCollection();
		
		
		/// <summary>
		/// Linear search on the (functionID, option) pair, skipping null entries; returns null when
		/// nothing matches. The callers in this class invoke it while holding locked.
		/// </summary>
		private UserFunctionOption GetUserFunctionOption(int functionID, string option)
		{
			UserFunctionOption retVal = null;
			for(int i = 0; i < functionOptions.Count; i++)
			{
				retVal = (UserFunctionOption)functionOptions[i];
				if(retVal != null) 
				{
					if(retVal.FunctionID == functionID && retVal.Option == option)
					{
						return retVal;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Static, so a single lock serializes option access and config load and save across every
		/// User instance, not just this one.
		/// </summary>
		public static object locked = new object();
		/// <summary>
		/// Updates an existing entry or adds one. Setting (5, "width") to "80" and then to "90"
		/// leaves a single entry with the value "90".
		/// </summary>
		public void SetFunctionOption(int functionID, string option, string value)
		{
			lock(locked)
			{
				UserFunctionOption funcOption = GetUserFunctionOption(functionID, option);
				if(funcOption != null) funcOption.Value = value;
				else
				{
					funcOption = new UserFunctionOption();
					functionOptions.Add(funcOption);
					funcOption.FunctionID = functionID;
					funcOption.Option = option;
					funcOption.Value = value;
				}
			}
		}

		/// <summary>
		/// Returns null when the option was never set, so callers need their own default.
		/// </summary>
		public string GetFunctionOption(int functionID, string option)
		{
			lock(locked)
			{
				UserFunctionOption funcOption = GetUserFunctionOption(functionID, option);
				if(funcOption != null) return funcOption.Value;
				return null;
			}
		}


		/// <summary>
		/// After the base fields, writes password, quickLogon, one "functionID" element per
		/// function and one "contact" element per contact, each filled by Contact.ToXML. FromXML
		/// reads the same names back.
		/// </summary>
		public override void ToXML (ref XmlDocument xd, ref XmlNode itemNode)
		{
			base.ToXML (ref xd, ref itemNode);
			
			XmlNode xnode;
			xnode = xd.CreateNode(XmlNodeType.Element, "password", "");
			xnode.InnerText = Password;
			itemNode.AppendChild(xnode);
			
			xnode = xd.CreateNode(XmlNodeType.Element, "quickLogon", "");
			xnode.InnerText = QuickLogon;
			itemNode.AppendChild(xnode);

			if(functions != null)
			{
				foreach(FunctionName fn in functions)
				{
					xnode = xd.CreateNode(XmlNodeType.Element, "functionID", "");
					xnode.InnerText = fn.functionID.ToString();
					itemNode.AppendChild(xnode);
				}
			}

			if(contacts != null)
			{
				foreach(Contact con in contacts)
				{
					xnode = xd.CreateNode(XmlNodeType.Element, "contact", "");
					itemNode.AppendChild(xnode);
					con.ToXML (ref xd, ref xnode);
				}
			}
		}
		/// <summary>
		/// Entries already in memory take precedence: a GridView whose Name already exists, or an
		/// option whose (FunctionID, Option) pair already exists, is discarded rather than
		/// overwriting the loaded one.
		/// </summary>
		public void ConfigFromXML(XmlNode mainNode)
		{
			foreach(XmlNode node in mainNode.ChildNodes)
			{
				switch(node.Name)
				{
					case("GridView"):
						GridView gridView = new GridView();
						gridView.FromXML(node);
						bool exists = false;
                        foreach (GridView view in views)
                        {
                            if (view.Name == gridView.Name)
                            {
                                exists = true;
                                break;
                            }
                        }
						if(!exists) views.Add(gridView);
						break;

					case("userFunctionOption"):
						UserFunctionOption userFunctionOption = new UserFunctionOption();
						userFunctionOption.FromXML(node);
						UserFunctionOption options = GetUserFunctionOption(userFunctionOption.FunctionID, userFunctionOption.Option);
						if(options == null) functionOptions.Add(userFunctionOption);
						break;
				}
			}
		}
		
		/// <summary>
		/// For sub-account 3 and user id 7 this gives folderConfig + "userConfig_3_7.xml", so each
		/// user gets a separate file within each sub-account.
		/// </summary>
		public string configXMLFile
		{
			get
			{
				return string.Format("{0}userConfig_{1}_{2}.xml", myConstants.folderConfig, Account.thisSubAccount.id, id);
			}
		}
		
		/// <summary>
		/// Returns immediately; the save runs on a background thread, which does not keep the
		/// process alive at exit.
		/// </summary>
		public void SaveConfig ()
		{
			Thread newTh = new Thread(new ThreadStart(threadSaveConfig));
			newTh.IsBackground = true;
			newTh.Start();
		}

		public void threadSaveConfig()
		{
			Moniter.status.BeginProgress("Saving User Configuration:");
			XmlDocument xd = new XmlDocument();
			xd.PreserveWhitespace = true;
			
			XmlNode root = xd.CreateNode(XmlNodeType.XmlDeclaration, "?xml version='1.0'?", "");
			xd.AppendChild(root);
			
			XmlNode xe = xd.CreateNode(XmlNodeType.Element, "userConfig", "");
			xd.AppendChild(xe);
			
			// Only serialization is under the lock, so option changes cannot alter the lists
			// mid-enumeration; the file and database writes happen after the lock is released.
			lock(locked)
			{
				ConfigToXML(ref xd, ref xe);
			}
			
			xd.Save (configXMLFile);
            if (Version.Vers == Version.VERSION_TALVERIO)
            {
                newDB.tableUserConfig.SetData(Account.thisSubAccount.id, id, xd.OuterXml);
            }
            Moniter.status.EndProgress();
		}
		
		public void ConfigToXML (ref XmlDocument xd, ref XmlNode mainNode)
		{
			foreach(GridView gridView in views)
			{
				gridView.ToXML(ref xd, ref mainNode);
			}
			
			foreach(UserFunctionOption userFunctionOption in functionOptions)
			{
				userFunctionOption.ToXML(ref xd, ref mainNode);
			}
		}
		
		/// <summary>
		/// Progress is begun on the calling thread and ended by threadLoadConfig on the worker, so
		/// the config may still be loading after this returns.
		/// </summary>
		public void LoadConfig()
		{
			Moniter.status.BeginProgress("Loading User Configuration:");
			Thread newTh = new Thread (new ThreadStart(threadLoadConfig));
			newTh.IsBackground = true;
			newTh.Start();
		}

		private void threadLoadConfig ()
		{
			lock (locked)
			{
                // In this version the database copy first overwrites the local file, and the load
                // below then reads from that file.
                if (Version.Vers == Version.VERSION_TALVERIO)
                {
                    string strData = "";
                    if (newDB.tableUserConfig.GetData(Account.thisSubAccount.id, id, ref strData))
                    {
                        System.Text.UTF8Encoding asen = new System.Text.UTF8Encoding();
                        System.IO.File.WriteAllBytes(configXMLFile, asen.GetBytes(strData));
                    }
                }
				if(File.Exists(configXMLFile))
				{
					try
					{
						XmlDocument xd = new XmlDocument();
				xd.PreserveWhitespace = true;
						xd.Load(configXMLFile);
						XmlNodeList xnl = xd.GetElementsByTagName("userConfig");
						// The configuration is applied only when exactly one "userConfig" element
						// exists. Exceptions are swallowed, so EndProgress still runs.
						if(xnl.Count == 1)
						{
							ConfigFromXML(xnl[0]);
						}
					}
					catch{}
				}
			
			}				
			
			Moniter.status.EndProgress();
		}
		/// <summary>
		/// Appends to the existing functions and contacts collections rather than clearing them
		/// first.
		/// </summary>
		public override void FromXML (XmlNode itemNode)
		{
			base.FromXML (itemNode);

			foreach(XmlNode node in itemNode.ChildNodes)
			{
				switch(node.Name)
				{
					case("password"):
						Password = node.InnerText;
						break;
					case("quickLogon"):
						QuickLogon = node.InnerText;
						break;
					case("functionID"):
						try
						{
							FunctionName fn = new FunctionName();
							functions.Add(fn);
							fn.functionID = int.Parse(node.InnerText);
						}
						catch{}
						break;
					case ("contact"):
						Contact con = new Contact();
						contacts.Add(con);
						con.FromXML(node);
						break;
				}
			}
		}
	}
}
