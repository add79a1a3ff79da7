/*
 * Shows a styled Infragistics message box and returns its DialogResult. Text, title, buttons and
 * icon go into an UltraMessageBoxInfo, and the icon picks a style set on a new
 * UltraMessageBoxManager; both are then passed to ShowMessage. The Win32 imports and constants let
 * a window be dragged by treating a mouse press as a caption press.
 */
using Infragistics.Win;
using Infragistics.Win.UltraMessageBox;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Telvato.CommonControls.ModelForms {
    public static partial class MyMessageBox {
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        //Following 2 statements needed for Form dragging
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        public static DialogResult Show(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon) {
            UltraMessageBoxManager ultraManager = new UltraMessageBoxManager();

            UltraMessageBoxInfo messageDialog = new UltraMessageBoxInfo();
            // The title fills both the header and the window caption.
            messageDialog.Header = title;
            messageDialog.Text = text;
            messageDialog.Caption = title;
            messageDialog.Buttons = buttons;
            messageDialog.Icon = icon;

            // Exclamation shares its value with Warning, and Hand with Error and Stop, so all of
            // these get "Var_1".
            if ((icon == MessageBoxIcon.Exclamation) || (icon == MessageBoxIcon.Hand) || (icon == MessageBoxIcon.Exclamation)) {
                ultraManager.StyleSetName = "Var_1";
            } else if (icon == MessageBoxIcon.Question) {
                ultraManager.StyleSetName = "Var_2";
            }

            //eliminate the focus rectangle drawn around the buttons
            ultraManager.DrawFilter = new NoFocusRect();

            return ShowMessage(ultraManager, messageDialog);
        }
    }

}
