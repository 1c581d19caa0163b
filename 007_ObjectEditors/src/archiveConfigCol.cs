using newDB;

namespace ObjectEditors
{
	/// <summary>
	/// Column numbers (s&lt;N&gt;) of an archiveConfig record as the ResetArchive sample layout writes
	/// it. They are the data-record columns of newDB.tableData.fields, read back by the Archive
	/// screen under the same numbers (id, item type, object type, time, parent, display data).
	/// </summary>
	public static class archiveConfigCol
	{
		public const int colNodeID = (int)tableData.fields.id;
		public const int colObject = (int)tableData.fields.Object;
		public const int colNodeType = (int)tableData.fields.Type;
		public const int colUniqueNumber = (int)tableData.fields.Time;
		public const int colDescription = (int)tableData.fields.template;
		public const int colUniqueName = (int)tableData.fields.Lot;
		public const int colSubAccountName = (int)tableData.fields.SubAccount;
		public const int colParentID = (int)tableData.fields.Parent;
		public const int colText = (int)tableData.fields.XMLData;
	}
}
