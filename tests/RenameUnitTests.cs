/*
 * Tests Main's Rename Unit dialog by reading the Serial Number column of every stored row. Naming
 * one unit must change only the rows whose event has that serial, and an empty name must bring the
 * serials back. Closing the dialog without OK must leave nothing that a Refresh would show.
 */
using System.Linq;
using Xunit;

namespace JalnoRio.MemoCamCE.Tests
{
    public class RenameUnitTests
    {
        [Fact]
        public void RenameUnit_NamesEveryRowOfTheUnitAndAnEmptyNameShowsTheSerial()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                // The second event's unit has serial C0FFEE, as the second test asserts on the
                // dialog.
                var unit = card.Events[1];
                string row = unit.Name(unit.Frames[0]);
                window.RenameUnit(row, "Gate");
                var shown = window.UnitColumn();
                foreach (var ev in card.Events)
                    foreach (var frame in ev.Frames)
                        Assert.Equal(ev.Serial == unit.Serial ? "Gate" : "1A2B3C4D", shown[ev.Name(frame)]);

                window.RenameUnit(row, "");
                // Distinct then OrderBy compares the set of values, whatever the row count or
                // order.
                Assert.Equal(new[] { "1A2B3C4D", "C0FFEE" }, window.UnitColumn().Values.Distinct().OrderBy(v => v));
            }
        }

        [Fact]
        public void RenameUnit_ClosedWithoutOkStoresNothing()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                window.Select(card.Events[1].Name(card.Events[1].Frames[0]));
                using (var answer = new ModalAnswer<RenameUnitDlg>(dialog =>
                {
                    Assert.Equal("C0FFEE", dialog.UnitSerialID);
                    // The name is typed, but ModalAnswer closes the still-visible dialog without
                    // OK.
                    Private.Get<System.Windows.Forms.TextBox>(dialog, "unitName").Text = "Gate";
                }))
                {
                    window.Click("menuItemRenameUnit_Click");
                    answer.Done();
                }
                // Refresh rebuilds the rows, so any stored name would show here.
                window.Click("menuItemRefresh_Click");
                Assert.DoesNotContain("Gate", window.UnitColumn().Values);
            }
        }
    }
}
