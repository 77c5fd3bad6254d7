/*
 * Checks behaviour below the main window: the error that each missing piece of the card gives
 * LoadList, what DeleteAllImages leaves behind, how the file source sizes its event area, and when
 * the storage detector calls back. The cards come from TestCard in the CardWriter layout.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace JalnoRio.MemoCamCE.Tests
{
    /// <summary>The card paths whose Main side opens a message box, tested at MCEvents, and the card watch.</summary>
    public class CardTests
    {
        [Fact]
        public void NoCardOrNoIndex_GivesItsErrorAndAnEmptyList()
        {
            var events = new MCEvents();
            using (new TestCard(withFile: false))
                Assert.Equal(EventListError.storageNotAvailable, events.LoadList());
            Assert.Empty(events);

            // Unlike the first case, the card file is present here, so the load gets as far as
            // looking for the index.
            using (new TestCard(withIndex: false))
                Assert.Equal(EventListError.IndexNotFound, events.LoadList());
            Assert.Empty(events);
        }

        [Fact]
        public void DeleteAllImages_LeavesNoEventsOnTheCard()
        {
            using (var card = new TestCard())
            {
                var events = new MCEvents();
                Assert.Equal(EventListError.ListOk, events.LoadList());
                Assert.Equal(18, events.FramesCount);

                // Deletion keeps the event file but leaves no index that the next load can find.
                Assert.True(events.DeleteAllImages());
                Assert.Equal(EventListError.IndexNotFound, events.LoadList());
                Assert.Empty(events);
                Assert.True(File.Exists(card.EventFile));
            }
        }

        [Fact]
        public void EventsCapacity_OnceTheIndexIsFound_IsTheCardFromTheIndexBlockOn()
        {
            using (var card = new TestCard())
            {
                var source = new MCEventSourceFile();
                Assert.True(source.Open());
                Assert.True(source.GetList(new MCEvents()));
                byte[] file = File.ReadAllBytes(card.EventFile);
                // The closing block names the index block, big-endian, after its tag and size
                long indexBlock = MCConverter.BigEndianByte2Int(file.Skip(file.Length - CardWriter.Block + 8).Take(4).ToArray());
                // Capacity runs from the start of the index block to the end of the file, so the
                // event area before it is not counted.
                Assert.Equal(file.Length - indexBlock * CardWriter.Block, source.GetEventsCapacity());
            }
        }

        [Fact]
        public void StorageDetector_TellsWhenTheCardGoesAndComesBackUntilStopped()
        {
            using (var card = new TestCard())
            {
                var seen = new List<bool>();
                var detector = new MCStorageDetector();
                // The callback runs on the detector's thread while the test thread reads seen,
                // hence the lock.
                detector.Register(active => { lock (seen) seen.Add(active); });
                detector.Start();
                string away = card.EventFile + ".away";
                try
                {
                    File.Move(card.EventFile, away);
                    // The detector checks once a second, so five seconds allows several checks.
                    Assert.True(Ui.PumpUntil(() => seen.Count == 1, 5000));
                    File.Move(away, card.EventFile);
                    Assert.True(Ui.PumpUntil(() => seen.Count == 2, 5000));
                    Assert.Equal(new[] { false, true }, seen);

                    detector.Stop();
                    File.Move(card.EventFile, away);
                    // After Stop, a removal must go unreported; 2500 ms spans two check intervals.
                    Thread.Sleep(2500);
                    Assert.Equal(2, seen.Count);
                }
                finally
                {
                    // Setting the stop event again does no harm, and the file is moved back so it
                    // is in place when the card is disposed.
                    detector.Stop();
                    if (File.Exists(away))
                        File.Move(away, card.EventFile);
                }
            }
        }
    }
}
