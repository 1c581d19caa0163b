/*
 * Wraps a WinForms TreeView with lookup and insert helpers. Nodes are found by depth-first search
 * from each root in turn, either by Name, which is the id string given at creation, or by Text
 * plus a value in the node's itemVal tag. createNode sets Name from the id and, when an image url
 * is given, takes the image index from the myImageList. ImageList must therefore be assigned
 * before adding nodes with images. The AddNode overloads place a new node at the root or under the
 * first node whose Name matches the parent id.
 */
using System;
using System.Windows.Forms;
using Common;

namespace ObjectCollections
{
	public class myTree
	{
		/// <summary>
		/// returns itemVal tag of a tn.tag.
		/// </summary>
		/// <param name="tn"></param>
		/// <returns></returns>
		public static itemVal GetTagRecord(TreeNode tn)
		{
			// Returns null for a null node or a null Tag; a Tag that is not an itemVal makes the
			// cast throw InvalidCastException.
			if(tn != null)
			if(tn.Tag != null)
			{
				return (itemVal)tn.Tag;
			}
			return null;
		}

        public const string PATH_ARCHIVE_OBJECTS = "/images/archiveobjects/";
        public const string PATH_OBJECTS = "/images/objects/";
        public const string PATH_DEVICES = "";
        public const string PATH_REPORTS = "";
        public const string PATH_PARSERS= "";
        public const string PATH_ITEMS = "";
        public const string PATH_FUNCTIONS = "";
        public const string PATH_ACCOUNTS = "";
        public const string PATH_GENERAL = "/images/";


        protected TreeView tv = null;
		protected myImageList treeImageList = null;
		protected string path = "";


		/// <summary>
		/// Setting this also pushes GetImageList() into the TreeView, so tv must already be
		/// non-null.
		/// </summary>
		public myImageList ImageList
		{
			set
			{
				treeImageList = value;
				tv.ImageList = treeImageList.GetImageList();
			}
			get{ return treeImageList; }
		}
		/// <summary>
		/// Requires the TreeView to have an ImageList; otherwise tv.ImageList is null and this
		/// throws NullReferenceException.
		/// </summary>
		public System.Windows.Forms.ImageList.ImageCollection Images
		{
			get{ return tv.ImageList.Images; }
		}
		public TreeNodeCollection Nodes
		{
			get{ return tv.Nodes; }
		}



		public myTree(TreeView tv, string path)
		{
			this.tv = tv;
			this.path = path;
		}
		/// <summary>
		/// Pre-order depth-first search by Name, checking the node itself and then each child
		/// subtree in order; returns the first match or null.
		/// </summary>
		public TreeNode getNode(TreeNode targetNode, string id)
		{
			if(targetNode.Name == id)
				return targetNode;
			else
			{
				TreeNode nextNode;
				foreach (TreeNode tn in targetNode.Nodes)
				{
					nextNode = this.getNode(tn, id);
					if(nextNode != null)
						return nextNode;
				}
				return null;
			}
		}
		public TreeNode GetNode(string id)
		{
			TreeNode nextNode;
			foreach (TreeNode tn in tv.Nodes)
			{
				nextNode = this.getNode(tn, id);
				if(nextNode != null)
					return nextNode;
			}
			return null;
		}
		/// <summary>
		/// Compares Name with id.ToString(), so 7 matches "7" but not "07".
		/// </summary>
		public TreeNode getNode(TreeNode targetNode, int id)
		{
			if(targetNode.Name == id.ToString())
				return targetNode;
			else
			{
				TreeNode nextNode;
				foreach (TreeNode tn in targetNode.Nodes)
				{
					nextNode = this.getNode(tn, id);
					if(nextNode != null)
						return nextNode;
				}
				return null;
			}
		}
		public TreeNode GetNode(int id)
		{
			TreeNode nextNode;
			foreach (TreeNode tn in tv.Nodes)
			{
				nextNode = this.getNode(tn, id);
				if(nextNode != null)
					return nextNode;
			}
			return null;
		}
		
		/// <summary>
		/// Matches when Text equals text and the itemVal tag's value under key "10" equals
		/// subAccount. A node whose text matches but whose account does not is passed over, and the
		/// search continues into its children. A Tag of another type makes the cast throw.
		/// </summary>
		public TreeNode getNodeText(TreeNode targetNode, string text, string subAccount)
		{
			if(targetNode.Text == text)
			{
				itemVal tag = (itemVal)targetNode.Tag;
				if(tag != null)
				{
					//  The user name is always 
					//  under the key: 10.ToString();
					string s = 10.ToString();
					string v = tag.GetVal(s);

					if(v == subAccount)
						return targetNode;
				}
			}
			
			TreeNode nextNode;
			foreach (TreeNode tn in targetNode.Nodes)
			{
				nextNode = this.getNodeText(tn, text, subAccount);
				if(nextNode != null)
					return nextNode;
			}
			return null;
		}
		public TreeNode GetNodeText(string text, string subAccount)
		{
			TreeNode nextNode;
			foreach (TreeNode tn in tv.Nodes)
			{
				nextNode = this.getNodeText(tn, text, subAccount);
				if(nextNode != null)
					return nextNode;
			}
			return null;
		}


		public System.Windows.Forms.TreeNode createNode(int id, string name, string imageurl, object tag)
		{
			return this.createNode(id.ToString(), name, imageurl, tag);
		}
		/// <summary>
		/// An empty imageurl leaves the default image index. Otherwise treeImageList must be set,
		/// since GetIndex is called on it, and the selected image matches the normal one.
		/// </summary>
		public System.Windows.Forms.TreeNode createNode(string id, string name, string imageurl, object tag)
		{
			System.Windows.Forms.TreeNode tN = new System.Windows.Forms.TreeNode();
			tN.Name = id;
			tN.Text = name;
			if(imageurl != "")
			{
				tN.ImageIndex = treeImageList.GetIndex(imageurl);
				tN.SelectedImageIndex = tN.ImageIndex;
			}
			tN.Tag = tag;
			return tN;
		}

		/// <summary>
		/// Adds saveNode under the first node in pre-order whose Text, not Name, equals
		/// nodeParentName; returns false and adds nothing if none matches.
		/// </summary>
		public bool addNode(TreeNode testNode, TreeNode saveNode, string nodeParentName)
		{
			if(testNode.Text == nodeParentName)
			{
				testNode.Nodes.Add(saveNode);
				return true;
			}
			else
			{
				foreach (TreeNode tn in testNode.Nodes)
				{
					if(this.addNode(tn, saveNode, nodeParentName))
						return true;
				}
				return false;
			}
		}

		public TreeNode AddNode(string parentid, string id, string name, string imageurl, object tag)
		{
			return AddNode(parentid, id, name, imageurl, tag, false);
		}
		/// <summary>
		/// A parentid of -1 adds the node at the root. If no node has Name equal to parentid, no
		/// node is created and null is returned.
		/// </summary>
		public TreeNode AddNode(int parentid, int id, string name, string imageurl, object tag)
		{
			System.Windows.Forms.TreeNode tn = null;
			if(parentid == -1)
			{
				tn = this.createNode(id, name, imageurl, tag);
				tv.Nodes.Add(tn);
				return tn;
			}
			else
			{
				System.Windows.Forms.TreeNode ptn = this.GetNode(parentid);
				if(ptn != null)
				{
					tn = this.createNode(id, name, imageurl, tag);
					ptn.Nodes.Add(tn);
					return tn;
				}
				else
					return tn;
			}
		}

		/// <summary>
		/// The node is created before the parent is looked up. If parentid is non-empty and not
		/// found, the node is dropped and null returned. It is selected only when it was added and
		/// selected is true.
		/// </summary>
		public TreeNode AddNode(string parentid, string id, string name, string imageurl, object tag, bool selected)
		{
			System.Windows.Forms.TreeNode oldtn = null;
			System.Windows.Forms.TreeNode tn = this.createNode(id, name, imageurl, tag);
			if(parentid == "")
			{
				tv.Nodes.Add(tn);
				oldtn = tn;
			}
			else
			{
				System.Windows.Forms.TreeNode ptn = this.GetNode(parentid);
				if(ptn != null)
				{
					ptn.Nodes.Add(tn);
					oldtn = tn;
				}
			}
			if(oldtn != null && selected)
				tv.SelectedNode = tn;
			return oldtn;
		}



		/// <summary>
		/// Returns the integer after the last ~, e.g. "parent~12" gives 12 and "a~b~5" gives 5. A
		/// string with no ~ gives -1, and a non-numeric tail makes int.Parse throw FormatException.
		/// </summary>
		public int GetNodeID(string s)
		{
			// s is parent~curintnode
			if(s.IndexOf("~") == -1)
				return -1;
			else
			{
				int pos = s.LastIndexOf("~");
				s = s.Substring(pos+1);
				return int.Parse(s);
			}
		}


	}
}
