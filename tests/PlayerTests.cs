/*
 * Tests the player that Main's Play handler opens for the selected row. Each test answers the
 * player from inside its modal loop through ModalAnswer and clicks its private menu items by
 * reflection. They identify the shown frame by comparing the centre pixel of the picture with the
 * colour that sample frame was written with. The first test steps across an event boundary and
 * checks the selection left behind after the player closes. The second test plays forward, stops,
 * and plays backward, each against a timeout.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JalnoRio.MemoCamCE.Tests
{
    /// <summary>The player that a row opens, driven through its menu.</summary>
    public class PlayerTests
    {
        /// <summary>
        /// Reads the private framePicture image and takes its middle pixel, so each frame must
        /// carry its own colour for this to tell frames apart.
        /// </summary>
        static Color Shown(MCPlayer player) => Ui.Middle(Private.Get<PictureBox>(player, "framePicture").Image);
        /// <summary>
        /// Clicks a private MenuItem field by its name, as the player's menu would.
        /// </summary>
        static void Menu(MCPlayer player, string item) => Private.Get<MenuItem>(player, item).PerformClick();

        [Fact]
        public void Play_StepsAcrossEventsAndReselectsTheFrameItEndsOn()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                var order = card.ListOrder;
                // Row 3 is the last frame of the first event by date; row 4 opens the next one
                window.Select(order[3].Item1.Name(order[3].Item2));
                // The callback runs inside the player's modal loop, and ModalAnswer captures its
                // failed assertions so Done can rethrow them.
                using (var answer = new ModalAnswer<MCPlayer>(player =>
                {
                    Ui.Near(order[3].Item2.Colour, Shown(player));
                    var time = order[3].Item2.Time.ToLocalTime();
                    // The label is expected to read the frame's local time as short date, a space,
                    // then long time.
                    Assert.Equal(time.ToShortDateString() + " " + time.ToLongTimeString(), Private.Get<Label>(player, "frameTimeStamp").Text);
                    // Trace from row 3: Next goes to 4 and 5, Previous goes back through 4 and 3
                    // to 2, then Next goes to 3 and 4, so the player ends on row 4.
                    foreach (var step in new[] { ("menuItemNext", 4), ("menuItemNext", 5), ("menuItemPrevious", 4), ("menuItemPrevious", 3), ("menuItemPrevious", 2), ("menuItemNext", 3), ("menuItemNext", 4) })
                    {
                        Menu(player, step.Item1);
                        Ui.Near(order[step.Item2].Item2.Colour, Shown(player));
                    }
                }))
                {
                    // Click calls the handler directly and returns only after the modal player
                    // closes, which ModalAnswer does once the callback finishes.
                    window.Click("menuItemPlay_Click");
                    answer.Done();
                }
                // The list is multi-select: the frame the player ended on joins the selection, focused
                string ended = order[4].Item1.Name(order[4].Item2);
                // Contains rather than Equal, because the row selected before Play may stay
                // selected too.
                Assert.Contains(ended, window.List.SelectedItems.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal(ended, window.List.FocusedItem.Text);
            }
        }

        [Fact]
        public void Play_PlaysForwardAndBackwardUntilStopped()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                var colours = card.ListOrder.Select(f => f.Item2.Colour).ToList();
                // Starting at row 6 lets forward play reach row 8 within 3000 ms.
                window.Select(window.List.Items[6].Text);
                using (var answer = new ModalAnswer<MCPlayer>(player =>
                {
                    Menu(player, "menuItemPlay");
                    Assert.True(Ui.PumpUntil(() => Shown(player) == colours[8], 3000), "did not play forward");
                    Menu(player, "menuItemStop");
                    Color stopped = Shown(player);
                    // A condition that never holds just pumps messages for 1200 ms, and playback
                    // must not move the image after Stop.
                    Ui.PumpUntil(() => false, 1200);
                    Assert.Equal(stopped, Shown(player));

                    Menu(player, "menuItemPlayBackward");
                    // The stop position is found by colour, and backward play must reach two rows
                    // earlier.
                    int at = colours.IndexOf(stopped);
                    Assert.True(Ui.PumpUntil(() => Shown(player) == colours[at - 2], 3000), "did not play backward");
                }))
                {
                    window.Click("menuItemPlay_Click");
                    answer.Done();
                }
            }
        }
    }
}
