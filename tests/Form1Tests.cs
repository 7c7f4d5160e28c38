/*
 * Tests Form1 by reaching into its private controls through reflection, selecting list items and
 * clicking buttons as a user would, then checking the folders, zip files and list contents that
 * result. Each test builds its own temporary APPDATA holding an Adobe folder with one live
 * Photoshop settings folder, while the Backups folder beside the executable is wiped before and
 * after each test. Message boxes are answered by a WinForms timer that picks out the next open
 * form. Answer must be called before the click that raises a box, because the click returns only
 * when the box closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace VelsaRa.Tests
{
    // One class: APPDATA and the Backups folder belong to the whole process, and xUnit runs
    // classes in parallel.
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// Name of the settings folder the tests treat as live; backup names made here also start
        /// with it.
        /// </summary>
        private const string Live = "Adobe Photoshop 2024";
        /// <summary>
        /// A fresh GUID per instance; xUnit builds a new instance for each fact, so every test gets
        /// its own tree.
        /// </summary>
        private readonly string appData = Path.Combine(Path.GetTempPath(), "velsara-" + Guid.NewGuid());
        private readonly string adobe;
        /// <summary>
        /// Shared by every test in the process, which is why DeleteBackups runs both in the
        /// constructor and in Dispose.
        /// </summary>
        private readonly string backups = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Backups");
        /// <summary>
        /// Polls every 50 ms for message boxes; its ticks still run while a modal box holds the UI
        /// thread.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };
        /// <summary>
        /// Stays null in tests that never call Open, hence the null-conditional Close in Dispose.
        /// </summary>
        private Form1 form;

        public Form1Tests()
        {
            adobe = Path.Combine(appData, "Adobe");
            Directory.CreateDirectory(Path.Combine(adobe, Live));
            File.WriteAllText(Path.Combine(adobe, Live, "prefs.psp"), "live");
            // Set before any Open, so each form is created while APPDATA points at the temporary
            // tree.
            Environment.SetEnvironmentVariable("APPDATA", appData);
            // Clears zips left by an earlier test or run.
            DeleteBackups();
        }

        public void Dispose()
        {
            timer.Dispose();
            form?.Close();
            Directory.Delete(appData, true);
            DeleteBackups();
            // Undoes the zone set by the backup test; clearing the cache makes DateTime.Now follow
            // the restored zone.
            Environment.SetEnvironmentVariable("TZ", null);
            TimeZoneInfo.ClearCachedData();
        }

        // Backups lies beside the test host, the executable of this process.
        private void DeleteBackups()
        {
            if (Directory.Exists(backups))
            {
                Directory.Delete(backups, true);
            }
        }

        private void Open()
        {
            form = new Form1();
            form.Show();
        }

        private T Get<T>(string name)
        {
            // A private instance field read by name; a renamed control makes GetField return null
            // and this line throw.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private void Select(string list, string item)
        {
            var box = Get<ListBox>(list);
            // An item not in the list gives IndexOf -1, which clears the selection instead of
            // throwing.
            box.SelectedIndex = box.Items.IndexOf(item);
        }

        private void Click(string button)
        {
            // PerformClick runs the handler at once; a modal box inside it keeps this call from
            // returning until the box is closed.
            Get<Button>(button).PerformClick();
        }

        private string[] Items(string list)
        {
            return Get<ListBox>(list).Items.Cast<string>().ToArray();
        }

        // Answers each message box in turn and records its title; a box beyond the answers gets OK.
        private List<string> Answer(params DialogResult[] answers)
        {
            var titles = new List<string>();
            Form last = null;
            // Each call adds another handler to the same timer, so a test calls Answer at most
            // once.
            timer.Tick += (s, e) =>
            {
                // The box just answered is skipped because it can still be listed in OpenForms for
                // a tick after its DialogResult is set.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f != last);
                if (box == null) return;
                last = box;
                titles.Add(box.Text);
                // With answers (No, Yes), the first box gets No (Count 1, index 0), the second Yes
                // and a third OK.
                box.DialogResult = titles.Count <= answers.Length ? answers[titles.Count - 1] : DialogResult.OK;
            };
            timer.Start();
            // The list is returned empty and fills as boxes appear, so tests read it only after
            // their clicks.
            return titles;
        }

        private string MakeBackup()
        {
            var source = Path.Combine(appData, "source");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "prefs.psp"), "saved");
            Directory.CreateDirectory(backups);
            // Same "<folder> - <user> - yyyy-MM-dd_HH_mm_ss" shape that the backup test checks on
            // a zip the form makes.
            var name = Live + " - someone - 2026-01-02_03_04_05.zip";
            // The zip holds the folder's contents, not the folder, and "saved" tells a restored
            // file from the live "live".
            ZipFile.CreateFromDirectory(source, Path.Combine(backups, name));
            Directory.Delete(source, true);
            return name;
        }

        [Fact]
        public void StartListsFoldersAndBackupsWithDeletesDisabled()
        {
            Directory.CreateDirectory(Path.Combine(adobe, Live + "-backup"));
            Directory.CreateDirectory(Path.Combine(adobe, "Acrobat"));
            var zip = MakeBackup();
            File.WriteAllText(Path.Combine(backups, "notes.txt"), "");

            Open();

            // The Acrobat folder is not listed, and sorting leaves the listing order unchecked.
            Assert.Equal(new[] { Live, Live + "-backup" }, Items("lstPhotoshopVersions").OrderBy(n => n));
            // notes.txt in Backups is not listed; only the zip is.
            Assert.Equal(new[] { zip }, Items("lstBackups"));
            Assert.False(Get<Button>("btnDeletePhotoshopSettings").Enabled);
            Assert.False(Get<Button>("btnDeleteBackup").Enabled);
        }

        [Fact]
        public void BackupZipsTheFolderContentsAndListsIt()
        {
            // A zone where it is now the afternoon, when a 12-hour stamp would be off by 12 hours.
            var offset = (15 - DateTime.UtcNow.Hour + 24) % 24;
            // Keeps the offset within the Etc zones: at 20:00 UTC, (15 - 20 + 24) % 24 = 19, which
            // becomes -5, giving local 15:00. Etc/GMT names invert the sign, so +3 is written
            // "Etc/GMT-3".
            offset = offset > 14 ? offset - 24 : offset;
            Environment.SetEnvironmentVariable("TZ", $"Etc/GMT{(offset > 0 ? "-" : "+")}{Math.Abs(offset)}");
            TimeZoneInfo.ClearCachedData();
            // One second of slack, since the stamp keeps only whole seconds.
            var before = DateTime.Now.AddSeconds(-1);
            Open();
            Select("lstPhotoshopVersions", Live);
            Click("btnBackup");

            var zip = Assert.Single(Directory.GetFiles(backups, "*.zip"));
            var prefix = $"{Live} - {Environment.UserName} - ";
            Assert.StartsWith(prefix, Path.GetFileName(zip));
            var stamp = Path.GetFileNameWithoutExtension(zip).Substring(prefix.Length);
            Assert.InRange(DateTime.ParseExact(stamp, "yyyy-MM-dd_HH_mm_ss", CultureInfo.InvariantCulture), before, DateTime.Now);
            using (var archive = ZipFile.OpenRead(zip))
            {
                Assert.Equal("prefs.psp", Assert.Single(archive.Entries).FullName);
            }
            Assert.Equal(new[] { Path.GetFileName(zip) }, Items("lstBackups"));
        }

        [Fact]
        public void BackupWithNothingSelectedShowsErrorAndWritesNothing()
        {
            Open();
            var titles = Answer();
            Click("btnBackup");

            Assert.Equal(new[] { "Error" }, titles);
            // A refused backup does not even create the Backups folder.
            Assert.False(Directory.Exists(backups));
        }

        [Fact]
        public void RestoreKeepsTheLiveFolderAsBackupAndExtractsTheZip()
        {
            var zip = MakeBackup();
            Open();
            // Made after the start, so only a relist shows the "-backup" folder.
            var older = Path.Combine(adobe, Live + "-backup");
            Directory.CreateDirectory(older);
            File.WriteAllText(Path.Combine(older, "older.txt"), "");
            Select("lstPhotoshopVersions", Live);
            Select("lstBackups", zip);
            // Yes confirms the restore; OK dismisses the notice that follows.
            var titles = Answer(DialogResult.Yes, DialogResult.OK);
            Click("btnRestore");

            Assert.Equal(new[] { "Restore Settings", "Restored" }, titles);
            Assert.Equal("saved", File.ReadAllText(Path.Combine(adobe, Live, "prefs.psp")));
            // The older "-backup" contents are gone, replaced by the live folder's single file.
            Assert.Equal(new[] { "prefs.psp" }, Directory.GetFiles(older).Select(Path.GetFileName));
            Assert.Equal("live", File.ReadAllText(Path.Combine(older, "prefs.psp")));
            Assert.Contains(Live + "-backup", Items("lstPhotoshopVersions"));
            Assert.Contains(Live, Items("lstPhotoshopVersions"));
        }

        [Fact]
        public void RestoreRefusedOrDeclinedChangesNothing()
        {
            var other = "Adobe Photoshop CC 2019";
            Directory.CreateDirectory(Path.Combine(adobe, other));
            var zip = MakeBackup();
            Open();
            // Three refusals each raise an Error box, then the confirmation is declined twice, by
            // No and by Cancel.
            var titles = Answer(DialogResult.OK, DialogResult.OK, DialogResult.OK, DialogResult.No, DialogResult.Cancel);

            Click("btnRestore");
            Select("lstPhotoshopVersions", Live);
            Click("btnRestore");
            Select("lstPhotoshopVersions", other);
            Select("lstBackups", zip);
            // The chosen zip is named for Live while the other folder is selected, which draws the
            // third Error.
            Click("btnRestore");
            Select("lstPhotoshopVersions", Live);
            Click("btnRestore");
            Click("btnRestore");

            Assert.Equal(new[] { "Error", "Error", "Error", "Restore Settings", "Restore Settings" }, titles);
            Assert.Equal("live", File.ReadAllText(Path.Combine(adobe, Live, "prefs.psp")));
            // No declined or refused attempt moved the live folder aside.
            Assert.False(Directory.Exists(Path.Combine(adobe, Live + "-backup")));
        }

        [Fact]
        public void BackupAndRestoreWarnWhilePhotoshopRuns()
        {
            var zip = MakeBackup();
            var program = Path.Combine(appData, "Photoshop");
            // A copy of sleep named Photoshop gives a running process of that name for 60 seconds;
            // this needs /bin/sleep on the host.
            File.Copy("/bin/sleep", program);
            var photoshop = Process.Start(program, "60");
            try
            {
                Open();
                Select("lstPhotoshopVersions", Live);
                Select("lstBackups", zip);
                var titles = Answer();
                Click("btnBackup");
                Click("btnRestore");

                Assert.Equal(new[] { "Close Photoshop", "Close Photoshop" }, titles);
                // Only the zip made beforehand exists, so the backup wrote nothing.
                Assert.Equal(new[] { zip }, Directory.GetFiles(backups).Select(Path.GetFileName));
                Assert.Equal("live", File.ReadAllText(Path.Combine(adobe, Live, "prefs.psp")));
            }
            finally
            {
                // In finally so the sleeper does not outlive a failed assertion.
                photoshop.Kill();
            }
        }

        [Fact]
        public void DeleteSettingsFolderOnlyForBackupNamesAndOnlyOnYes()
        {
            // A name that the form treats as a spare copy, unlike Live, which keeps the delete
            // button disabled.
            var spare = Live + " bak";
            Directory.CreateDirectory(Path.Combine(adobe, spare));
            Open();
            var delete = Get<Button>("btnDeletePhotoshopSettings");

            Select("lstPhotoshopVersions", Live);
            Assert.False(delete.Enabled);
            Select("lstPhotoshopVersions", spare);
            Assert.True(delete.Enabled);

            var titles = Answer(DialogResult.No, DialogResult.Yes);
            Click("btnDeletePhotoshopSettings");
            // The first click was answered No, so the folder stays.
            Assert.True(Directory.Exists(Path.Combine(adobe, spare)));
            Click("btnDeletePhotoshopSettings");

            Assert.Equal(2, titles.Count);
            Assert.False(Directory.Exists(Path.Combine(adobe, spare)));
            // After the Yes, the list is reread and the deleted folder's selection is gone,
            // disabling the button again.
            Assert.Equal(new[] { Live }, Items("lstPhotoshopVersions"));
            Assert.False(delete.Enabled);
        }

        [Fact]
        public void DeleteBackupOnlyOnYes()
        {
            var zip = MakeBackup();
            Open();
            Select("lstBackups", zip);
            Assert.True(Get<Button>("btnDeleteBackup").Enabled);

            var titles = Answer(DialogResult.No, DialogResult.Yes);
            Click("btnDeleteBackup");
            // Declined with No, so the zip is still on disk.
            Assert.True(File.Exists(Path.Combine(backups, zip)));
            Click("btnDeleteBackup");

            Assert.Equal(2, titles.Count);
            Assert.False(File.Exists(Path.Combine(backups, zip)));
            Assert.Empty(Items("lstBackups"));
        }

        [Fact]
        public void RefreshPicksUpChangesSinceStart()
        {
            Open();
            Assert.Empty(Items("lstBackups"));

            Directory.CreateDirectory(Path.Combine(adobe, "Adobe Photoshop 2025"));
            Directory.Delete(Path.Combine(adobe, Live), true);
            var zip = MakeBackup();
            // Refresh rereads both the Adobe folder and Backups, dropping the deleted Live folder.
            Click("btnRefresh");

            Assert.Equal(new[] { "Adobe Photoshop 2025" }, Items("lstPhotoshopVersions"));
            Assert.Equal(new[] { zip }, Items("lstBackups"));
        }
    }
}
