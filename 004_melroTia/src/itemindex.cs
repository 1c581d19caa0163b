using ObjectCollections;

namespace melroTia
{
	/// <summary>
	/// Ids of the system items a scanned record carries (Item.SYSTEM_ITEM_*), under the names the
	/// verify screen uses for them.
	/// </summary>
	public static class itemindex
	{
		public enum Value
		{
			ContainerID = Item.SYSTEM_ITEM_ID,
			Table = Item.SYSTEM_ITEM_OBJECT_TYPE,
			TransactionDate = Item.SYSTEM_ITEM_DATETIME,
			DeviceMoniterID = Item.SYSTEM_ITEM_PARSER,
			BarCode = Item.SYSTEM_ITEM_DATA
		}
	}
}
