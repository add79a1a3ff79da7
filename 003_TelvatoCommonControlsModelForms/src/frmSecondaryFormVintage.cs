/*
 * Shows a dark-styled secondary dialog with a header (logo, caption, subcaption, optional custom
 * area) and a bottom bar of dialog buttons, exposing each through properties that read and write
 * the designer's controls directly. Setting DialogButtons picks which of OK, Cancel and Close are
 * visible. Clicking OK raises OkClick and clicking Cancel or Close raises CancelClick; in every
 * case the form then closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telvato.CommonControls.ModelForms
{
    public partial class frmSecondaryFormVintage : Form
    {
        public enum enumDialogButtons
        {
            None,
            Close,
            OkCancel
        }

        /// <summary>
        /// Backing store for DialogButtons; it holds OkCancel once the constructor has run.
        /// </summary>
        private enumDialogButtons _dialogButtons;

        #region Constructor

        public frmSecondaryFormVintage()
        {
            InitializeComponent();

            pnlBottom.Visible = true;
            // The designer starts all three buttons hidden, so this assignment is what makes OK
            // and Cancel show on a new form.
            DialogButtons = enumDialogButtons.OkCancel;

            cmdOk.Appearance.BackColor = System.Drawing.Color.Transparent;
            cmdCancel.Appearance.BackColor = System.Drawing.Color.Transparent;
            cmdClose.Appearance.BackColor = System.Drawing.Color.Transparent;
        }

        #endregion

        #region Properties

        public Image Header_Logo
        {
            set
            {
                picHeaderLogo.BackgroundImage = value;
            }

            get
            {
                return picHeaderLogo.BackgroundImage;
            }
        }

        public String Header_Caption
        {
            set
            {
                lblCaption.Text = value;
            }

            get
            {
                return lblCaption.Text;
            }
        }

        public String Header_SubCaption
        {
            set
            {
                lblSubCaption.Text = value;
            }

            get
            {
                return lblSubCaption.Text;
            }
        }

        public bool HeaderVisible
        {
            set
            {
                this.pnlHeaderVintage.Visible = value;
            }

            get
            {
                return this.pnlHeaderVintage.Visible;
            }
        }

        /// <summary>
        /// Reads and writes the same panel as HeaderVisible, so the two properties always agree.
        /// </summary>
        public bool ShowHeader
        {
            set
            {
                this.pnlHeaderVintage.Visible = value;
            }

            get
            {
                return this.pnlHeaderVintage.Visible;
            }
        }

        public bool ShowHeaderCustomArea
        {
            set
            {
                this.pnlHeaderCustomArea.Visible = value;
            }

            get
            {
                return this.pnlHeaderCustomArea.Visible;
            }
        }
        #endregion

        #region Events
        public event EventHandler CancelClick;

        /// <summary>
        /// Shared by cmdCancel and cmdClose, so Close raises CancelClick even though its designer
        /// DialogResult is OK. Subscribers run before Close(), while the form is still open.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            if (this.CancelClick != null)
            {
                this.CancelClick(this, new EventArgs());
            }

            this.Close();
        }

        public event EventHandler OkClick;
        /// <summary>
        /// Raises OkClick before closing, so handlers can still read the form's controls.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            if (this.OkClick != null)
            {
                this.OkClick(this, new EventArgs());
            }

            this.Close();
        }

        #endregion


        #region Dialog Button Settings

        [System.ComponentModel.Category("Aspect"), System.ComponentModel.Description("Indicates which dialog button to show")]
        public enumDialogButtons DialogButtons
        {
            get => _dialogButtons;
            set
            {
                _dialogButtons = value;
                // None hides the buttons but leaves pnlBottom as it was, so an empty bottom bar
                // stays visible. The other two cases show pnlBottom again even if BottomVisible
                // had hidden it. A value outside the enum matches no case and only updates the
                // field.
                switch (_dialogButtons)
                {
                    case enumDialogButtons.None:
                        cmdOk.Hide();
                        cmdCancel.Hide();
                        cmdClose.Hide();
                        break;
                    case enumDialogButtons.OkCancel:
                        cmdClose.Hide();
                        cmdOk.Show();
                        cmdCancel.Show();
                        pnlBottom.Show();
                        break;
                    case enumDialogButtons.Close:
                        cmdOk.Hide();
                        cmdCancel.Hide();
                        cmdClose.Show();
                        pnlBottom.Show();
                        break;
                }
            }
        }

        /// <summary>
        /// Only affects the OK button; Cancel and Close stay usable while it is disabled.
        /// </summary>
        public bool OkEnabled
        {
            set
            {
                this.cmdOk.Enabled = value;
            }

            get
            {
                return this.cmdOk.Enabled;
            }
        }

        /// <summary>
        /// Hiding the bar is undone by a later DialogButtons assignment of OkCancel or Close.
        /// </summary>
        public bool BottomVisible
        {
            set
            {
                this.pnlBottom.Visible = value;
            }

            get
            {
                return this.pnlBottom.Visible;
            }
        }

        #endregion

    }
}
