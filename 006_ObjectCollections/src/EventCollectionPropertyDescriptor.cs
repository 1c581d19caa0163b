namespace ObjectCollections
{
	/// <summary>
	/// Lets the property grid show one function event as an entry named "#index", labelled with the event's Name.
	/// </summary>
	public class EventCollectionPropertyDescriptor : CollectionPropertyDescriptor
	{
		public EventCollectionPropertyDescriptor(EventCollection coll, int idx) : base(coll, idx, "Function event.", i => coll[i])
		{
		}
	}
}
