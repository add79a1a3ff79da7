using System;
using System.Windows.Forms;

namespace Telvato.CommonControls.ModelForms
{
    public partial class frmInputText : frmSecondaryForm
    {
        #region Properties

        public bool Required { set; get; } = true;

        /// <summary>
        /// Set by OK on empty text when Required; while set, FormClosing keeps the dialog open. It is
        /// cleared once the click has been handled, so every close that the click brings about is
        /// refused and the close box still closes the dialog afterwards.
        /// </summary>
        private bool _cancel;

        #endregion Properties
        #region Constructor
        public frmInputText()
        {
            InitializeComponent();
            OkClick += FrmInputText_OkClick;
            CancelClick += FrmInputText_CancelClick;
            FormClosing += FrmInputText_FormClosing;
        }      
        #endregion Constructor

        #region Events

        private void FrmInputText_CancelClick(object sender, EventArgs e)
        {
            this._cancel = false;
           
        }

        private void FrmInputText_OkClick(object sender, EventArgs e)
        {
            // Whitespace-only text counts as empty, so OK cannot close a Required dialog with it.
            this._cancel = Required && txtText.Text.Trim() == "";
            if (this._cancel)
                BeginInvoke(new Action(() => this._cancel = false));
        }

        private void FrmInputText_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = (this._cancel);
        }

        #endregion Events

        #region Methods
        public DialogResult ShowDialog(IWin32Window Owner, string InitText)
        {
            txtText.Text = InitText;
            return base.ShowDialog(Owner);
        }

        public DialogResult ShowDialog(IWin32Window Owner, string InitText, int MaxLenght)
        {
            // MaxLength stays on this instance, so a later call to the two-argument overload keeps
            // it.
            txtText.MaxLength = MaxLenght;
            return ShowDialog(Owner, InitText);
            
        }

        public void SetCaption(string caption)
        {
            this.lblCaption.Text = caption;
        }
        #endregion Methods
        #region Read Only Properties

        /// <summary>
        /// Returned untrimmed, unlike the check done on OK.
        /// </summary>
        public string TextString { get { return txtText.Text; } }

        #endregion Read Only Properties

    }
}
