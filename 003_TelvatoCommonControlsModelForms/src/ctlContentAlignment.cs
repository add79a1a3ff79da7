/*
 * Lets the user pick one of five content alignments with radio buttons in a 3x3 table: top and
 * bottom span the first and last rows, and left, none and right share the middle row. Setting
 * Value only checks a button. The shared CheckedChanged handler then maps the checked button back
 * to _value and raises ValueChanged, so the stored value changes only through the buttons. The
 * grid sits in ultraPanel1 inside pnlBorder, whose back color shows as the border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telvato.CommonControls.ModelForms
{
	public class ctlContentAlignment : UserControl
	{
		/// <summary>
		/// Starts at MiddleCenter to match optNone, which InitializeComponent marks as checked.
		/// </summary>
		ContentAlignment _value = ContentAlignment.MiddleCenter;
		public event EventHandler ValueChanged;

		public ctlContentAlignment() 
		{
			InitializeComponent();
		}

		[Localizable(true)]
		public string NoneCaption{ get { return optNone.Text; } set { optNone.Text=value;} }
    /// <summary>
    /// Holds only what BorderColor was last set to, so it reads Color.Empty until then, even though
    /// InitializeComponent paints pnlBorder green.
    /// </summary>
    private Color _borderColor;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private Infragistics.Win.UltraWinEditors.UltraRadioButton optNone;
    private Infragistics.Win.UltraWinEditors.UltraRadioButton optTop;
    private Infragistics.Win.UltraWinEditors.UltraRadioButton optBottom;
    private Infragistics.Win.UltraWinEditors.UltraRadioButton optLeft;
    private Infragistics.Win.UltraWinEditors.UltraRadioButton optRight;
    private Infragistics.Win.Misc.UltraPanel ultraPanel1;
    private System.Windows.Forms.Panel pnlBorder;

    public Color BorderColor
    {
      get
      {
        return _borderColor;
      }
      set
      {
        _borderColor = value;
        pnlBorder.BackColor = value;
      }
    }

    /// <summary>
    /// Pushes the color to ultraPanel1 and the four edge buttons; optNone keeps the appearance
    /// loaded from resources.
    /// </summary>
    public override Color BackColor
    {
      get
      {
        return base.BackColor;
      }
      set
      {
        base.BackColor = value;
        ultraPanel1.Appearance.BackColor = value;
        optBottom.Appearance.BackColor = value;
        optLeft.Appearance.BackColor = value;
        optTop.Appearance.BackColor = value;
        optRight.Appearance.BackColor = value;
      }
    }

    /// <summary>
    /// Wired to all five buttons, so any checked change recomputes _value from whichever button is
    /// checked now, falling back to MiddleCenter when neither edge button is checked.
    /// </summary>
    private void opt_CheckedChanged(object sender, EventArgs e)
		{
			if(optTop.Checked) _value= ContentAlignment.TopCenter;
			else if(optBottom.Checked) _value= ContentAlignment.BottomCenter;
			else if(optRight.Checked) _value= ContentAlignment.MiddleRight;
			else if(optLeft.Checked) _value= ContentAlignment.MiddleLeft;
      else _value = ContentAlignment.MiddleCenter;
			ValueChanged?.Invoke(this,new EventArgs());
		}

		public ContentAlignment Value  
		{
			get{return _value;}
			set
			{ 
				// Only five alignments have a button. Any other value, such as TopLeft, checks
				// optNone, after which the getter returns MiddleCenter rather than TopLeft.
				switch(value)
				{
					case ContentAlignment.TopCenter: optTop.Checked=true;break;
					case ContentAlignment.MiddleLeft: optLeft.Checked=true;break;
					case ContentAlignment.MiddleRight: optRight.Checked=true;break;
					case ContentAlignment.BottomCenter: optBottom.Checked=true;break;
          case ContentAlignment.MiddleCenter:
          default: optNone.Checked=true;break;
				}
			}
		}

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctlContentAlignment));
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.optNone = new Infragistics.Win.UltraWinEditors.UltraRadioButton();
      this.optTop = new Infragistics.Win.UltraWinEditors.UltraRadioButton();
      this.optBottom = new Infragistics.Win.UltraWinEditors.UltraRadioButton();
      this.optLeft = new Infragistics.Win.UltraWinEditors.UltraRadioButton();
      this.optRight = new Infragistics.Win.UltraWinEditors.UltraRadioButton();
      this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
      this.pnlBorder = new System.Windows.Forms.Panel();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.optNone)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.optTop)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.optBottom)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.optLeft)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.optRight)).BeginInit();
      this.ultraPanel1.ClientArea.SuspendLayout();
      this.ultraPanel1.SuspendLayout();
      this.pnlBorder.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.optNone, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.optTop, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.optBottom, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.optLeft, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.optRight, 2, 1);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // optNone
      // 
      resources.ApplyResources(this.optNone, "optNone");
      resources.ApplyResources(appearance1, "appearance1");
      this.optNone.Appearance = appearance1;
      this.optNone.BackColor = System.Drawing.Color.Transparent;
      this.optNone.BackColorInternal = System.Drawing.Color.Transparent;
      this.optNone.Checked = true;
      this.optNone.Name = "optNone";
      this.optNone.Style = Infragistics.Win.EditCheckStyle.Button;
      this.optNone.StyleSetName = "Modern";
      this.optNone.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
      // 
      // optTop
      // 
      appearance2.BackColor = System.Drawing.Color.Transparent;
      this.optTop.Appearance = appearance2;
      this.optTop.BackColor = System.Drawing.Color.Transparent;
      this.optTop.BackColorInternal = System.Drawing.Color.Transparent;
      this.optTop.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.tableLayoutPanel1.SetColumnSpan(this.optTop, 3);
      resources.ApplyResources(this.optTop, "optTop");
      this.optTop.Name = "optTop";
      this.optTop.StyleSetName = "Modern";
      this.optTop.TabStop = false;
      this.optTop.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
      // 
      // optBottom
      // 
      appearance3.BackColor = System.Drawing.Color.Transparent;
      this.optBottom.Appearance = appearance3;
      this.optBottom.BackColor = System.Drawing.Color.Transparent;
      this.optBottom.BackColorInternal = System.Drawing.Color.Transparent;
      this.optBottom.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.tableLayoutPanel1.SetColumnSpan(this.optBottom, 3);
      resources.ApplyResources(this.optBottom, "optBottom");
      this.optBottom.Name = "optBottom";
      this.optBottom.StyleSetName = "Modern";
      this.optBottom.TabStop = false;
      this.optBottom.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
      // 
      // optLeft
      // 
      resources.ApplyResources(this.optLeft, "optLeft");
      appearance4.BackColor = System.Drawing.Color.Transparent;
      this.optLeft.Appearance = appearance4;
      this.optLeft.BackColor = System.Drawing.Color.Transparent;
      this.optLeft.BackColorInternal = System.Drawing.Color.Transparent;
      this.optLeft.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.optLeft.Name = "optLeft";
      this.optLeft.StyleSetName = "Modern";
      this.optLeft.TabStop = false;
      this.optLeft.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
      // 
      // optRight
      // 
      appearance5.BackColor = System.Drawing.Color.Transparent;
      this.optRight.Appearance = appearance5;
      this.optRight.BackColor = System.Drawing.Color.Transparent;
      this.optRight.BackColorInternal = System.Drawing.Color.Transparent;
      this.optRight.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
      resources.ApplyResources(this.optRight, "optRight");
      this.optRight.Name = "optRight";
      this.optRight.StyleSetName = "Modern";
      this.optRight.TabStop = false;
      this.optRight.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
      // 
      // ultraPanel1
      // 
      resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
      this.ultraPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      // 
      // ultraPanel1.ClientArea
      // 
      this.ultraPanel1.ClientArea.Controls.Add(this.tableLayoutPanel1);
      this.ultraPanel1.Name = "ultraPanel1";
      // 
      // pnlBorder
      // 
      this.pnlBorder.BackColor = System.Drawing.Color.Green;
      this.pnlBorder.Controls.Add(this.ultraPanel1);
      resources.ApplyResources(this.pnlBorder, "pnlBorder");
      this.pnlBorder.Name = "pnlBorder";
      // 
      // ctlContentAlignment
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.pnlBorder);
      this.Name = "ctlContentAlignment";
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.optNone)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.optTop)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.optBottom)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.optLeft)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.optRight)).EndInit();
      this.ultraPanel1.ClientArea.ResumeLayout(false);
      this.ultraPanel1.ClientArea.PerformLayout();
      this.ultraPanel1.ResumeLayout(false);
      this.ultraPanel1.PerformLayout();
      this.pnlBorder.ResumeLayout(false);
      this.pnlBorder.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
