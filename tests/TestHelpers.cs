using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The tests share the card setting, the program's folder and the settings file
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalnoRio.MemoCamCE.Tests
{
    /// <summary>A card folder written by CardWriter, named by MEMOCAM_STORAGE_CARD while it lives.</summary>
    public sealed class TestCard : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "memocam-" + Guid.NewGuid().ToString("N"));
        public readonly List<CardWriter.Event> Events;
        public string EventFile => Path.Combine(Folder, "MemoCam.evt");

        /// <summary>Each test starts with no settings file.</summary>
        public static readonly string SettingsFile = MCCommon.GetMainModulePath() + ".config";

        public TestCard(bool withIndex = true, bool withFile = true)
        {
            File.Delete(SettingsFile);
            Directory.CreateDirectory(Folder);
            Events = CardWriter.Sample();
            if (withFile)
                CardWriter.Write(EventFile, Events, withIndex);
            Environment.SetEnvironmentVariable("MEMOCAM_STORAGE_CARD", Folder);
        }

        public List<Tuple<CardWriter.Event, CardWriter.Frame>> ListOrder => CardWriter.ListOrder(Events);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MEMOCAM_STORAGE_CARD", null);
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>The main window, shown as the program shows it, and its handlers called as its menus call them.</summary>
    public sealed class MainWindow : IDisposable
    {
        public readonly Main Form = new Main();

        public MainWindow()
        {
            Form.Show();
            Application.DoEvents();
        }

        public void Click(string handler) =>
            Private.Call(Form, handler, null, EventArgs.Empty);

        public T Get<T>(string field) => Private.Get<T>(Form, field);
        public ListView List => Get<ListView>("imagesView");
        public List<ListViewItem> AllRows => Get<List<ListViewItem>>("mcListViewData");

        public void Select(string name)
        {
            foreach (ListViewItem item in List.Items)
                item.Selected = item.Text == name;
        }

        public void ClickToolbar(int button)
        {
            var toolbar = Get<ToolBar>("mainToolbar");
            Private.Call(Form, "mainToolbar_ButtonClick", toolbar, new ToolBarButtonClickEventArgs(toolbar.Buttons[button]));
        }

        /// <summary>
        /// Tools > Filter, then Apply filter with these bounds, or Remove Filter when from is null;
        /// given a result, the dialog is closed with it after the bounds are set.
        /// </summary>
        public void Filter(DateTime? from, DateTime to = default(DateTime), DialogResult? result = null)
        {
            using (var answer = new ModalAnswer<MCFilterDlg>(dialog =>
            {
                if (from != null)
                {
                    Private.Get<DateTimePicker>(dialog, "dateTimePickerFrom").Value = from.Value;
                    Private.Get<DateTimePicker>(dialog, "dateTimePickerTo").Value = to;
                }
                if (result != null)
                    dialog.DialogResult = result.Value;
                else
                    Private.Get<Button>(dialog, from != null ? "applyFilter" : "removeFilter").PerformClick();
            }))
            {
                Click("menuItemFilter_Click");
                answer.Done();
            }
        }

        /// <summary>Tools > Rename Unit on a row, the name typed and OK, then View > Refresh.</summary>
        public void RenameUnit(string row, string name)
        {
            Select(row);
            using (var answer = new ModalAnswer<RenameUnitDlg>(dialog =>
            {
                Private.Get<TextBox>(dialog, "unitName").Text = name;
                Private.Get<Button>(dialog, "okButton").PerformClick();
            }))
            {
                Click("menuItemRenameUnit_Click");
                answer.Done();
            }
            Click("menuItemRefresh_Click");
        }

        /// <summary>The Serial Number column of every row of the list, by row name.</summary>
        public Dictionary<string, string> UnitColumn()
        {
            var units = new Dictionary<string, string>();
            foreach (var row in AllRows)
                units[row.Text] = row.SubItems[3].Text;
            return units;
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
                Form.Close();
            Form.Dispose();
        }
    }

    /// <summary>
    /// Answers the modal dialog of type T that the next call opens, from inside its modal loop;
    /// Done() then fails the test if it never opened or the answer failed.
    /// </summary>
    public sealed class ModalAnswer<T> : IDisposable where T : Form
    {
        readonly Timer timer = new Timer { Interval = 50 };
        Exception failure;
        public bool Answered { get; private set; }

        public ModalAnswer(Action<T> answer)
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (!(form is T dialog) || !dialog.Visible)
                        continue;
                    timer.Stop();
                    Answered = true;
                    try { answer(dialog); }
                    catch (Exception ex) { failure = ex; }
                    if (dialog.Visible)
                        dialog.Close();
                    return;
                }
            };
            timer.Start();
        }

        public void Done()
        {
            Assert.True(Answered, typeof(T).Name + " was not shown");
            if (failure != null)
                throw new Exception("answering " + typeof(T).Name, failure);
        }

        public void Dispose() => timer.Dispose();
    }

    public static class Ui
    {
        /// <summary>Runs the message loop until the condition holds or the time is up.</summary>
        public static bool PumpUntil(Func<bool> condition, int milliseconds)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.UtcNow < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>The colour at the middle of an image.</summary>
        public static Color Middle(Image image)
        {
            using (var bitmap = new Bitmap(image))
                return bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2);
        }

        public static void Near(Color expected, Color actual, int tolerance = 0)
        {
            Assert.True(Math.Abs(expected.R - actual.R) <= tolerance && Math.Abs(expected.G - actual.G) <= tolerance
                && Math.Abs(expected.B - actual.B) <= tolerance, $"expected {expected}, got {actual}");
        }
    }

    public static class Private
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, Any).GetValue(target);

        public static object Call(object target, string method, params object[] args)
        {
            try { return target.GetType().GetMethod(method, Any).Invoke(target, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }
    }
}
