using Infragistics.Win;
using Infragistics.Win.UltraMessageBox;
using System.Windows.Forms;

namespace Telvato.CommonControls.ModelForms {
    public static partial class MyMessageBox {
        /// <summary>
        /// Shows the message box modally with the given manager, then disposes it, and returns the
        /// button that the user pressed.
        /// </summary>
        private static DialogResult ShowMessage(UltraMessageBoxManager manager, UltraMessageBoxInfo messageDialog) {
            using (manager) {
                return manager.ShowMessageBox(messageDialog);
            }
        }

        /// <summary>
        /// The draw filter that leaves out the focus rectangle around the message box buttons.
        /// </summary>
        private class NoFocusRect : IUIElementDrawFilter {
        }
    }
}
