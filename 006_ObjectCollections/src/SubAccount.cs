/*
 * Holds a sub-account's users and contacts and serializes them as "user" and "contact" child
 * elements after the base fields. It rebuilds them from those elements, checks a user name and
 * password pair, and resolves a quick-logon code to stored credentials.
 */
using System.Xml;
using System.ComponentModel;
using newDB;

namespace ObjectCollections
{
  /// <summary>
  /// Summary description for SubAccount.
  /// </summary>
  public class SubAccount : myObjectBase
  {
		public UserCollection users = new UserCollection();

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ContactCollection Contacts
		{
			get
			{
				return contacts;
			}
		}
		ContactCollection contacts = new ContactCollection();

		public override void ToXML (ref XmlDocument xd, ref XmlNode itemNode)
		{
			// Base fields are written first, so the user and contact elements follow them under
			// the same node.
			base.ToXML (ref xd, ref itemNode);
			
			XmlNode xnode;
			foreach(User user in users)
			{
				xnode = xd.CreateNode(XmlNodeType.Element, "user", "");
				itemNode.AppendChild(xnode);
				user.ToXML (ref xd, ref xnode);
			}

			foreach(Contact contact in contacts)
			{
				xnode = xd.CreateNode(XmlNodeType.Element, "contact", "");
				itemNode.AppendChild(xnode);
				contact.ToXML (ref xd, ref xnode);
			}
		}
		
		public override void FromXML (XmlNode itemNode)
		{
			base.FromXML (itemNode);
			// Other element names are skipped, and existing entries are not cleared, so loading
			// into a filled object appends to it.
			foreach(XmlNode node in itemNode.ChildNodes)
			{
				switch (node.Name)
				{
					case ("user"):
						User user = new User();
						// The user is added before FromXML fills it, so it stays in the collection
						// even if parsing fails partway.
						users.Add (user);
						user.FromXML (node);
						break;
					case ("contact"):
						Contact con = new Contact();
						contacts.Add(con);
						con.FromXML(node);
						break;
				}
			}
		}
		
		public bool VarifyUser (string userName, string password)
		{
			User user = (User)users.FromName(userName);
			// A null lookup result and a password mismatch both give false.
			if (user != null)
			{
				if (user.Password == password) return true;
			}
			return false;
		}
    
    public bool IsQuickLogon(string code, ref string username, ref string password)
    {
      // Users are scanned in collection order and the first matching QuickLogon wins; when none
      // match, the ref arguments keep their incoming values.
      foreach(User user in users)
      {
        if (user.QuickLogon == code)
        {
          username = user.Name;
          password = user.Password;
          return true;
        }
      }
      return false;
    }
    
  }
}
