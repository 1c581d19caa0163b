using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObjectCollections;
using Common;

namespace ObjectEditors
{
	/// <summary>
	/// PrintMate service screen for the user set-up: the settings read from the PrintMate in a
	/// property grid (each one edited through UIEditProperty, which sends it to the device) and the
	/// print start position (EditStartPosition). The user screen shows the hopper offsets only; the
	/// engineer and production screens build on it.
	/// </summary>
	public class ConfigurePrintMateUserControl : BaseFunctionScreen
	{
		protected System.Windows.Forms.PropertyGrid pgPrintMate;
		protected PrintMate printMate = null;

		private System.ComponentModel.IContainer components = null;

		public ConfigurePrintMateUserControl()
		{
			InitializeComponent();
			// The grid's own filter plus the category: Mono's grid drops a filter set before its
			// getter has made the default one.
			pgPrintMate.BrowsableAttributes = AttributeCollection.FromExisting(pgPrintMate.BrowsableAttributes, new CategoryAttribute("Hopper Offsets"));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.pgPrintMate = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// pgPrintMate
			// 
			this.pgPrintMate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgPrintMate.Location = new System.Drawing.Point(0, 0);
			this.pgPrintMate.Name = "pgPrintMate";
			this.pgPrintMate.Size = new System.Drawing.Size(402, 334);
			this.pgPrintMate.TabIndex = 0;
			this.pgPrintMate.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.pgPrintMate_SelectedGridItemChanged);
			// 
			// ConfigurePrintMateUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pgPrintMate);
			this.Name = "ConfigurePrintMateUserControl";
			this.Size = new System.Drawing.Size(402, 334);
			this.ResumeLayout(false);
		}

		public override void Init()
		{
			DrawMainButtons();
			LoadSettings();
		}

		public override bool doReSize()
		{
			return true;
		}

		public void DrawMainButtons()
		{
			ClearButtons();
			AddButton("Start Position", myConstants.folderImages + "edit32.png");
			AddServiceButtons();
			AddSeparator();
			AddButton("Save and LogOff", myConstants.folderImages + "exitAndSave32.png");
		}

		/// <summary>
		/// Buttons of the engineer and production screens, drawn before Save and LogOff.
		/// </summary>
		protected virtual void AddServiceButtons()
		{
		}

		/// <summary>
		/// Reads every setting from the PrintMate. The grid shows nothing when the read fails,
		/// since the settings' getters need the values read.
		/// </summary>
		public void LoadSettings()
		{
			Cursor.Current = Cursors.WaitCursor;
			pgPrintMate.SelectedObject = null;
			printMate = null;
			if (PrintMate.downloadProperties())
			{
				printMate = new PrintMate();
				pgPrintMate.SelectedObject = printMate;
			}
			Cursor.Current = Cursors.Default;
			if (printMate == null)
			{
				string s = "Cannot read the PrintMate settings!";
				MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public override void ButtonClicked(ToolStripButton button)
		{
			switch (button.Text)
			{
				case "Start Position":
					if (printMate == null) return;
					EditStartPosition esp = new EditStartPosition();
					if (esp.ShowDialog() == DialogResult.OK)
						LoadSettings();
					break;
			}
		}

		/// <summary>
		/// UIEditProperty takes the name of the setting it edits from here.
		/// </summary>
		private void pgPrintMate_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			if (e.NewSelection == null || e.NewSelection.PropertyDescriptor == null) return;
			UIEditProperty.itemName = e.NewSelection.PropertyDescriptor.Name;
			UIEditProperty.itemDisplayName = e.NewSelection.PropertyDescriptor.DisplayName;
		}

		/// <summary>
		/// The port is released for the screen that follows.
		/// </summary>
		public override void CloseControl()
		{
			PrintMate.Close();
		}
	}
}
