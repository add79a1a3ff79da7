/*
 * Builds a container whose dark lower panel fills the area below an 82-pixel header panel, and
 * exposes that lower panel as DropZone. UserControlDesigner, attached through the Designer
 * attribute, enables design mode on DropZone so controls can be dropped into it while the
 * container sits on a form in the designer.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telvato.CommonControls.ModelForms
{
  [Designer(typeof(UserControlDesigner))]
  public class ctlCustomContainer : UserControl
  {
    private System.ComponentModel.IContainer components;

    public ctlCustomContainer()
    {
      InitializeComponent();
    }

    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Infragistics.Win.Misc.UltraPanel DropZone
    {
      get {  return ultraPanel1; }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private Infragistics.Win.Misc.UltraPanel ultraPanel1;
    private Infragistics.Win.Misc.UltraPanel ultraPanel2;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
      ultraPanel2 = new Infragistics.Win.Misc.UltraPanel();

      ultraPanel1.SuspendLayout();
      ultraPanel2.SuspendLayout();
      this.SuspendLayout();

      // ultraPanel1 
      appearance1.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
      ultraPanel1.Appearance = appearance1;
      ultraPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      ultraPanel1.Location = new System.Drawing.Point(0, 82);
      ultraPanel1.Name = "ultraPanel1";
      ultraPanel1.Size = new System.Drawing.Size(502, 299);
      ultraPanel1.TabIndex = 0;

      // ultraPanel2 
      ultraPanel2.Dock = System.Windows.Forms.DockStyle.Top;
      ultraPanel2.Location = new System.Drawing.Point(0, 0);
      ultraPanel2.Name = "ultraPanel2";
      ultraPanel2.Size = new System.Drawing.Size(502, 82);
      ultraPanel2.TabIndex = 1;

      // ctlCustomContainer
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(ultraPanel1);
      this.Controls.Add(ultraPanel2);
      this.Name = "ctlCustomContainer";
      this.Size = new System.Drawing.Size(502, 381);

      ultraPanel1.ResumeLayout(false);
      ultraPanel2.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }


  public class UserControlDesigner : System.Windows.Forms.Design.ControlDesigner
  {
    public override void Initialize(System.ComponentModel.IComponent component)
    {
      base.Initialize(component);
      // The name passed is the one the designer shows and uses for the child panel, matching the
      // DropZone property.
      if (this.Control is ctlCustomContainer)
      {
        EnableDesignMode(((ctlCustomContainer)this.Control).DropZone, "DropZone");
      }
    }
  }

}
