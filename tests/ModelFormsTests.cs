/*
 * Drives the ModelForms dialogs and controls as a user would, finding child controls by type and
 * text and calling PerformClick, then checks the results, raised events and what is visible. Modal
 * dialogs block inside ShowDialog or Show, so WhenShown is armed first: its timer tick, handled by
 * the dialog's own modal loop, finds the open form and acts on it, and the asserts on the result
 * run once the dialog returns. Modeless forms are shown and given time with Pump. All, Find, Shown
 * and Tool search a control's whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telvato.CommonControls.ModelForms;
using Xunit;
using static Telvato.Tests.LinearBarTests;

namespace Telvato.Tests
{
    public class ModelFormsTests
    {
        /// <summary>Runs act on the first open form that matches, once the modal loop shows it.</summary>
        internal static void WhenShown(Func<Form, bool> match, Action<Form> act)
        {
            // Polls every 50 ms; a Windows Forms timer ticks on the UI thread, so its ticks are
            // handled by the modal loop of the dialog being waited for.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only visible forms match, so a form not yet shown is skipped and the timer
                // simply tries again on the next tick.
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                // Stopped and disposed before act runs, so the action happens once even if it
                // blocks in a message loop of its own; a nested WhenShown arms a fresh timer.
                timer.Stop();
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Depth-first, each control before its children, so Find returns the earliest match in
        /// that order.
        /// </summary>
        internal static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (var inner in All(c)) yield return inner;
            }
        }

        static T Find<T>(Control root, Func<T, bool> match) where T : Control
        {
            return All(root).OfType<T>().FirstOrDefault(match);
        }

        /// <summary>
        /// Control.Visible is false while any parent is hidden, so null means the button is hidden
        /// or the form isn't showing; several tests assert that null.
        /// </summary>
        internal static Button Shown(Control root, string text)
        {
            return Find<Button>(root, b => b.Text == text && b.Visible);
        }

        /// <summary>
        /// Searches only the first ToolStrip found; First throws if no item has the text.
        /// </summary>
        static ToolStripItem Tool(Control root, string text)
        {
            return Find<ToolStrip>(root, s => true).Items.Cast<ToolStripItem>().First(i => i.Text == text);
        }

        [Fact]
        public void MessageBoxShowsTheTextAndReturnsTheButtonPressed()
        {
            string seen = null;
            // Armed before Show, which blocks until the box is closed; pressing No is what lets
            // Show return.
            WhenShown(f => f.Text == "Confirm", f =>
            {
                seen = Find<Label>(f, l => l.Text.StartsWith("Delete")).Text;
                Shown(f, "No").PerformClick();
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
                string caption = null;
                WhenShown(f => f == frm, f =>
                {
                    caption = Find<Label>(f, l => l.Visible && l.Text != "").Text;
                    var text = Find<TextBox>(f, t => true);
                    // Equals the 20 passed as the last argument of ShowDialog below.
                    Assert.Equal(20, text.MaxLength);
                    // Spaces only, which counts as blank text for a required input.
                    text.Text = "   ";
                    Shown(f, "OK").PerformClick();
                    // Looked at on a later tick, once the modal loop has handled the click as it does a user's.
                    WhenShown(g => g == frm, g =>
                    {
                        // Reached only if the dialog is still shown on a later tick after OK on
                        // blank text.
                        stayedOpen = true;
                        text.Text = "Zone 4";
                        Shown(g, "OK").PerformClick();
                    });
                });
                var result = frm.ShowDialog(null, "", 20);
                Assert.Equal("Name", caption);
                Assert.True(stayedOpen, "OK on blank text closed the dialog");
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("Zone 4", frm.TextString);
            }
        }

        [Fact]
        public void InputTextNotRequiredClosesOnBlankText()
        {
            using (var frm = new frmInputText { Required = false })
            {
                bool stayedOpen = false;
                WhenShown(f => f == frm, f =>
                {
                    Shown(f, "OK").PerformClick();
                    // Pumping inside the tick lets the click finish before Visible is read; if the
                    // dialog stayed open, Cancel is pressed so ShowDialog returns and the
                    // assertion fails instead of the test hanging.
                    Pump(100);
                    stayedOpen = f.Visible;
                    if (stayedOpen) Shown(f, "Cancel").PerformClick();
                });
                var result = frm.ShowDialog(null, "");
                Assert.False(stayedOpen, "OK on blank text kept an optional dialog open");
                Assert.Equal(DialogResult.OK, result);
            }
        }

        [Fact]
        public void SecondaryFormHostsContentAndRaisesOkBeforeClosing()
        {
            using (var frm = new frmSecondaryForm())
            {
                var content = new TextBox { Text = "hosted" };
                frm.pnlMyHost.ClientArea.Controls.Add(content);
                string readInOk = null;
                // Records the content only if the form is still visible when OkClick fires, and
                // "closed" otherwise.
                frm.OkClick += (s, e) => readInOk = frm.Visible ? content.Text : "closed";
                WhenShown(f => f == frm, f =>
                {
                    Assert.True(content.Visible);
                    // The default buttons leave Close hidden.
                    Assert.Null(Shown(f, "Close"));
                    Shown(f, "OK").PerformClick();
                });
                Assert.Equal(DialogResult.OK, frm.ShowDialog());
                Assert.Equal("hosted", readInOk);
            }
        }

        [Fact]
        public void SecondaryFormCloseButtonRaisesCancelClickAndNoneHidesTheButtons()
        {
            using (var frm = new frmSecondaryForm { DialogButtons = frmSecondaryForm.enumDialogButtons.Close })
            {
                int cancels = 0;
                frm.CancelClick += (s, e) => cancels++;
                WhenShown(f => f == frm, f =>
                {
                    Assert.Null(Shown(f, "OK"));
                    Assert.Null(Shown(f, "Cancel"));
                    // Switching buttons while the form is shown takes effect at once: None hides
                    // Close, and Close brings it back for the click.
                    frm.DialogButtons = frmSecondaryForm.enumDialogButtons.None;
                    Assert.Null(Shown(f, "Close"));
                    frm.DialogButtons = frmSecondaryForm.enumDialogButtons.Close;
                    Shown(f, "Close").PerformClick();
                });
                // The Close button returns OK yet raises CancelClick, exactly once.
                Assert.Equal(DialogResult.OK, frm.ShowDialog());
                Assert.Equal(1, cancels);
            }
        }

        [Fact]
        public void SecondaryFormKeepsAHiddenBottomHiddenWhenShown()
        {
            using (var frm = new frmSecondaryForm { BottomVisible = false })
            {
                Button ok = null;
                WhenShown(f => f == frm, f =>
                {
                    // With the bottom hidden before showing, no visible OK button is found; the
                    // form is then closed directly.
                    ok = Shown(f, "OK");
                    f.Close();
                });
                frm.ShowDialog();
                Assert.Null(ok);
            }
        }

        [Fact]
        public void VintageFormShowsItsHeaderAndRaisesCancelBeforeClosing()
        {
            using (var frm = new frmSecondaryFormVintage())
            {
                var logo = new Bitmap(48, 48);
                frm.Header_Caption = "Zones";
                frm.Header_SubCaption = "Edit the zones of the map";
                frm.Header_Logo = logo;
                bool openInCancel = false;
                frm.CancelClick += (s, e) => openInCancel = frm.Visible;
                WhenShown(f => f == frm, f =>
                {
                    Assert.NotNull(Find<Label>(f, l => l.Visible && l.Text == "Zones"));
                    Assert.NotNull(Find<Label>(f, l => l.Visible && l.Text == "Edit the zones of the map"));
                    // The logo is checked by reference as a visible PictureBox's BackgroundImage.
                    Assert.NotNull(Find<PictureBox>(f, p => p.Visible && p.BackgroundImage == logo));
                    Shown(f, "Cancel").PerformClick();
                });
                // Cancel returns DialogResult.Cancel, and openInCancel shows that CancelClick came
                // while the form was still visible.
                Assert.Equal(DialogResult.Cancel, frm.ShowDialog());
                Assert.True(openInCancel);
            }
        }

        [Fact]
        public void ElementListToolsRaiseTheirActions()
        {
            using (var frm = new frmElementList())
            {
                var actions = new List<string>();
                // Standard tools report through ItemAction by the action's name, added tools
                // through ItemCustomAction by their key.
                frm.ItemAction += (s, a) => actions.Add(a.ToString());
                frm.ItemCustomAction += (s, key) => actions.Add("custom " + key);
                frm.AddTool("Export", "Export", null, true);
                frm.AddStateButtonTool("Live", "Live", null, false, false);
                WhenShown(f => f == frm, f =>
                {
                    foreach (var text in new[] { "Add", "Edit", "Delete", "Refresh", "Export", "Live" })
                        Tool(frm, text).PerformClick();
                    Assert.Equal(new[] { "Add", "Edit", "Delete", "Refresh", "custom Export", "custom Live" }, actions);
                    // Live was clicked once above, so its state is now true; an unknown key gives
                    // false, and a plain tool asked for its state throws InvalidCastException.
                    Assert.True(frm.GetStateButtonState("Live"));
                    Assert.False(frm.GetStateButtonState("Missing"));
                    Assert.Throws<InvalidCastException>(() => frm.GetStateButtonState("Export"));

                    // Tools added later go in front of those added earlier, after the four standard ones.
                    var strip = Find<ToolStrip>(frm, s => true);
                    Assert.True(strip.Items.IndexOf(Tool(frm, "Live")) < strip.Items.IndexOf(Tool(frm, "Export")));
                    Assert.True(strip.Items.IndexOf(Tool(frm, "Refresh")) < strip.Items.IndexOf(Tool(frm, "Live")));

                    // Hiding Add clears Available, and disabling Edit clears Enabled, on the tool
                    // strip items.
                    frm.ShowButtonAdd = false;
                    frm.EnableButtonEdit = false;
                    Assert.False(Tool(frm, "Add").Available);
                    Assert.False(Tool(frm, "Edit").Enabled);

                    // A host reads its selection after OK, which the bottom bar's Close button returns.
                    Shown(f, "Close").PerformClick();
                });
                Assert.Equal(DialogResult.OK, frm.ShowDialog());
            }
        }

        [Fact]
        public void ElementListSearchRaisesOnEnterSearchButtonAndClear()
        {
            using (var frm = new frmElementList())
            {
                var requests = new List<string>();
                frm.SearchRequest += (s, text) => requests.Add(text);
                frm.ShowSearch = true;
                frm.Show();
                Pump(100);
                var box = Find<TextBox>(frm, t => t.Visible);
                // The clear and search buttons sit inside the text box, clear first and search
                // last; clear is hidden while the text is empty.
                var clear = box.Controls.OfType<Button>().First();
                var search = box.Controls.OfType<Button>().Last();
                Assert.False(clear.Visible);

                frm.SearchText = "door";
                Assert.True(clear.Visible);
                // Setting SearchText from code shows clear but raises no request.
                Assert.Empty(requests);
                // Enter as the text box receives it (Xvfb has no window manager to give the form the keyboard).
                DxAreaHost.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                search.PerformClick();
                clear.PerformClick();
                // Enter and the search button each send the text; clear sends an empty string and
                // empties the box.
                Assert.Equal(new[] { "door", "door", "" }, requests);
                Assert.Equal("", frm.SearchText);
                Assert.False(clear.Visible);

                // Typing raises the request once the text has rested for about half a second.
                requests.Clear();
                box.Text = "gate";
                // One assignment is a single change, and 700 ms outlasts the rest period, so
                // exactly one request is expected.
                Pump(700);
                Assert.Equal(new[] { "gate" }, requests);
                frm.Close();
            }
        }

        [Fact]
        public void VintageElementListButtonsRaiseTheirActions()
        {
            using (var frm = new frmElementListVintage())
            {
                var actions = new List<string>();
                frm.ItemAction += (s, a) => actions.Add(a.ToString());
                frm.ItemCustomAction += (s, key) => actions.Add("custom " + key);
                frm.AddTool("print", "Print", null, false);
                frm.EnableButtonDelete = false;
                // Shown modelessly; these buttons are found with Shown rather than through a tool
                // strip.
                frm.Show();
                Pump(100);

                foreach (var text in new[] { "Add", "Edit", "Refresh", "Print" })
                    Shown(frm, text).PerformClick();
                Assert.False(Shown(frm, "Delete").Enabled);
                // The custom action carries the key "print", not the button text "Print"; Delete
                // is only checked for being disabled and is never clicked.
                Assert.Equal(new[] { "Add", "Edit", "Refresh", "custom print" }, actions);
                frm.Close();
            }
        }

        [Fact]
        public void PasswordInputMasksAndRevealsForTwoSecondsOnTheEyeButton()
        {
            using (var form = new Form())
            {
                var input = new ctlPasswordInput { Text = "s3cret" };
                form.Controls.Add(input);
                form.Show();
                Pump(50);
                var box = Find<TextBox>(input, t => true);
                Assert.Equal("s3cret", box.Text);
                // Masked with '●' as soon as the control is shown.
                Assert.Equal('●', box.PasswordChar);

                box.Controls.OfType<Button>().Single().PerformClick();
                // The eye button, the only Button inside the text box, clears the mask at once.
                Assert.Equal('\0', box.PasswordChar);
                // After 1.5 s the text is still revealed and after 2.5 s it is masked again,
                // bracketing a two-second reveal.
                Pump(1500);
                Assert.Equal('\0', box.PasswordChar);
                Pump(1000);
                Assert.Equal('●', box.PasswordChar);
            }
        }

        [Fact]
        public void ContentAlignmentReportsTheCheckedOption()
        {
            using (var form = new Form())
            {
                var picker = new ctlContentAlignment();
                form.Controls.Add(picker);
                form.Show();
                Pump(50);
                int changes = 0;
                // Counted from here, after showing, and only required to be positive.
                picker.ValueChanged += (s, e) => changes++;

                picker.Value = ContentAlignment.MiddleLeft;
                Assert.Equal(ContentAlignment.MiddleLeft, picker.Value);
                Assert.True(changes > 0);

                var options = All(picker).OfType<RadioButton>().ToList();
                // Five options, one per alignment below; clicking each and recording Value must
                // give all five.
                Assert.Equal(5, options.Count);
                var seen = new HashSet<ContentAlignment>();
                foreach (var option in options)
                {
                    option.PerformClick();
                    seen.Add(picker.Value);
                }
                Assert.Equal(new HashSet<ContentAlignment> { ContentAlignment.TopCenter, ContentAlignment.BottomCenter,
                    ContentAlignment.MiddleLeft, ContentAlignment.MiddleRight, ContentAlignment.MiddleCenter }, seen);

                // Alignments outside the five check optNone and read back as MiddleCenter.
                picker.Value = ContentAlignment.MiddleRight;
                picker.Value = ContentAlignment.TopLeft;
                Assert.Equal(ContentAlignment.MiddleCenter, picker.Value);
            }
        }

        [Fact]
        public void CustomContainerHostsControlsInItsDropZone()
        {
            using (var form = new Form { ClientSize = new Size(502, 381) })
            {
                var container = new ctlCustomContainer { Dock = DockStyle.Fill };
                var content = new Label { Text = "content", Dock = DockStyle.Fill };
                container.DropZone.ClientArea.Controls.Add(content);
                form.Controls.Add(container);
                form.Show();
                Pump(50);
                // The content's client rectangle, mapped through screen coordinates into the
                // container's own.
                var bounds = container.RectangleToClient(content.RectangleToScreen(content.ClientRectangle));
                Assert.True(content.Visible);
                // The drop zone fills the container below its top strip.
                Assert.True(bounds.Top > 0);
                // Bottom edge and width both match the container's client area, so the drop zone
                // reaches the bottom and spans the full width.
                Assert.Equal(container.ClientSize.Height, bounds.Bottom);
                Assert.Equal(container.ClientSize.Width, bounds.Width);
            }
        }

        [Fact]
        public void WaitFormShowsEachChangeWithoutTheMessageLoop()
        {
            using (var frm = new frmWait())
            {
                // TopMost so the screen copy below catches this form rather than any window over
                // it.
                frm.TopMost = true;
                // With CanCancel false there is no visible Close button.
                frm.CanCancel = false;
                frm.SetTitle("Please wait. Closing....");
                frm.Show();
                Pump(200);
                Assert.Null(Shown(frm, "Close"));
                var area = frm.RectangleToScreen(frm.ClientRectangle);
                // Copies the form's client area from the screen, so it shows what has actually
                // been painted.
                Func<Bitmap> capture = () =>
                {
                    var bmp = new Bitmap(area.Width, area.Height);
                    using (var g = Graphics.FromImage(bmp)) g.CopyFromScreen(area.Location, Point.Empty, area.Size);
                    return bmp;
                };
                var before = capture();
                // No Pump between the two captures: the new value and subtitle must be painted
                // during these calls.
                frm.SetValue(75);
                frm.SetSubtitle("Plugin A");
                var after = capture();
                var label = Find<Label>(frm, l => l.Text == "Plugin A");
                // Label bounds in client coordinates, which match bitmap coordinates since the
                // capture starts at the client area's top-left.
                var text = frm.RectangleToClient(label.RectangleToScreen(label.ClientRectangle));
                bool changed = false;
                for (int x = text.Left; x < text.Right && !changed; x++)
                    for (int y = text.Top; y < text.Bottom && !changed; y++)
                        changed = before.GetPixel(x, y) != after.GetPixel(x, y);
                Assert.True(changed, "the subtitle was not painted before the message loop ran");
                frm.Close();
                // Close on a form shown with Show also disposes it.
                Assert.True(frm.IsDisposed);
            }
        }
    }
}
