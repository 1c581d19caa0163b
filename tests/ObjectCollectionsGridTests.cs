using System;
using System.ComponentModel;
using System.Linq;
using ObjectCollections;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Property-grid rules of ObjectCollections that a job rests on.
	/// </summary>
	[Collection("ObjectCollections static lists")]
	public class ObjectCollectionsGridTests
	{
		// The program's images (data/Images), needed by Moniter's status icons before its first use.
		public ObjectCollectionsGridTests()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!System.IO.File.Exists(System.IO.Path.Combine(dir, "LabWriter.slnx"))) dir = System.IO.Path.GetDirectoryName(dir.TrimEnd('/'));
			Common.myConstants.folderImages = System.IO.Path.Combine(dir, "data", "Images") + "/";
		}

		/// <summary>
		/// The grid's context: only the edited object matters to the converters.
		/// </summary>
		class GridContext : ITypeDescriptorContext
		{
			object instance;
			public GridContext(object instance) { this.instance = instance; }
			public IContainer Container { get { return null; } }
			public object Instance { get { return instance; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService(Type serviceType) { return null; }
		}

		// A receiving com port saves each record into the cache directory its Direction names
		// (ComPort.MoniterRecord), so the devices tab must offer "Out" and the directories of the
		// port's own device, not those of another device.
		[Fact]
		public void ComPortDirectionOffersOutAndTheCacheDirectoriesOfItsDevice()
		{
			Device other = new Device();
			CacheDirectory elsewhere = new CacheDirectory();
			elsewhere.Name = "Elsewhere";
			other.CacheDirectorys.Add(elsewhere);

			Device reader = new Device();
			ComPort port = new ComPort();
			CacheDirectory scans = new CacheDirectory();
			scans.Name = "Scans";
			reader.ComPorts.Add(port);
			reader.CacheDirectorys.Add(scans);

			Moniter m = new Moniter();
			m.devices.Add(other);
			m.devices.Add(reader);
			Moniter saved = Moniter.thisMoniter;
			Moniter.thisMoniter = m;
			try
			{
				TypeConverter conv = TypeDescriptor.GetProperties(port)["Direction"].Converter;
				object[] values = conv.GetStandardValues(new GridContext(port)).Cast<object>().ToArray();
				Assert.Equal(new object[] { "Out", "Scans" }, values);
			}
			finally
			{
				Moniter.thisMoniter = saved;
			}
		}
	}
}
