/*
 * Wraps an Infragistics text editor as a password field masked with a bullet character. An eye
 * button on the right shows the plain text for two seconds. The inner editor's TextChanged is
 * re-raised through this control's own TextChanged event, and the public properties read and write
 * straight through to the editor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Telvato.CommonControls.ModelForms
{
  public class ctlPasswordInput : UserControl
  {
    private System.ComponentModel.IContainer components;

    public event EventHandler TextChanged;

    public ctlPasswordInput()
    {
      InitializeComponent();

      ultraTextEditor1.TextChanged += UltraTextEditor1_TextChanged;
      // Set after InitializeComponent so the text is masked from the start; the reveal timer
      // restores this same character.
      ultraTextEditor1.PasswordChar = '●';
    }

    private void UltraTextEditor1_TextChanged(object sender, EventArgs e)
    {
      // Passes the inner editor as sender, not this control.
      TextChanged?.Invoke(sender, e);
    }

    private void ultraTextEditor1_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
    {
      // A zero character turns masking off until the timer below puts the bullet back.
      ultraTextEditor1.PasswordChar = '\0';

      // Each click makes a new timer that stops itself on its first tick, 2000 ms later. With
      // clicks at 0 s and 1.5 s, the text is re-masked at 2 s, and the second timer masks it again
      // at 3.5 s. The text is therefore hidden 2 s after the first click.
      Timer t = new Timer() { Interval = 2000 };
      t.Tick += (s2, e2) => 
      {
        t.Stop();
        ultraTextEditor1.PasswordChar = '●';
      };

      t.Start();
    }

    public void Clear()
    {
      ultraTextEditor1.Clear();
    }

    public void Focus()
    {
      ultraTextEditor1.Focus();
    }

    public CharacterCasing CharacterCasing
    {
      get
      {
        return ultraTextEditor1.CharacterCasing;
      }
      set
      {
        ultraTextEditor1.CharacterCasing = value;
      }
    }

    /// <summary>
    /// Reads and writes the editor's StyleLibraryName.
    /// </summary>
    public string StyleSetName
    {
      get
      {
        return ultraTextEditor1.StyleLibraryName;
      }
      set
      {
        ultraTextEditor1.StyleLibraryName = value;
      }
    }


    public int MaxLenght
    {
      get
      {
        return ultraTextEditor1.MaxLength;
      }
      set
      {
        ultraTextEditor1.MaxLength = value;
      }
    }

    public object Value
    {
      get
      {
        return ultraTextEditor1.Value;
      }
      set
      {
        ultraTextEditor1.Value = value;
      }
    }

		public override string  Text
		{
			get
			{
        return ultraTextEditor1.Text;
			}
			set
			{
        ultraTextEditor1.Text = value;
			}
		}

		/// <summary>
		/// Only the inner editor's width changes. InitializeComponent sets both the table and this
		/// control to AutoSize with GrowAndShrink.
		/// </summary>
		public int SizeWidth
		{
			get
			{
        return ultraTextEditor1.Width;
			}
			set
			{
        ultraTextEditor1.Width = value;
			}
		}

		#region Component Designer generated code
		private TableLayoutPanel tableLayoutPanel1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor1;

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
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.ultraTextEditor1 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).BeginInit();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.AutoSize = true;
      this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel1.ColumnCount = 1;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Controls.Add(this.ultraTextEditor1, 0, 0);
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 1;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 21);
      this.tableLayoutPanel1.TabIndex = 1;
      // 
      // ultraTextEditor1
      // 
      this.ultraTextEditor1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.ultraTextEditor1.AutoSize = false;
      appearance2.Image = Telvato.CommonControls.ModelForms.Properties.Resources.EyeLight;
      appearance2.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
      appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
      appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
      editorButton1.Appearance = appearance2;
      this.ultraTextEditor1.ButtonsRight.Add(editorButton1);
      this.ultraTextEditor1.Location = new System.Drawing.Point(0, 0);
      this.ultraTextEditor1.Margin = new System.Windows.Forms.Padding(0);
      this.ultraTextEditor1.Name = "ultraTextEditor1";
      this.ultraTextEditor1.Size = new System.Drawing.Size(200, 21);
      this.ultraTextEditor1.TabIndex = 0;
      this.ultraTextEditor1.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.ultraTextEditor1_EditorButtonClick);
      // 
      // ctlPasswordInput
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "ctlPasswordInput";
      this.Size = new System.Drawing.Size(200, 21);
      this.tableLayoutPanel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion
	}
}
