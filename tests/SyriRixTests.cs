using System;
using System.IO;
using Xunit;

using Common;
using newDB;
using ObjectCollections;

namespace Tests
{
	/// <summary>
	/// Start-up of the program on the starter data (data/Config), through the loaders
	/// startupTimer_Tick and finishStart call.
	/// </summary>
	public class SyriRixTests
	{
		static string Root()
		{
			DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!File.Exists(Path.Combine(d.FullName, "LabWriter.slnx")))
				d = d.Parent;
			return d.FullName;
		}

		string dir;

		/// <summary>
		/// A copy of the starter configuration becomes the config folder; the images folder is the
		/// starter one. Done in the constructor: the status icons load when Moniter is first
		/// touched, which Mono may do as soon as a test method is compiled.
		/// </summary>
		public SyriRixTests()
		{
			dir = Path.Combine(Path.GetTempPath(), "syririx_" + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(dir);
			foreach (string f in Directory.GetFiles(Path.Combine(Root(), "data", "Config")))
				File.Copy(f, dir + Path.GetFileName(f));
			myConstants.folderConfig = dir;
			myConstants.folderImages = Path.Combine(Root(), "data", "Images") + "/";
		}

		[Fact]
		public void StarterData_GivesTheStationTheOperatorAndTheLabelFunction()
		{
			myObjectBase.LoadLocalInfo();
			Moniter.LoadAll();
			Account.LoadAll();
			Synchronise.syncConfig.LoadConfig();

			// startupTimer_Tick
			Moniter station = (Moniter)Moniter.list.FromID(myObjectBase.moniterID);
			Assert.NotNull(station);
			SubAccount sub = (SubAccount)Account.thisAccount.subAccounts.FromID(station.subAccountID);
			Assert.NotNull(sub);
			Assert.IsType<ConnectionInfoAccess>(ConnectionInfo.connectionData);
			Assert.IsType<ConnectionInfoAccess>(ConnectionInfo.connectionSystem);

			// finishStart and doLogonToFunction
			User user = (User)sub.users.FromName("operator");
			Assert.NotNull(user);
			FunctionBase fb = (FunctionBase)FunctionBase.list.FromName(user.Functions[0].Name);
			Assert.NotNull(fb);
			Assert.Equal(Function.TYPE_LABWRITER, fb.Type);

			// the label screen: a template, and a device of its type for the queues
			bool queueDevice = false;
			foreach (Template t in Template.list)
				foreach (Device dev in station.devices)
					if (dev.Type == t.DeviceType) queueDevice = true;
			Assert.True(queueDevice);
		}

		[Fact]
		public void DoSync_BringsTheConfigurationFromTheDatabase()
		{
			string connection = "<connection><type>dbTypeAccess</type><databaseType>{0}</databaseType><dbPath>" + dir + "sync.mdb</dbPath></connection>";
			File.WriteAllText(dir + "moniterInfo.xml", "<?xml version='1.0'?><localInfo><moniterID>0</moniterID>"
				+ string.Format(connection, "dbData") + string.Format(connection, "dbSystem") + "</localInfo>");
			myObjectBase.LoadLocalInfo();
			tableConfig.db = null;
			Assert.True(((ConnectionInfoAccess)ConnectionInfo.connectionSystem).CreateDatabase());
			Assert.True(tableConfig.CreateTable());
			Assert.True(tableConfig.SetData(tableConfig.DATA_TYPE_FUNCTION,
				"<?xml version='1.0'?><functions><function><name>Synced</name><id>3</id><type>LabWriter</type></function></functions>"));

			Synchronise.syncConfig.DoSync();
			Synchronise.syncConfig.LoadConfig();

			Assert.NotNull(FunctionBase.list.FromName("Synced"));
			// nothing in the database for items: the local file stays
			Assert.NotNull(Item.list.FromName("TimeStamp"));
		}
	}
}
