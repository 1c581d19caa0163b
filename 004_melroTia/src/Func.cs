using newDB;

namespace melroTia
{
	/// <summary>
	/// Column ids (s&lt;N&gt;) of the archive records ControlArchive reads and writes in the
	/// archiveConfig and archive tables. They are the columns of tableData.fields, under the names
	/// the archive screen gives them; int constants so that itemVal.Add(int, ..) and
	/// string.Format("s{0}", ..) take them as they are.
	/// </summary>
	public static class Func
	{
		public const int id = (int)tableData.fields.id;
		public const int ItemType = (int)tableData.fields.Object;
		public const int AttachmentDesc = (int)tableData.fields.contStatus;
		public const int ObjectType = (int)tableData.fields.Type;
		public const int FunctionName = (int)tableData.fields.Function;
		public const int ModTime = (int)tableData.fields.Time;
		public const int ObjectData = (int)tableData.fields.Additional;
		public const int ObjectName = (int)tableData.fields.template;
		public const int Ref = (int)tableData.fields.Lot;
		public const int CallingItem = (int)tableData.fields.Form;
		public const int SubAccount = (int)tableData.fields.SubAccount;
		public const int ArchiveParent = (int)tableData.fields.Parent;
		public const int ArchiveData = (int)tableData.fields.XMLData;
	}
}
