// Stand-in for Infragistics.Win.UltraWinExplorerBar (Infragistics WinForms, which no registry serves):
// only the event data that a handler names; no explorer bar exists in the callers.
using System;

namespace Infragistics.Win.UltraWinExplorerBar
{
    public class UltraExplorerBarItem
    {
        public string Key { get; }
    }

    public class ItemEventArgs : EventArgs
    {
        public UltraExplorerBarItem Item { get; }
    }
}
