/*
 * Runs newDB's table classes against one Access database file that the AccessFile fixture makes
 * once for the class. The fixture creates a temporary .mdb, points both the system and the data
 * connection at it and creates six tables. Each test then builds table objects that reach that
 * file through the static connection settings, so the fixture has to run first. All tests share
 * the file, so rows one test adds stay there for the others, and each test uses its own ids.
 */
using System;
using System.Collections;
using System.IO;
using Common;
using newDB;
using Xunit;

namespace Tests
{
	// newDB's tables as the archive, view and configuration screens call them, on an Access
	// connection (AccessDB through the OleDb replacement) to a database made the program's way.
	public class NewDbTests : IClassFixture<NewDbTests.AccessFile>
	{
		public class AccessFile
		{
			public AccessFile()
			{
				string dir = Path.Combine(Path.GetTempPath(), "newdb-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(dir);
				ConnectionInfoAccess cia = new ConnectionInfoAccess();
				cia.dbPath = Path.Combine(dir, "lab.mdb");
				Assert.True(cia.CreateDatabase());
				// Both connections get the same settings, so system and data tables live in the
				// same file.
				ConnectionInfo.connectionSystem = cia;
				ConnectionInfo.connectionData = cia;
				AccessDB db = new AccessDB(Database.TYPE_SYSTEM);
				// A failed table creation reports db.errorString as the assertion message.
				foreach (string t in new string[] { "config", "info", "data", "dataFull", "archive", "archiveConfig" })
					Assert.True(db.CreateTable(t), db.errorString);
			}
		}

		/// <summary>
		/// Keys are the numeric field positions as strings; for example, tableData.fields.id cast
		/// to int gives the key of the id value.
		/// </summary>
		static itemVal Record(string id, string archiveParent)
		{
			itemVal r = new itemVal();
			r.Add(((int)tableData.fields.id).ToString(), id);
			r.Add(((int)tableData.fields.Object).ToString(), "Vessel");
			r.Add(((int)tableData.fields.contStatus).ToString(), "-1");
			r.Add(((int)tableData.fields.Time).ToString(), "638400000000000000");
			r.Add(((int)tableData.fields.Parent).ToString(), archiveParent);
			return r;
		}

		[Fact]
		public void ArchiveRecordComesBackWithStepAndTimestampAsNumbers()
		{
			tableArchive ta = new tableArchive();
			Assert.True(ta.AddRecord(Record("007", "node'1"), "007"));
			// The same record is added twice, yet the filter below still expects exactly one
			// matching row.
			Assert.True(ta.AddRecord(Record("007", "node'1"), "007"));

			// The apostrophe in the parent is doubled inside this SQL literal, while GetObjects
			// below takes the raw value.
			ArrayList found = ta.GetFilteredObjects("s11 = 'node''1'");
			Assert.Single(found);
			itemVal r = (itemVal)found[0];
			Assert.Equal("007", r.GetVal("0"));
			Assert.Equal("0", r.GetVal("2"));
			Assert.Equal("638400000000000000", r.GetVal("5"));
			Assert.Equal("", r.GetVal("8"));

			found = ta.GetObjects("node'1", (int)tableArchive.fields.Parent, 0);
			Assert.Single(found);
			Assert.Equal("0", ((itemVal)found[0]).GetVal("2"));
			Assert.Equal("638400000000000000", ((itemVal)found[0]).GetVal("5"));
		}

		[Fact]
		public void NextStepFollowsTheHighestStepOfTheId()
		{
			tableFullData tfd = new tableFullData();
			Assert.True(tfd.AddRecord(Record("A1", ""), "A1"));
			Assert.True(tfd.AddRecord(Record("A1", ""), "A1"));
			// Two rows for A1 give a next step of 2; an id with no rows gives 0.
			Assert.Equal(2, tfd.GetNextStep("A1"));
			Assert.Equal(0, tfd.GetNextStep("B1"));
		}

		[Fact]
		public void PackageIdCountsUp()
		{
			tableInfo info = new tableInfo();
			Assert.Equal(1, info.GetNextPackageID());
			Assert.Equal(2, info.GetNextPackageID());
		}

		[Fact]
		public void TableExistsAsksTheCatalogue()
		{
			Assert.True(new tableData().TableExists("archiveConfig"));
			Assert.False(new tableData().TableExists("nosuch"));
		}

		[Fact]
		public void OnlyACommittedTransactionLeavesItsRows()
		{
			tableArchiveConfig tac = new tableArchiveConfig();
			Assert.True(tac.TransactStart());
			Assert.True(tac.TransactAddRecord(Record("T1", "root"), "T1", true));
			Assert.True(tac.TransactionCommit());
			Assert.Single(new tableArchiveConfig().GetFilteredObjects("s0 = 'T1'"));

			tableArchiveConfig open = new tableArchiveConfig();
			Assert.True(open.TransactStart());
			Assert.True(open.TransactAddRecord(Record("T2", "root"), "T2", true));
			// A separate table object does not see the open transaction's row, and it is still
			// absent after that connection closes without a commit.
			Assert.Empty(new tableArchiveConfig().GetFilteredObjects("s0 = 'T2'"));
			open.GetDB().Close();
			Assert.Empty(new tableArchiveConfig().GetFilteredObjects("s0 = 'T2'"));
		}

		[Fact]
		public void ConfigDataIsStoredThenReplaced()
		{
			Assert.True(tableConfig.SetData(tableConfig.DATA_TYPE_FUNCTION, "<f a='1'/>"));
			// The second SetData replaces the first, so GetData returns only the second XML
			// through its ref argument.
			Assert.True(tableConfig.SetData(tableConfig.DATA_TYPE_FUNCTION, "<f a='2'/>"));
			string xml = "";
			Assert.True(tableConfig.GetData(tableConfig.DATA_TYPE_FUNCTION, ref xml));
			Assert.Equal("<f a='2'/>", xml);
		}
	}
}
