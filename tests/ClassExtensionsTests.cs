/*
 * Checks three extension helpers by what they return or leave behind: HTML wrapping of text,
 * wording of durations, and emptying a control collection while disposing its children. Each test
 * builds its own input, so no state is shared.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using TormeTix.Commons.Classes;
using Xunit;

namespace Telvato.Tests
{
    public class ClassExtensionsTests
    {
        [Fact]
        public void EncapsuleStyleWrapsTheEscapedTextInAColouredSpan()
        {
            // The ampersand comes back as &amp;, so the text is HTML-escaped before it is wrapped,
            // while the colour name goes into the style unchanged.
            Assert.Equal("<span style = 'color: Magenta; font-weight:normal; ' >R&amp;D</span>", "R&D".EncapsuleStyle("Magenta"));
        }

        [Fact]
        public void ToHumanReadableStringNamesTheLargestWholeUnit()
        {
            // Half a second, less than one whole unit, keeps two decimals; the whole units below
            // print as plain integers, and the unit word stays plural even for 1.
            Assert.Equal("0.50 seconds", TimeSpan.FromMilliseconds(500).ToHumanReadableString());
            Assert.Equal("59 seconds", TimeSpan.FromSeconds(59).ToHumanReadableString());
            Assert.Equal("1 minutes", TimeSpan.FromMinutes(1).ToHumanReadableString());
            Assert.Equal("1 hours", TimeSpan.FromHours(1).ToHumanReadableString());
            Assert.Equal("1 days", TimeSpan.FromDays(1).ToHumanReadableString());
        }

        [Fact]
        public void ClearAndDisposeControlsDisposesEveryChild()
        {
            var clientArea = new UltraPanelClientArea();
            var children = Enumerable.Range(0, 5).Select(o => new Label()).ToArray();
            clientArea.Controls.AddRange(children);

            // Both the emptied collection and the disposed flag of every former child are checked,
            // so removal alone would not pass.
            clientArea.ClearAndDisposeControls();

            Assert.Empty(clientArea.Controls);
            Assert.All(children, o => Assert.True(o.IsDisposed));
        }
    }
}
