using System;
using System.IO;

using Common;
using ObjectCollections;

namespace Synchronise
{
	/// <summary>
	/// Loads the station's configuration from the config folder, and (talverio) brings it from the
	/// account database first. Each class keeps its own file and its own Sync method; this class
	/// only runs them in the order their loaders need.
	/// </summary>
	public class syncConfig
	{
		/// <summary>
		/// Runs at every start, after the station and account are loaded. Items come before
		/// templates (a template's fields convert item ids to names while loading) and parsers
		/// before functions (a function's default parser is looked up in Parser.list when it is
		/// created).
		/// </summary>
		public static void LoadConfig()
		{
			GeneralProperties.LoadAll();
			Item.LoadAll();
			Parser.LoadAll();
			ObjectCollections.Object.LoadAll();
			ArchiveObject.LoadAll();
			Template.LoadAll();
			FunctionBase.LoadAll();
		}

		/// <summary>
		/// Brings every configuration the database holds newer than the local file into the
		/// config folder (talverio start-up, and after a new station is registered).
		/// </summary>
		public static void DoSync()
		{
			doSync(false);
		}

		/// <summary>
		/// Forced synchronise of the account's whole configuration, whatever the local file
		/// dates say. The configuration is read through the system connection, which already
		/// names the account's database, so accountId selects nothing further.
		/// </summary>
		public static void doSyncConfig(string accountId)
		{
			doSync(true);
		}

		private static void doSync(bool force)
		{
			// Each class's Sync writes the database copy to the sync folder (object and archive
			// object types have no Sync: they are not synchronised).
			Directory.CreateDirectory(myConstants.folderConfig + "sync\\");

			if (Account.Sync(force)) Apply(Account.XMLSyncFile, Account.XMLFile);
			if (Moniter.Sync(force)) Apply(Moniter.XMLSyncFile, Moniter.XMLFile);
			if (GeneralProperties.Sync(force)) Apply(GeneralProperties.XMLSyncFile, GeneralProperties.XMLFile);
			if (Item.Sync(force)) Apply(Item.XMLSyncFile, Item.XMLFile);
			if (Parser.Sync(force)) Apply(Parser.XMLSyncFile, Parser.XMLFile);
			if (Template.Sync(force)) Apply(Template.XMLSyncFile, Template.XMLFile);
			if (FunctionBase.Sync(force)) Apply(FunctionBase.XMLSyncFile, FunctionBase.XMLFile);
		}

		/// <summary>
		/// The synchronised copy replaces the local file; an empty copy (no row in the config
		/// table) leaves the local file as it is.
		/// </summary>
		private static void Apply(string syncFile, string localFile)
		{
			if (new FileInfo(syncFile).Length > 0)
				File.Copy(syncFile, localFile, true);
		}
	}
}
