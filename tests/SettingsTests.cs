/*
 * Checks that the filter bounds and a unit name are kept in the program's .config file across an
 * exit and a new Main. Saving must keep content already in that file. AppSettings must return the
 * given defaults when the file is missing.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace JalnoRio.MemoCamCE.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void FilterAndUnitName_ComeBackAfterExitAndRestart()
        {
            using (var card = new TestCard())
            {
                // A startup element written first must still be there after saving, as the final
                // assertion checks.
                File.WriteAllText(TestCard.SettingsFile, "<configuration><startup><supportedRuntime version=\"v4.0\" /></startup></configuration>");
                var order = card.ListOrder;
                // List positions 1 to 5 are the rows the filter bounds keep, both ends included.
                var kept = order.Skip(1).Take(5).Select(f => f.Item1.Name(f.Item2)).ToList();
                using (var window = new MainWindow())
                {
                    window.Filter(order[1].Item2.Time.ToLocalTime(), order[5].Item2.Time.ToLocalTime());
                    window.RenameUnit(kept[0], "Gate");
                    // Exit must save the settings and dispose the form.
                    window.Click("menuItemExit_Click");
                    Assert.True(window.Form.IsDisposed);
                }

                using (var window = new MainWindow())
                {
                    // The new window applies the saved filter at startup, so only the kept rows
                    // are stored, in list order.
                    Assert.Equal(kept, window.AllRows.Select(r => r.Text));
                    Assert.True(window.Get<ToolBarButton>("toolBarButtonFilter").Pushed);
                    Assert.Equal("Gate", window.UnitColumn()[kept[0]]);
                }

                var settings = new XmlDocument();
                settings.Load(TestCard.SettingsFile);
                Assert.NotNull(settings.SelectSingleNode("/configuration/startup/supportedRuntime"));
            }
        }

        [Fact]
        public void MissingSettingsFile_GivesTheDefaults()
        {
            // Deleted here because no TestCard is created to delete it.
            File.Delete(TestCard.SettingsFile);
            var settings = new AppSettings();
            settings.Load();
            // The indexer returns its second argument when the key is absent.
            Assert.Equal("0", settings["FilterActive", "0"]);
            Assert.Equal("", settings["C0FFEE", ""]);
        }
    }
}
