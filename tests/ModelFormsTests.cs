using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Telvato.CommonControls.ModelForms;
using Xunit;

namespace Telvato.Tests
{
    public class ModelFormsTests
    {
        static void Pump(int ms)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
        }

        /// <summary>Runs act on the first open form that matches, once the modal loop shows it.</summary>
        static void WhenShown(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        static T Find<T>(Control root, Func<T, bool> match) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t && match(t)) return t;
                var inner = Find(c, match);
                if (inner != null) return inner;
            }
            return null;
        }

        [Fact]
        public void MessageBoxShowsTheTextAndReturnsTheButtonPressed()
        {
            string seen = null;
            WhenShown(f => f.Text == "Confirm", f =>
            {
                seen = Find<Label>(f, l => l.Text.StartsWith("Delete")).Text;
                Find<Button>(f, b => b.Text == "No").PerformClick();
            });
            var result = MyMessageBox.Show("Delete the selected items?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            Assert.Equal(DialogResult.No, result);
            Assert.Equal("Delete the selected items?", seen);
        }

        [Fact]
        public void InputTextReturnsTheTypedTextAndKeepsBlankTextOpen()
        {
            using (var frm = new frmInputText())
            {
                frm.SetCaption("Name");
                bool stayedOpen = false;
                WhenShown(f => f == frm, f =>
                {
                    var ok = Find<Button>(f, b => b.Text == "OK");
                    Find<TextBox>(f, t => true).Text = "   ";
                    ok.PerformClick();
                    Pump(100);
                    stayedOpen = f.Visible;
                    Find<TextBox>(f, t => true).Text = "Zone 4";
                    ok.PerformClick();
                });
                var result = frm.ShowDialog(null, "", 20);
                Assert.True(stayedOpen, "OK on blank text closed the dialog");
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("Zone 4", frm.TextString);
            }
        }
    }
}
