/*
 * Each test writes the sample card through TestCard, opens the main window with MainWindow and
 * checks what a user would see. That covers rows and their order, thumbnails, paging, the date
 * filter, export to a viewer, dialogs, refresh and menu enabling. Expected names, times, colours
 * and greys come from CardWriter's Sample and ListOrder, so changing the sample shifts numbers
 * asserted here, such as 18 frames, 13 rows on a details page and 8 on a thumbnail page.
 * ModalAnswer hands the test the open dialog inside its callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JalnoRio.MemoCamCE.Tests
{
    /// <summary>The jobs of the main window, on cards that CardWriter writes.</summary>
    public class MainTests
    {
        [Fact]
        public void Start_ListsEveryFrameByEventDateWithTheStatusLine()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                var expected = card.ListOrder;
                Assert.Equal(View.Details, window.List.View);
                // AllRows holds all 18 frames in list order, while List holds only the page on
                // screen.
                Assert.Equal(expected.Select(f => f.Item1.Name(f.Item2)), window.AllRows.Select(r => r.Text));
                Assert.Equal(13, window.List.Items.Count);

                var first = window.List.Items[0];
                var frame = expected[0].Item2;
                DateTime shown = frame.Time.ToLocalTime();
                // The earliest event, on 1 March at 8:30, is Sample's second, written with
                // FileIndex 1.
                Assert.Equal("C1-E002-001", first.Text);
                // Sizes are shown in whole KB; each frame here takes 4096 bytes, shown as "4KB".
                Assert.Equal(frame.Size / 1024 + "KB", first.SubItems[1].Text);
                Assert.Equal(shown.ToShortDateString() + " " + shown.ToLongTimeString(), first.SubItems[2].Text);
                // The serial is shown in hex without its leading zeros.
                Assert.Equal("C0FFEE", first.SubItems[3].Text);

                // Adds each event's block and its frames: 4 * 512 + 18 * 4096 = 75776 bytes, shown
                // as 74 KB. Free is the rest of the file, as a percentage to one decimal.
                long used = card.Events.Sum(ev => 512 + ev.Frames.Sum(f => (long)f.Size));
                double free = Math.Round(100 - (double)used / new FileInfo(card.EventFile).Length * 100, 1);
                Assert.Equal($"18 frames | {used / 1024} KB | {free}% Free", window.Get<StatusBar>("mainStatusBar").Text);
            }
        }
        [Fact]
        public void ThumbnailView_ShowsEachFramesThumbnailFromTheCard()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                // Button 1 turns on thumbnails, which page eight frames at a time.
                window.ClickToolbar(1);

                Assert.Equal(View.LargeIcon, window.List.View);
                Assert.True(window.List.Top >= window.Get<ToolBar>("mainToolbar").Bottom, "the toolbar covers the list");
                Assert.True(window.Get<ToolBarButton>("toolBarButtonThumbnails").Pushed);
                var images = window.Get<ImageList>("thumbnailImages").Images;
                var expected = card.ListOrder;
                Assert.Equal(8, window.List.Items.Count);
                Assert.Equal(8, images.Count);
                for (int i = 0; i < 8; i++)
                {
                    byte grey = expected[i].Item2.Grey;
                    Assert.Equal(expected[i].Item1.Name(expected[i].Item2), window.List.Items[i].Text);
                    // The image list keeps 8-bit colour: a grey comes back within half a palette step
                    Ui.Near(Color.FromArgb(grey, grey, grey), Ui.Middle(images[window.List.Items[i].ImageIndex]), 25);
                }
            }
        }

        [Fact]
        public void Paging_TheScrollBarMovesAPageOfRowsOrThumbnails()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                var names = card.ListOrder.Select(f => f.Item1.Name(f.Item2)).ToList();
                var scrollBar = window.Get<VScrollBar>("vScrollBar");
                window.Click("menuItemThumbnail_Click");
                Assert.Equal(8, scrollBar.LargeChange);
                // Maximum - LargeChange + 1 is the highest value scrolling can reach, which shows
                // the last full page.
                scrollBar.Value = scrollBar.Maximum - scrollBar.LargeChange + 1;
                // The last thumbnail page holds frames 10 to 17.
                Assert.Equal(names.Skip(10), window.List.Items.Cast<ListViewItem>().Select(i => i.Text));

                window.ClickToolbar(0);
                Assert.Equal(View.Details, window.List.View);
                Assert.True(window.Get<ToolBarButton>("toolBarButtonDetails").Pushed);
                // Back in details view the page is 13 rows, so the last page starts at frame 5.
                Assert.Equal(13, scrollBar.LargeChange);
                scrollBar.Value = 0;
                Assert.Equal(names.Take(13), window.List.Items.Cast<ListViewItem>().Select(i => i.Text));
                scrollBar.Value = scrollBar.Maximum - scrollBar.LargeChange + 1;
                Assert.Equal(names.Skip(5), window.List.Items.Cast<ListViewItem>().Select(i => i.Text));
            }
        }

        [Fact]
        public void Filter_KeepsFramesFromToInclusiveUntilRemoved()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                var order = card.ListOrder;
                // Both bounds are inclusive, so positions 2 to 5 leave four rows.
                DateTime from = order[2].Item2.Time.ToLocalTime(), to = order[5].Item2.Time.ToLocalTime();
                // Scrolled to the end first, so the filtered list is shorter than where the page was
                var scrollBar = window.Get<VScrollBar>("vScrollBar");
                scrollBar.Value = scrollBar.Maximum - scrollBar.LargeChange + 1;
                window.Filter(from, to);

                Assert.Equal(order.Skip(2).Take(4).Select(f => f.Item1.Name(f.Item2)), window.AllRows.Select(r => r.Text));
                Assert.Equal(4, window.List.Items.Count);
                Assert.True(window.Get<ToolBarButton>("toolBarButtonFilter").Pushed);

                // A null bound removes the filter and brings back all 18 frames.
                window.Filter(null);
                Assert.Equal(18, window.AllRows.Count);
                Assert.False(window.Get<ToolBarButton>("toolBarButtonFilter").Pushed);

                // Filtered in the thumbnail view, each row shows its own thumbnail
                window.ClickToolbar(1);
                window.Filter(from, to);
                Assert.Equal(4, window.Get<ImageList>("thumbnailImages").Images.Count);
                // The images are numbered 0 to 3 for the filtered rows, not by their place in the
                // full list.
                Assert.Equal(new[] { 0, 1, 2, 3 }, window.List.Items.Cast<ListViewItem>().Select(i => i.ImageIndex));
            }
        }

        [Fact]
        public void FilterDialog_OkAppliesAndSavesTheEditedBoundsAndCancelKeepsTheFilter()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                var order = card.ListOrder;
                Func<int, DateTime> time = i => order[i].Item2.Time.ToLocalTime();
                Func<int, IEnumerable<string>> firstRows = skip => order.Skip(skip).Select(f => f.Item1.Name(f.Item2));
                window.Filter(time(2), time(5));

                // Cancelled: neither the list nor a later refresh takes the edited bounds
                window.Filter(time(0), time(9), DialogResult.Cancel);
                // The refresh reloads under the earlier filter, which still covers positions 2 to
                // 5.
                window.Click("menuItemRefresh_Click");
                Assert.Equal(firstRows(2).Take(4), window.AllRows.Select(r => r.Text));

                window.Filter(time(0), time(9), DialogResult.OK);
                // Bounds at positions 0 and 9 keep ten rows.
                Assert.Equal(firstRows(0).Take(10), window.AllRows.Select(r => r.Text));
                var settings = window.Get<AppSettings>("appSettings");
                // Settings keep the from-bound in local time, as short date plus long time.
                Assert.Equal(time(0).ToShortDateString() + " " + time(0).ToLongTimeString(), settings["FilterFrom", ""]);
            }
        }

        [Fact]
        public void View_ExportsTheSelectedFrameAsJpegAndOpensIt()
        {
            string viewerFolder = Path.Combine(Path.GetTempPath(), "memocam-viewer-" + Guid.NewGuid().ToString("N"));
            string opened = Path.Combine(viewerFolder, "opened");
            Directory.CreateDirectory(viewerFolder);
            // A shell script named xdg-open, placed first on PATH, writes the path it was given to
            // a file instead of opening a viewer; this test needs a Unix shell and chmod.
            File.WriteAllText(Path.Combine(viewerFolder, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            Process.Start("chmod", "+x " + Path.Combine(viewerFolder, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", viewerFolder + ":" + path);
            try
            {
                using (var card = new TestCard())
                using (var window = new MainWindow())
                {
                    var frame = card.ListOrder[3];
                    string exported = Path.Combine(MCCommon.GetApplicationDirectory(), "out.jpg");
                    // Deleted first so that the file checked below is the one this click wrote.
                    File.Delete(exported);
                    window.Select(frame.Item1.Name(frame.Item2));
                    window.Click("menuItemView_Click");

                    using (var jpeg = new Bitmap(exported))
                    {
                        Assert.Equal(ImageFormat.Jpeg.Guid, jpeg.RawFormat.Guid);
                        // JPEG is lossy, so the middle pixel is compared with the frame colour
                        // within a tolerance of 12.
                        Ui.Near(frame.Item2.Colour, Ui.Middle(jpeg), 12);
                    }
                    // The viewer runs in its own process, so the test polls for its output.
                    Assert.True(Ui.PumpUntil(() => File.Exists(opened), 5000), "the image viewer was not started");
                    Assert.Equal(exported, File.ReadAllText(opened).Trim());
                }
            }
            finally
            {
                // PATH is put back and the folder removed even when an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(viewerFolder, true);
            }
        }

        [Fact]
        public void EventDetails_ShowsTheSelectedFramesEventAndNothingWithoutSelection()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                // With nothing selected, no details dialog may open: the window is pumped for 300
                // ms, and the answer never fires.
                using (var answer = new ModalAnswer<MCEventDetailsDlg>(dialog => { }))
                {
                    window.Click("menuItemEventDetails_Click");
                    Ui.PumpUntil(() => false, 300);
                    Assert.False(answer.Answered);
                }

                // Sample's fourth event has serial 0x00C0FFEE, three frames, trigger 1 and no key,
                // and its first frame has no video signal; hence Integrity Check False and No
                // Video Signal.
                var ev = card.Events[3];
                var details = new List<string>();
                window.Select(ev.Name(ev.Frames[0]));
                using (var answer = new ModalAnswer<MCEventDetailsDlg>(dialog =>
                    details.AddRange(dialog.Controls.Cast<Control>().OfType<Label>().Select(l => l.Text))))
                {
                    window.Click("menuItemEventDetails_Click");
                    answer.Done();
                }
                // The trigger time is shown with the short time, not the long time used in list
                // rows.
                DateTime trigger = ev.Time.ToLocalTime();
                Assert.Equal(new[]
                {
                    "Serial Number:", "C0FFEE", "Number Of Frames", "3",
                    "Trigger Time", trigger.ToShortDateString() + " " + trigger.ToShortTimeString(),
                    "Trigger Source", "1", "Integrity Check", "False",
                    "Video Status", "No Video Signal", "Image Resolution", "32x24",
                }, details);
            }
        }

        [Fact]
        public void Refresh_ReloadsTheCard()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                // Dropping the six-frame event and rewriting the file under the open window leaves
                // 12 frames for the refresh to find.
                card.Events.RemoveAt(2);
                CardWriter.Write(card.EventFile, card.Events);
                window.Click("menuItemRefresh_Click");

                Assert.Equal(card.ListOrder.Select(f => f.Item1.Name(f.Item2)), window.AllRows.Select(r => r.Text));
                Assert.StartsWith("12 frames | ", window.Get<StatusBar>("mainStatusBar").Text);
            }
        }

        [Fact]
        public void About_ShowsNameVersionCopyrightAndLogo()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            using (var answer = new ModalAnswer<MCAboutDlg>(dialog =>
            {
                // The labels are private fields, reached through Private.Get.
                Assert.Equal("MemoCam PocketPC .NET player", Private.Get<Label>(dialog, "textApplicationName").Text);
                Assert.Equal("Version:1.0.0", Private.Get<Label>(dialog, "textApplicationVersion").Text);
                Assert.Contains("Copyright", Private.Get<Label>(dialog, "textApplicationAbout").Text);
                Assert.NotNull(Private.Get<PictureBox>(dialog, "logo").Image);
            }))
            {
                window.Click("menuItemAbout_Click");
                answer.Done();
            }
        }

        [Fact]
        public void ToolsMenu_EnablesByTheSelectionAndItsAuthenticationKey()
        {
            using (var card = new TestCard())
            using (var window = new MainWindow())
            {
                string[] items = { "menuItemPlay", "menuItemView", "menuItemRenameUnit", "menuItemCheckImageIntegrity" };
                // Reads Enabled after each Tools popup, since the test opens the popup before
                // every check.
                Func<bool[]> state = () => items.Select(i => window.Get<MenuItem>(i).Enabled).ToArray();

                window.Click("menuItemTools_Popup");
                // With no selection, all four items are disabled.
                Assert.Equal(new[] { false, false, false, false }, state());

                window.Select(card.Events[1].Name(card.Events[1].Frames[0]));
                window.Click("menuItemTools_Popup");
                // Sample's second event has its key set, so every item is enabled.
                Assert.Equal(new[] { true, true, true, true }, state());

                window.Select(card.Events[0].Name(card.Events[0].Frames[0]));
                window.Click("menuItemTools_Popup");
                // The first event has no key, so only the integrity check stays disabled.
                Assert.Equal(new[] { true, true, true, false }, state());
            }
        }
    }
}
