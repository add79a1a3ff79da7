/*
 * Extension helpers that wrap text in a coloured HTML span, phrase a TimeSpan in a single unit,
 * and dispose every child control of an Infragistics panel client area.
 */
using System;
using System.Windows.Forms;

namespace TormeTix.Commons.Classes
{
    public static class clsClassExtensions
    {
        public static string EncapsuleStyle (this string text, string color)
        {
            text = text.Replace("&", "&amp;");
            
            return "<span style = 'color: " + color + "; font-weight:normal; ' >" + text + "</span>";
        }


        public static String ToHumanReadableString(this TimeSpan t)
        {
            // Only the largest whole unit is shown: 0.75 s gives "0.75 seconds", while 90 s passes
            // the earlier checks and gives "1 minutes".
            if (t.TotalSeconds <= 1) { return $@"{t:s\.ff} seconds"; }
            if (t.TotalMinutes < 1) { return $@"{t:%s} seconds"; }
            if (t.TotalHours < 1) { return $@"{t:%m} minutes"; }
            if (t.TotalDays < 1) { return $@"{t:%h} hours"; }
            return $@"{t:%d} days";
        }

        public static void ClearAndDisposeControls(this Infragistics.Win.Misc.UltraPanelClientArea clientArea)
        {
            // The controls are copied first because disposing a control removes it from Controls,
            // which would change the collection mid-loop.
            foreach (object o in new System.Collections.ArrayList(clientArea.Controls))
            {
                (o as IDisposable)?.Dispose();
            }

            clientArea.Controls.Clear();

        }
    }
}
