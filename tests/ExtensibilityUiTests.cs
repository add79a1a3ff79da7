/*
 * Exercises pnlPropsPanel and pluginMapItemPopupMenuItem. The tests cover how
 * ArrangeVerticalSeparator resizes a table's first column, which sender and arguments each Raise
 * method hands its listeners, when RaiseValueChanged fires, how a new panel validates, and how
 * popup items nest. A small subclass gives the tests a public way to call
 * ArrangeVerticalSeparator, and a helper builds the two-column table it works on. Tests that
 * depend on layout or focus show a form and run Application.DoEvents before asserting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Telvato.Extensibility.Ui;
using Xunit;

namespace Telvato.Tests
{
    public class ExtensibilityUiTests
    {
        class SettingsPanel : pnlPropsPanel
        {
            public int Arrange(TableLayoutPanel tlp, Control refControl, int position)
            {
                return ArrangeVerticalSeparator(tlp, refControl, position);
            }
        }

        /// <summary>
        /// Two equal percent columns in a 300-pixel table put the reference control's column at 150
        /// pixels once laid out.
        /// </summary>
        static TableLayoutPanel TwoColumns(Control refControl)
        {
            var tlp = new TableLayoutPanel { Width = 300, Height = 40, ColumnCount = 2, RowCount = 1 };
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            tlp.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            tlp.Controls.Add(refControl, 0, 0);
            return tlp;
        }

        [Fact]
        public void ArrangeVerticalSeparatorWidensANarrowColumnOnly()
        {
            using (var form = new Form { Width = 400, Height = 200 })
            using (var panel = new SettingsPanel())
            {
                var narrowRef = new Label();
                var narrow = TwoColumns(narrowRef);
                var wideRef = new Label();
                var wide = TwoColumns(wideRef);
                // The second table is moved down so the two do not overlap on the form.
                wide.Top = 50;
                form.Controls.Add(narrow);
                form.Controls.Add(wide);
                form.Show();
                // DoEvents lets the form lay out, so the column widths are real before arranging.
                Application.DoEvents();

                // Asking for 200 in a 150-pixel column fixes column 0 at an absolute 200 and gives
                // the rest to column 1 as 100 percent; the call returns 200.
                Assert.Equal(200, panel.Arrange(narrow, narrowRef, 200));
                Assert.Equal(SizeType.Absolute, narrow.ColumnStyles[0].SizeType);
                Assert.Equal(200, narrow.ColumnStyles[0].Width);
                Assert.Equal(SizeType.Percent, narrow.ColumnStyles[1].SizeType);
                Assert.Equal(100, narrow.ColumnStyles[1].Width);

                // Asking for 100, less than the current 150, leaves the percent layout unchanged
                // and returns the width the column already has, 150.
                Assert.Equal(150, panel.Arrange(wide, wideRef, 100));
                Assert.Equal(SizeType.Percent, wide.ColumnStyles[0].SizeType);
                Assert.Equal(50, wide.ColumnStyles[0].Width);
            }
        }

        [Fact]
        public void RaiseMethodsReachTheirListenersWithTheGivenArguments()
        {
            using (var panel = new pnlPropsPanel())
            {
                var sender = new object();
                var calls = new List<string>();
                var values = new Dictionary<string, object> { { "Zone", 3 } };
                var zone = Guid.NewGuid();

                // raiseAll calls each Raise method once in a fixed order, so the calls list also
                // checks the order.
                Action raiseAll = () =>
                {
                    panel.RaiseSetValuesRequest(values);
                    panel.RaiseAlarmZoneSelectionRequest(sender, zone, 2);
                    panel.RaiseAlarmSensorsNameSelectionRequest(sender, "S1");
                    panel.RaiseAlarmSensorNumberSelectionRequest(sender, 7);
                    panel.RaiseRefreshListRequest(sender);
                    panel.RaiseDisableHostRequest();
                    panel.RaiseEnableHostRequest();
                };
                // Nobody listens yet: nothing is raised and nothing throws.
                raiseAll();

                // The requests that take no sender report the panel itself as sender; the others
                // pass on the sender they were given.
                panel.SetValuesRequest += (s, v) => { Assert.Same(panel, s); Assert.Same(values, v); calls.Add("values"); };
                panel.AlarmZoneSelectionRequest += (s, id, type) => { Assert.Same(sender, s); Assert.Equal(zone, id); Assert.Equal(2, type); calls.Add("zone"); };
                panel.AlarmSensorsNameSelected += (s, v) => { Assert.Same(sender, s); Assert.Equal("S1", v); calls.Add("name"); };
                panel.AlarmSensorsNumberSelected += (s, v) => { Assert.Same(sender, s); Assert.Equal(7, v); calls.Add("number"); };
                panel.RefreshListRequest += (s, e) => { Assert.Same(panel, s); calls.Add("refresh"); };
                panel.DisableHostRequest += (s, e) => { Assert.Same(panel, s); calls.Add("disable"); };
                panel.EnableHostRequest += (s, e) => { Assert.Same(panel, s); calls.Add("enable"); };

                raiseAll();

                // Each listener ran once, in the order raiseAll raised them.
                Assert.Equal(new[] { "values", "zone", "name", "number", "refresh", "disable", "enable" }, calls);
            }
        }

        [Fact]
        public void RaiseValueChangedOnlyWhileTheSenderHoldsTheFocus()
        {
            using (var form = new Form())
            {
                var panel = new pnlPropsPanel();
                var focused = new TextBox();
                var other = new TextBox { Top = 30 };
                panel.Controls.Add(focused);
                panel.Controls.Add(other);
                form.Controls.Add(panel);
                form.Show();
                // The form is activated and the box focused, then DoEvents lets focus settle
                // before the check.
                form.Activate();
                focused.Focus();
                Application.DoEvents();
                Assert.True(focused.ContainsFocus);

                int raised = 0;
                panel.ValueChanged += (s, e) => { Assert.Same(panel, s); raised++; };
                // A control without focus raises nothing and the focused one raises once with the
                // panel as sender; a sender that is not a Control throws InvalidCastException.
                panel.RaiseValueChanged(other);
                Assert.Equal(0, raised);
                panel.RaiseValueChanged(focused);
                Assert.Equal(1, raised);
                Assert.Throws<InvalidCastException>(() => panel.RaiseValueChanged("not a control"));
            }
        }

        [Fact]
        public void NewPanelValidatesAsOk()
        {
            using (var panel = new pnlPropsPanel())
                Assert.True(panel.getValidationValue().IsValid);
        }

        [Fact]
        public void PopupMenuItemsNestIntoAMenuTree()
        {
            // Each item holds its children in Items, so a child added to reset is reached as
            // root.Items[0].Items[0], and a leaf's Items is empty, not null.
            var root = new pluginMapItemPopupMenuItem { Text = "Device", Key = "dev" };
            var reset = new pluginMapItemPopupMenuItem { Text = "Reset", Key = "reset" };
            var partial = new pluginMapItemPopupMenuItem { Text = "Partial A", Key = "partialA", Tag = 1 };
            root.Items.Add(reset);
            reset.Items.Add(partial);

            Assert.Same(partial, root.Items[0].Items[0]);
            Assert.Empty(partial.Items);
        }
    }
}
