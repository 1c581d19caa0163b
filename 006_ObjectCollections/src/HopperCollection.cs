using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// The hoppers of a device, in device order: a hopper's index in the list is its number on
	/// the device (index 0 is the first hopper).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class HopperCollection : myCollectionBase
	{
		public HopperCollection()
		{
		}

		/// <summary>
		/// Index of the first hopper with this name, or -1.
		/// </summary>
		public int GetHopperIndex(string hopperName)
		{
			for (int i = 0; i < List.Count; i++)
			{
				if (((Hopper)List[i]).Name == hopperName)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// An index outside the list counts as not empty.
		/// </summary>
		public bool HopperEmpty(int index)
		{
			if (index < 0 || index >= List.Count)
				return false;
			return ((Hopper)List[index]).empty;
		}

		public void SetHopperEmpty(int index)
		{
			if (index >= 0 && index < List.Count)
				((Hopper)List[index]).empty = true;
		}

		/// <summary>
		/// All hoppers are taken as full again.
		/// </summary>
		public void Refill()
		{
			foreach (Hopper h in List)
				h.empty = false;
		}

		/// <summary>
		/// The next hopper after index, going round past the last one to the first, that has the
		/// same colour and is not empty; -1 if there is none. The hopper at index itself is not
		/// a candidate.
		/// </summary>
		public int GetNextSimilarHopperIndex(int index)
		{
			if (index < 0 || index >= List.Count)
				return -1;

			System.Drawing.Color color = ((Hopper)List[index]).Color;
			for (int step = 1; step < List.Count; step++)
			{
				int i = (index + step) % List.Count;
				Hopper h = (Hopper)List[i];
				if (!h.empty && h.Color.ToArgb() == color.ToArgb())
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Gives an id from GetNextID to each hopper that still has id -1; the others keep theirs.
		/// </summary>
		public void UpdateIDs()
		{
			foreach (Hopper h in List)
			{
				if (h.id == -1) h.id = GetNextID();
			}
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return myObjectPropertyDescriptor.GetProperties(this);
		}

		public override string ToString()
		{
			return "Hoppers";
		}
	}
}
