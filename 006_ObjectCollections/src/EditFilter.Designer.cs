using System.ComponentModel;
using System;
using System.Drawing;
using System.Windows.Forms;
using Common;


namespace ObjectCollections
{
public class EditFilter : System.Windows.Forms.Form
{
	public queues que = null;
	private GridView gdv = null;
	private User user = null;
	
	public EditFilter(queues que)
	{
		InitializeComponent();
		this.que = que;
		
		int MaxFields = Template.getMaxFields();
		string[] filterItems = new string[MaxFields+4];
		for(int i = 1; i <= MaxFields; i++)
			filterItems[i-1] = "Item" + i.ToString();
				
		filterItems[MaxFields] = "Template";
		filterItems[MaxFields+1] = "Hopper";
		filterItems[MaxFields+2] = "Outlet";
		filterItems[MaxFields+3] = "TimeStamp";		
		Filter.filterItems = filterItems;
		
		user = (User)Account.thisSubAccount.users.FromName(Moniter.thisMoniter.loggedInUsername);	
		if(user != null)
		{
			gdv = (GridView)user.views.FromName(que.deviceName);
			if(gdv == null)
			{
				gdv = new GridView();
				gdv.Name = que.deviceName;
				user.views.Add(gdv);
			}
		}
		
		if(gdv != null)
		{
			lbFilterElements.Items.AddRange(gdv.filter.filters.GetAllNames());
		}
		UpdateCheckBoxes();

}
		

		private void tsbAdd_Click(object sender, System.EventArgs e)
		{
		    NewFilterElement dlg = new NewFilterElement(que);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				lbFilterElements.SelectedIndex = lbFilterElements.Items.Add(dlg.elementName);
			}
			UpdateCheckBoxes();
		}
		
		private void UpdateCheckBoxes()
		{
			for(int i = 0; i < lbFilterElements.Items.Count; i++)
			{
				Filter filter = (Filter)gdv.filter.filters.FromName(lbFilterElements.Items[i].ToString());
				if(filter != null)
				{
					lbFilterElements.SetItemChecked(i, filter.On);
				}
			}
		}

		private void tsbRemove_Click(object sender, System.EventArgs e)
		{
			if(lbFilterElements.SelectedIndex > -1)
			{
				Filter filter = (Filter)gdv.filter.filters.FromName(lbFilterElements.SelectedItem.ToString());
				if(filter != null)
				{
					string s = "Remove filter: " + filter.Name;
					if(MessageBox.Show(s, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						lbFilterElements.Items.RemoveAt(lbFilterElements.SelectedIndex);
						gdv.filter.filters.Remove(filter);
					}
				}
			}
		}

		private void tsbOK_Click(object sender, System.EventArgs e)
		{
			Close();		
		}

		public void UpdateValuesList()
		{
			Filter f = (Filter)pgFilterElement.SelectedObject;
			if(f != null)
			{
				switch(f.FilterType)
				{
					case "LessThan":
						FilterLessThan ltf = (FilterLessThan)f;
						Filter.itemValues = que.GetColumnValues(ltf.Item);
						break;
					case "EqualTo":
						FilterEqualTo etf = (FilterEqualTo)f;
						Filter.itemValues = que.GetColumnValues(etf.Item);
						break;
					case "GreaterThan":
						FilterGreaterThan gtf = (FilterGreaterThan)f;
						Filter.itemValues = que.GetColumnValues(gtf.Item);
						break;
					case "NotEqualTo":
						FilterNotEqualTo ntf = (FilterNotEqualTo)f;
						Filter.itemValues = que.GetColumnValues(ntf.Item);
						break;
				}
			}
		}

		private void pgFilterElement_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			UpdateCheckBoxes();
			UpdateValuesList();
		}

		private void EditFilter_Load(object sender, System.EventArgs e)
		{
		}

		private void EditFilter_Shown(object sender, System.EventArgs e)
		{
			if(gdv == null)
			{
				MessageBox.Show("Error, cannot find view: " + que.deviceName);
				DialogResult = DialogResult.Cancel;
				Close();			
			}
		}
		

		private void lbFilterElements_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
			if(lbFilterElements.SelectedIndex > -1)
			{
				pgFilterElement.SelectedObject = gdv.filter.filters.FromName(lbFilterElements.SelectedItem.ToString());
				UpdateValuesList();
			}
		}

		private void lbFilterElements_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			Filter filter = (Filter)gdv.filter.filters.FromName(lbFilterElements.Items[e.Index].ToString());
			if(filter != null)
			{
				switch(e.NewValue)
				{
					case CheckState.Checked:
						filter.On = true;
						break;
					case CheckState.Unchecked:
						filter.On = false;
						break;
				}
				pgFilterElement.Update();
			}
		}
		
		

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditFilter));
			this.pgFilterElement = new System.Windows.Forms.PropertyGrid();
			this.tsMain = new System.Windows.Forms.ToolStrip();
			this.tsbAdd = new System.Windows.Forms.ToolStripButton();
			this.tsbRemove = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbOK = new System.Windows.Forms.ToolStripButton();
			this.lbFilterElements = new System.Windows.Forms.CheckedListBox();
			this.tsMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// pgFilterElement
			// 
			this.pgFilterElement.Location = new System.Drawing.Point(0, 39);
			this.pgFilterElement.Name = "pgFilterElement";
			this.pgFilterElement.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.pgFilterElement.Size = new System.Drawing.Size(192, 290);
			this.pgFilterElement.TabIndex = 4;
			this.pgFilterElement.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgFilterElement_PropertyValueChanged);
			// 
			// tsMain
			// 
			this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbRemove,
            this.toolStripSeparator1,
            this.tsbOK});
			this.tsMain.Location = new System.Drawing.Point(0, 0);
			this.tsMain.Name = "tsMain";
			this.tsMain.Size = new System.Drawing.Size(422, 36);
			this.tsMain.TabIndex = 6;
			this.tsMain.Text = "toolStrip1";
			// 
			// tsbAdd
			// 
			this.tsbAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbAdd.Image")));
			this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbAdd.Name = "tsbAdd";
			this.tsbAdd.Size = new System.Drawing.Size(30, 33);
			this.tsbAdd.Text = "Add";
			this.tsbAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.tsbAdd.ToolTipText = "Add Filter Element";
			this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
			// 
			// tsbRemove
			// 
			this.tsbRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsbRemove.Image")));
			this.tsbRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbRemove.Name = "tsbRemove";
			this.tsbRemove.Size = new System.Drawing.Size(50, 33);
			this.tsbRemove.Text = "Remove";
			this.tsbRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.tsbRemove.ToolTipText = "Remove selected Filter Element";
			this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
			// 
			// tsbOK
			// 
			this.tsbOK.Image = ((System.Drawing.Image)(resources.GetObject("tsbOK.Image")));
			this.tsbOK.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbOK.Name = "tsbOK";
			this.tsbOK.Size = new System.Drawing.Size(25, 33);
			this.tsbOK.Text = "OK";
			this.tsbOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.tsbOK.ToolTipText = "Exit Edit Filter";
			this.tsbOK.Click += new System.EventHandler(this.tsbOK_Click);
			// 
			// lbFilterElements
			// 
			this.lbFilterElements.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbFilterElements.FormattingEnabled = true;
			this.lbFilterElements.Location = new System.Drawing.Point(196, 40);
			this.lbFilterElements.Name = "lbFilterElements";
			this.lbFilterElements.Size = new System.Drawing.Size(224, 287);
			this.lbFilterElements.TabIndex = 7;
			this.lbFilterElements.SelectedIndexChanged += new System.EventHandler(this.lbFilterElements_SelectedIndexChanged_1);
			this.lbFilterElements.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbFilterElements_ItemCheck);
			// 
			// EditFilter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(422, 330);
			this.ControlBox = false;
			this.Controls.Add(this.lbFilterElements);
			this.Controls.Add(this.tsMain);
			this.Controls.Add(this.pgFilterElement);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "EditFilter";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Edit Filter";
			this.Load += new System.EventHandler(this.EditFilter_Load);
			this.Shown += new System.EventHandler(this.EditFilter_Shown);
			this.tsMain.ResumeLayout(false);
			this.tsMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region DeclarationMain

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PropertyGrid pgFilterElement;
		private System.Windows.Forms.ToolStrip tsMain;
		private System.Windows.Forms.ToolStripButton tsbAdd;
		private System.Windows.Forms.ToolStripButton tsbRemove;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsbOK;
		private System.Windows.Forms.CheckedListBox lbFilterElements;
		#endregion
	}
}
