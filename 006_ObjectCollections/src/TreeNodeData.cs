/*
 * Plain data record for a tree node: a type string with TREE_TYPE_ constants alongside it, an
 * arbitrary object and an id, all starting empty.
 */
using System;

namespace ObjectCollections
{
	public class TreeNodeData
	{
		public TreeNodeData()
		{
		}

		public const string TREE_TYPE_ARCHIVE = "Archive";
		public const string TREE_TYPE_OBJECT = "Object";
		public const string TREE_TYPE_GOODS_IN = "GoodsIn";
		public const string TREE_TYPE_GOODS_OUT = "GoodsOut";
		public const string TREE_TYPE_ROOT = "Root";

		public string type = "";
		public object objectType = "";
		public string id = "";
	}
}
