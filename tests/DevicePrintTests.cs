using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Common;
using melroTia;
using ObjectCollections;
using Xunit;

namespace Tests
{
	// The print jobs as the program joins them. The PrintMate is the stand-in (stubs/printmate) on a
	// socat pty pair; the test host needs LD_PRELOAD=stubs/ptyfix/libptyfix.so to open a pty.
	[Collection("ObjectCollections static lists")]
	public class DevicePrintTests
	{
		public DevicePrintTests()
		{
			myConstants.folderImages = Path.Combine(Root, "data", "Images") + "/";
		}

		static string Root
		{
			get { string dir = AppDomain.CurrentDomain.BaseDirectory; while (!File.Exists(dir + "/LabWriter.slnx")) dir = Path.GetDirectoryName(dir.TrimEnd('/')); return dir; }
		}

		static string TempDir(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), name + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(dir);
			return dir;
		}

		// The developer start-up on a copy of the starter configuration: printMateXml goes into the
		// station's PrintMate, devicesXml adds devices and templatesXml templates.
		static void StartUp(string printMateXml, string devicesXml, string templatesXml, bool printToScreen)
		{
			string cfg = TempDir("dpConfig");
			foreach (string f in Directory.GetFiles(Path.Combine(Root, "data", "Config")))
				File.Copy(f, cfg + Path.GetFileName(f));
			string m = File.ReadAllText(cfg + "moniter.xml");
			int i = m.IndexOf("</device>");
			File.WriteAllText(cfg + "moniter.xml", m.Substring(0, i) + printMateXml + m.Substring(i).Replace("</moniter>", devicesXml + "</moniter>"));
			File.WriteAllText(cfg + "templates.xml", File.ReadAllText(cfg + "templates.xml").Replace("</templates>", templatesXml + "</templates>"));
			File.WriteAllText(cfg + "general.xml", File.ReadAllText(cfg + "general.xml").Replace("True</printToScreen>", printToScreen + "</printToScreen>"));
			myConstants.folderConfig = cfg;
			myConstants.folderQueues = TempDir("dpQueues");
			PrintMate.device = null;
			PrintMate.cp = null;

			myObjectBase.LoadLocalInfo();
			Moniter.LoadAll();
			Account.LoadAll();
			Moniter.thisMoniter = (Moniter)Moniter.list.FromID(myObjectBase.moniterID);
			Account.thisSubAccount = (SubAccount)Account.thisAccount.subAccounts.FromID(Moniter.thisMoniter.subAccountID);
			GeneralProperties.LoadAll();
			Item.LoadAll();
			Parser.LoadAll();
			Template.LoadAll();
			FunctionBase.LoadAll();
			Moniter.thisMoniter.loggedInUsername = "operator";
			FunctionBase.currentFunction = (FunctionBase)FunctionBase.list.FromName("Labels");
		}

		static Process Start(string file, string args)
		{
			return Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
		}

		static void Wait(Func<bool> done, int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// The frames the PrintMate stand-in received: command, length, that many bytes.
		static List<byte[]> Frames(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			List<byte[]> frames = new List<byte[]>();
			for (int i = 0; i + 1 < b.Length; i += 2 + b[i + 1])
				frames.Add(b.Skip(i).Take(2 + b[i + 1]).ToArray());
			return frames;
		}

		// The operator's label screen on a station whose PrintMate is the stand-in on a pty pair,
		// with the starter templates and templatesXml.
		static void WithPrintMate(Action<ControlMultiLabel, ToolStrip, string> job, string templatesXml = "")
		{
			string dir = TempDir("dpPty");
			Process socat = Start("socat", "pty,raw,echo=0,link=" + dir + "tty pty,raw,echo=0,link=" + dir + "peer");
			Process standIn = null;
			Form form = new Form();
			ToolStrip toolBar = new ToolStrip();
			ControlMultiLabel screen = null;
			try
			{
				Wait(() => File.Exists(dir + "peer"), 5);
				standIn = Start("python3", Root + "/stubs/printmate/printmate.py " + dir + "peer " + dir + "received.bin");
				StartUp("<comPort><name>PM</name><id>0</id><direction>Out</direction><port>" + dir + "tty</port><baud>19200</baud></comPort>", "", templatesXml, false);
				Manage.InitToolBar(toolBar);
				screen = (ControlMultiLabel)Manage.GetFunctionScreen(Manage.CONTROL_MULTILABEL);
				form.Controls.Add(screen);
				screen.Init();
				Assert.True(PrintMate.Open(), "the PrintMate port did not open (LD_PRELOAD=stubs/ptyfix/libptyfix.so?): " + PrintMate.cp.lastError);
				PrintMate.Close();
				job(screen, toolBar, dir + "received.bin");
			}
			finally
			{
				queues.SetPrinting(false);
				if (screen != null) screen.CloseControl();
				form.Dispose();
				PrintMate.Close();
				if (standIn != null) standIn.Kill();
				socat.Kill();
			}
		}

		// A label added with Auto Print on goes to the Print queue; Print sends it to the
		// PrintMate (status, print start with hopper/next/outlet, 24 data blocks, print complete)
		// and the row moves to Printed.
		[Fact]
		public void PrintSendsTheLabelToThePrintMateAndMovesTheRowToPrinted()
		{
			WithPrintMate((screen, toolBar, received) =>
			{
				ControlUserLabel label = screen.GetCurrentUserControl();
				((ComboBox)label.GetControl("Hopper")).SelectedIndex = 0;
				((ComboBox)label.GetControl("Outlet")).SelectedIndex = 0;
				label.GetControl("CaseNo").Text = "H12-3456";
				Item.SetValue("CaseNo", "H12-3456");
				label.AutoPrint = true;
				label.doAdd();
				label.ButtonClicked(new ToolStripButton { Name = "A1Print" });
				Wait(() => ControlMultiLabel.GetBottomRecord(ControlUserLabel.TAB_PRINT) == null && ControlMultiLabel.GetBottomRecord(ControlUserLabel.TAB_PRINTED) != null, 30);

				itemVal row = ControlMultiLabel.GetBottomRecord(ControlUserLabel.TAB_PRINTED);
				Assert.NotNull(row);
				Assert.Equal("H12-3456", row.GetVal("CaseNo").TrimEnd());
				Assert.Null(ControlMultiLabel.GetBottomRecord(ControlUserLabel.TAB_PRINT));

				List<byte[]> frames = Frames(received);
				int start = frames.FindLastIndex(f => f[0] == 0x15);
				Assert.Equal(new byte[] { 0x27, 3, 0, 100, 0 }, frames[start + 1]);
				List<byte[]> blocks = frames.Skip(start + 2).Take(24).ToList();
				Assert.Equal(Enumerable.Range(0, 24), blocks.Select(f => f[0] == 0x10 && f[1] == 61 ? (int)f[2] : -1));
				Assert.Equal(new byte[] { 0x26, 2, 0, 1 }, frames[start + 26]);
			});
		}

		// The stand-in reports a collection rack (property 96 = 1), so the toolbar offers the
		// rack buttons, and Index 1 / Eject 2 send the rack commands.
		[Fact]
		public void RackButtonsSendIndexAndEjectToThePrintMate()
		{
			WithPrintMate((screen, toolBar, received) =>
			{
				Assert.Equal(4, new[] { "A1Index 1", "A1Index 2", "A1Eject 1", "A1Eject 2" }.Count(n => toolBar.Items.Find(n, true).Length == 1));
				screen.ButtonClicked(new ToolStripButton { Name = "A1Index 1", Text = "Index 1" });
				screen.ButtonClicked(new ToolStripButton { Name = "A1Eject 2", Text = "Eject 2" });
				List<byte[]> frames = Frames(received);
				Assert.Equal(new byte[] { 0x35, 1, 0 }, frames[frames.Count - 2]);
				Assert.Equal(new byte[] { 0x37, 1, 1 }, frames[frames.Count - 1]);
			});
		}

		// The production screen's Firmware button: the firmware files newer than the PrintMate's
		// version are uploaded, the system image from 0x400 and the axis image to each module, with
		// every instruction answered, the settings saved before are sent back after the system
		// image, and they are read again afterwards.
		[Fact]
		public void FirmwareNewerThanThePrintMateIsUploadedFromTheProductionScreen()
		{
			WithPrintMate((screen, toolBar, received) =>
			{
				myConstants.folderProgramRoot = TempDir("dpFirmware");
				File.WriteAllText(myConstants.folderProgramRoot + "PMSYS_01022430.hex", ":04040000A1A2A3A46E\n:00000001FF\n");
				File.WriteAllText(myConstants.folderProgramRoot + "PMAXIS_01022430.hex", ":02060000515255\n:00000001FF\n");
				System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
				answer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.AcceptButton.PerformClick(); };
				answer.Start();
				ObjectEditors.BaseFunctionScreen production = ObjectEditors.Manage.GetFunctionScreen("controlConfigurePrintmateProduction");
				production.Init();
				production.ButtonClicked(new ToolStripButton("Firmware"));
				answer.Stop();
				List<byte[]> frames = Frames(received);
				Assert.Equal(new byte[] { 0, 4, 0, 0xA1, 0xA2, 0xA3, 0xA4, 0xFF }, frames.Single(f => f[0] == 0x44).Skip(2).Take(8));
				Assert.Equal(new byte[] { 7, 8, 0, 5, 6, 3, 2, 1, 4 }, frames.Where(f => f[0] == 0x22).Select(f => f[2]));
				Assert.All(frames.Where(f => f[0] == 0x22), f => Assert.Equal(new byte[] { 6, 0, 0x51, 0x52, 0xFF }, f.Skip(3).Take(5)));
				Assert.Equal(61, frames.SkipWhile(f => f[0] != 0x44).Count(f => f[0] == 0x1D));
				Assert.Equal(new byte[] { 0x1E, 1, 120 }, frames.Last());

				// With no system file and an axis file older than the PrintMate's, the missing part
				// is not ticked as up to date.
				File.Delete(myConstants.folderProgramRoot + "PMSYS_01022430.hex");
				File.Delete(myConstants.folderProgramRoot + "PMAXIS_01022430.hex");
				File.WriteAllText(myConstants.folderProgramRoot + "PMAXIS_01010900.hex", ":00000001FF\n");
				List<bool> systemTicked = new List<bool>();
				System.Windows.Forms.Timer check = new System.Windows.Forms.Timer { Interval = 100 };
				check.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) { foreach (CheckBox c in f.Controls.Find("chkSystem", false)) systemTicked.Add(c.Checked); if (f.GetType().Name == "MessageBoxForm") f.AcceptButton.PerformClick(); } };
				check.Start();
				production.ButtonClicked(new ToolStripButton("Firmware"));
				check.Stop();
				Assert.Equal(new[] { false }, systemTicked.Distinct());
			});
		}

		// The install assistant's firmware check page on the stand-in's old Colorflex firmware (stamp
		// minutes under 30): of the newer files it picks the Colorflex ones, passes over a file with
		// no full stamp, asks no model question and offers the update.
		[Fact]
		public void FirmwareCheckPagePicksTheFilesOfTheConnectedModel()
		{
			WithPrintMate((screen, toolBar, received) =>
			{
				myConstants.folderProgramRoot = TempDir("dpCheck");
				foreach (string stamp in new[] { "01022601", "01022631" })
				{
					File.WriteAllText(myConstants.folderProgramRoot + "PMSYS_" + stamp + ".hex", ":00000001FF\n");
					File.WriteAllText(myConstants.folderProgramRoot + "PMAXIS_" + stamp + ".hex", ":00000001FF\n");
				}
				File.WriteAllText(myConstants.folderProgramRoot + "PMSYS_1.hex", ":00000001FF\n");
				List<string> asked = new List<string>();
				System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
				answer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) { asked.Add(f.Text); f.Close(); } };
				answer.Start();
				Form form = new Form();
				installStep3 page = new installStep3(new Button());
				form.Controls.Add(page);
				form.Show();
				Application.DoEvents();
				answer.Stop();
				form.Dispose();
				Assert.Empty(asked);
				Assert.Equal("01022601", page.GetSystemVersion());
				Assert.Equal("01022601", page.GetAxisVersion());
				Assert.Equal(installStep3.STATUS_BOTH, page.GetStatus());
			});
		}

		// A Windows printer template whose printer is "PrintMate" prints every row of its queue on
		// the PrintMate; with no Hopper column a row's next hopper is 100, as for the last one.
		[Fact]
		public void WindowsPrinterTemplateOnThePrintMatePrintsEveryRow()
		{
			WithPrintMate((screen, toolBar, received) =>
			{
				screen.tscb.SelectedItem = "WP label";
				ControlUserLabel label = screen.GetCurrentUserControl();
				label.AutoPrint = true;
				foreach (string caseNo in new[] { "W-1", "W-2" })
				{
					label.GetControl("CaseNo").Text = caseNo;
					Item.SetValue("CaseNo", caseNo);
					label.doAdd();
				}
				label.ButtonClicked(new ToolStripButton { Name = "A1Print" });
				Wait(() => ControlMultiLabel.GetBottomRecord(ControlUserLabel.TAB_PRINT) == null, 30);
				Assert.Null(ControlMultiLabel.GetBottomRecord(ControlUserLabel.TAB_PRINT));
				Assert.Equal(new[] { 100, 100 }, Frames(received).Where(f => f[0] == 0x27).Select(f => (int)f[3]));
			}, "<template><name>WP label</name><id>4</id><deviceType>WindowsPrinter</deviceType><defaultPrinter>PrintMate</defaultPrinter><field><name>CaseNo</name><id>0</id><itemID>40</itemID>" +
				"<font><family>Arial</family><size>8</size></font><locationx>15</locationx><locationy>10</locationy><width>130</width><height>14</height></field></template>");
		}

		// On a Slidemate the dongle check refuses before anything is drawn or sent, even when printing to the
		// screen: the user is told, the print returns 1 (stop) and the printer gets no connection.
		[Fact]
		public void SlidemateIsRefusedWithoutTheDongle()
		{
			TcpListener printer = new TcpListener(IPAddress.Loopback, 0);
			printer.Start();
			int port = ((IPEndPoint)printer.LocalEndpoint).Port;
			StartUp("", "<device><name>Slide1</name><id>1</id><type>SlideMate</type><TCPIP><machineIP>127.0.0.1</machineIP><port>" + port + "</port></TCPIP></device>",
				"<template><name>Slide label</name><id>1</id><deviceType>SlideMate</deviceType></template>", true);
			List<string> shown = new List<string>();
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 };
			closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) { shown.Add(f.Text); f.Close(); } };
			closer.Start();
			itemVal record = new itemVal();
			record.Add("Template", "Slide label");
			record.Add("CaseNo", "S1");
			int rc = ((Template)Template.list.FromName("Slide label")).doPrint(record, true);
			closer.Stop();
			Assert.Equal(1, rc);
			Assert.Equal(new[] { "Error", "Error" }, shown);
			Assert.False(printer.Pending());
			printer.Stop();
		}

		// A Cassette Microwriter without a port spools the Microwriter command to its "Out"
		// cache directory: "$", the fields in order, the hopper, a carriage return.
		[Fact]
		public void CassetteMicrowriterSpoolsTheCommandToItsOutDirectory()
		{
			string spool = TempDir("dpSpool");
			StartUp("", "<device><name>CW1</name><id>2</id><type>CassetteMicrowriter</type>" +
				"<cacheDirectory><name>Spool</name><id>0</id><direction>Out</direction><path>" + spool.TrimEnd('/') + "</path></cacheDirectory>" +
				"<hopper><name>Hopper1</name><id>0</id></hopper><hopper><name>Hopper2</name><id>1</id></hopper></device>",
				"<template><name>Cassette</name><id>2</id><deviceType>CassetteMicrowriter</deviceType><field><name>CaseNo</name><id>0</id><itemID>40</itemID><fieldOrder>0</fieldOrder>" +
				"<charLength>0</charLength><position>StartNewLine</position><fontSize>Big</fontSize></field></template>", false);
			itemVal record = new itemVal();
			record.Add("Template", "Cassette");
			record.Add("Hopper", "Hopper2");
			record.Add("CaseNo", "H12-3456");
			Assert.Equal(0, ((Template)Template.list.FromName("Cassette")).doPrint(record, true));
			string[] files = Directory.GetFiles(spool);
			Assert.Single(files);
			Assert.Equal("$#N#2H12-3456#H2\r" + Environment.NewLine, File.ReadAllText(files[0]));
		}

		// Print on a Slide LaserWriter queue hands every row of the Print queue to the laser
		// library at once, with the text fields and the hopper and outlet of the row's colour.
		[Fact]
		public void SlideLaserwriterQueueHandsItsRowsToTheLaserLibrary()
		{
			string records = TempDir("dpLaser") + "records.txt";
			Environment.SetEnvironmentVariable("LASER_RECORDS_FILE", records);
			StartUp("", "<device><name>LW1</name><id>3</id><type>SlideLaserwriter</type>" +
				"<outlet><name>Outlet1</name><id>0</id></outlet><hopper><name>Hopper1</name><id>0</id></hopper></device>",
				"<template><name>Slide</name><id>3</id><deviceType>SlideLaserwriter</deviceType><field><name>CaseNo</name><id>0</id><itemID>40</itemID>" +
				"<font><family>Arial</family><size>8</size></font><locationx>15</locationx><locationy>10</locationy><width>130</width><height>14</height></field></template>", false);
			queues q = new queues("LW1");
			try
			{
				ControlMultiLabel.LoadQueue(q, (Template)Template.list.FromName("Slide"));
				itemVal record = new itemVal();
				record.Add("Template", "Slide");
				record.Add("TimeStamp", new DateTime(2026, 1, 2, 3, 4, 5).Ticks.ToString());
				record.Add("Hopper", "Hopper1");
				record.Add("Outlet", "Outlet1");
				record.Add("CaseNo", "S-77");
				q.AddRecord(1, record);
				q.Printing = true;
				Wait(() => File.Exists(records) && File.ReadAllLines(records).Length > 1, 10);
				string[] lines = File.ReadAllLines(records);
				Assert.StartsWith("record\tSlide\t", lines[0]);
				Assert.Contains("2026-01-02 03:04:05", lines[0]);
				Assert.Contains("hopper=0", lines[0]);
				Assert.EndsWith("S-77", lines[1]);
			}
			finally
			{
				q.Printing = false;
				q.Close();
				Environment.SetEnvironmentVariable("LASER_RECORDS_FILE", null);
			}
		}

		// A label is added on each template of the Microwriter family and on a Windows printer
		// template from the operator's label screen (the template chosen in its toolbar combo, on a
		// fresh start where no template editor has been opened). The Windows printer queue, which
		// has no Outlet column, loads again with its row when the screen reopens on that template.
		[Fact]
		public void LabelsAreAddedOnMicrowriterAndWindowsPrinterTemplates()
		{
			string mw = "<template><name>{0}</name><id>{1}</id><deviceType>{0}</deviceType><field><name>CaseNo</name><id>0</id><itemID>40</itemID><fieldOrder>0</fieldOrder>" +
				"<charLength>0</charLength><position>StartNewLine</position><fontSize>Big</fontSize></field></template>";
			StartUp("", "<device><name>CW1</name><id>2</id><type>CassetteMicrowriter</type><hopper><name>Hopper1</name><id>0</id></hopper></device>" +
				"<device><name>SOD1</name><id>3</id><type>SlideOnDemandLaserwriter</type><hopper><name>Hopper1</name><id>0</id></hopper></device>",
				string.Format(mw, "CassetteMicrowriter", 2) + string.Format(mw, "SlideOnDemandLaserwriter", 3) +
				"<template><name>WindowsPrinter</name><id>4</id><deviceType>WindowsPrinter</deviceType><field><name>CaseNo</name><id>0</id><itemID>40</itemID>" +
				"<font><family>Arial</family><size>8</size></font><locationx>15</locationx><locationy>10</locationy><width>130</width><height>14</height></field></template>", false);
			field.propertyGrid = null;
			Form form = new Form();
			Manage.InitToolBar(new ToolStrip());
			ControlMultiLabel screen = (ControlMultiLabel)Manage.GetFunctionScreen(Manage.CONTROL_MULTILABEL);
			try
			{
				form.Controls.Add(screen);
				screen.Init();
				foreach (string name in new[] { "CassetteMicrowriter", "SlideOnDemandLaserwriter", "WindowsPrinter" })
				{
					screen.tscb.SelectedItem = name;
					ControlUserLabel label = screen.GetCurrentUserControl();
					if (name != "WindowsPrinter") ((ComboBox)label.GetControl("Hopper")).SelectedIndex = 0;
					label.GetControl("CaseNo").Text = "A-" + name;
					Item.SetValue("CaseNo", "A-" + name);
					label.doAdd();
					Assert.Equal("A-" + name, ControlMultiLabel.GetBottomRecord(ControlUserLabel.TAB_SESSION).GetVal("CaseNo").TrimEnd());
				}
				screen.CloseControl();
				screen = (ControlMultiLabel)Manage.GetFunctionScreen(Manage.CONTROL_MULTILABEL);
				form.Controls.Add(screen);
				screen.Init();
				Assert.Equal("WindowsPrinter", screen.tscb.SelectedItem);
				Assert.Equal("A-WindowsPrinter", ControlMultiLabel.GetBottomRecord(ControlUserLabel.TAB_SESSION).GetVal("CaseNo").TrimEnd());
			}
			finally
			{
				screen.CloseControl();
				form.Dispose();
			}
		}
	}
}
