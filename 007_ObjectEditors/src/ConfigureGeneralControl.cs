using System;
using System.ComponentModel;
using System.Windows.Forms;
using newDB;
using Common;

namespace ObjectEditors
{
  /// <summary>
  /// UserControl
  /// </summary>
  public class ConfigureGeneralControl : BaseFunctionScreen
  {
    /// <summary>
    /// PropertyGrid
    /// </summary>
    private System.Windows.Forms.PropertyGrid pgGeneral;

    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.pgGeneral = new System.Windows.Forms.PropertyGrid();
      this.SuspendLayout();
      // 
      // pgGeneral
      // 
      this.pgGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pgGeneral.Location = new System.Drawing.Point(0, 0);
      this.pgGeneral.Name = "pgGeneral";
      this.pgGeneral.Size = new System.Drawing.Size(402, 334);
      this.pgGeneral.TabIndex = 0;
      // 
      // ConfigureGeneralControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.pgGeneral);
      this.Name = "ConfigureGeneralControl";
      this.Size = new System.Drawing.Size(402, 334);
      this.Leave += new System.EventHandler(this.ConfigureGeneralControl_Leave);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigureGeneralControl_KeyDown);
      this.ResumeLayout(false);

    }
    #endregion

    // Required designer variable.
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// ConfigureGeneralControl Constructor
    /// </summary>
    public ConfigureGeneralControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // The grid edits a new GeneralProperties instance, and saving goes through the static
      // SaveAll.
      pgGeneral.SelectedObject = new ObjectCollections.GeneralProperties();
    }

    /// <summary>
    /// Init
    /// </summary>
    public override void Init()
    {
      DrawMainButtons();
    }

    /// <summary>
    /// DrawMainButtons
    /// </summary>
    public void DrawMainButtons()
    {
      ClearButtons();
      AddButton("Save and LogOff", myConstants.folderImages + "exitAndSave32.png");

    }

    /// <summary>
    /// ButtonClicked
    /// </summary>
    /// <param name="button"></param>
    public override void ButtonClicked(ToolStripButton button)
    {
      string s = button.Text;
    }

    /// <summary>
    /// Settings are saved whenever focus leaves the control, and again in CloseControl, so changes
    /// are kept whichever way the screen is closed.
    /// </summary>
    private void ConfigureGeneralControl_Leave(object sender, System.EventArgs e)
    {
      ObjectCollections.GeneralProperties.SaveAll();
    }

    /// <summary>
    /// CloseControl
    /// </summary>
    public override void CloseControl()
    {
      ObjectCollections.GeneralProperties.SaveAll();
    }

    private void ConfigureGeneralControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
    }

  }
}
