/*
 * Backs up, restores and deletes Photoshop settings folders found under %APPDATA%\Adobe, keeping
 * backups as zip files in a Backups folder beside the executable. LoadAdobeVersions and
 * LoadBackups fill the two list boxes from disk and disable the delete buttons. Each button
 * handler reads the selected entries as folder or file names, acts on disk, then reloads the
 * affected list. Backup and restore stop while a process named Photoshop is running, and restore
 * needs the backup name to begin with the selected version name, which holds for names built by
 * btnBackup_Click.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace VelsaRa
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            LoadAdobeVersions();
            LoadBackups();
        }

        private void LoadAdobeVersions()
        {
            lstPhotoshopVersions.Items.Clear();
            // Only folders whose names start with "Adobe Photoshop" are listed, and each item
            // holds just the folder name, which the handlers join back onto the Adobe folder.
            var dirs = Directory.GetDirectories(Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "Adobe"), "Adobe Photoshop*");
            foreach (var dir in dirs)
            {
                lstPhotoshopVersions.Items.Add(Path.GetFileName(dir));
            }
            // Clearing the list drops the selection, so delete stays off until
            // lstPhotoshopVersions_SelectedIndexChanged allows it again.
            btnDeletePhotoshopSettings.Enabled = false;
        }

        private void LoadBackups()
        {
            lstBackups.Items.Clear();
            var backupsDir = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Backups");
            // Without a Backups folder the list just stays empty; btnBackup_Click creates the
            // folder on first use.
            if (Directory.Exists(backupsDir))
            {
                var backups = Directory.GetFiles(backupsDir, "*.zip");
                foreach (var backup in backups)
                {
                    lstBackups.Items.Add(Path.GetFileName(backup));
                }
            }
            btnDeleteBackup.Enabled = false;
        }

        /// <summary>
        /// Returns true and warns on the first matching process; the loop body runs at most once,
        /// so this is an "any process?" test.
        /// </summary>
        private bool CheckPhotoshopIsRunning()
        {
            var processes = Process.GetProcessesByName("Photoshop");

            foreach (var process in processes)
            {
                MessageBox.Show(this, "Photoshop appears to be running. Please close it before backing up or restoring settings.", "Close Photoshop", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
            return false;
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            if (CheckPhotoshopIsRunning()) return;
            if (lstPhotoshopVersions.SelectedIndex == -1)
            {
                MessageBox.Show(this, "Select a version of Photoshop to back up.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.Cursor = Cursors.WaitCursor;

            var adobeDir = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "Adobe");
            var backupDir = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Backups");
            if (!Directory.Exists(backupDir)) { Directory.CreateDirectory(backupDir); }
            // The name joins the version folder name, the user name and a local timestamp to the
            // second with " - "; the version prefix is what btnRestore_Click matches against, and
            // the time uses underscores because colons are not allowed in Windows file names.
            var backupName = Path.Combine(backupDir, $"{lstPhotoshopVersions.SelectedItem.ToString()} - {Environment.UserName} - {DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss")}.zip");
            ZipFile.CreateFromDirectory(Path.Combine(adobeDir, lstPhotoshopVersions.SelectedItem.ToString()), backupName);

            LoadBackups();
            this.Cursor = Cursors.Default;
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            if (CheckPhotoshopIsRunning()) return;
            if (lstPhotoshopVersions.SelectedIndex == -1)
            {
                MessageBox.Show(this, "Select a version of Photoshop to restore settings to.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (lstBackups.SelectedIndex == -1)
            {
                MessageBox.Show(this, "Select a backup to restore.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Works because backup names begin with the version folder name they were made from.
            if (!lstBackups.SelectedItem.ToString().StartsWith(lstPhotoshopVersions.SelectedItem.ToString()))
            {
                MessageBox.Show(this, "This backup is for a different version of Photoshop! Select the correct version of Photoshop and then restore.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var adobeDir = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "Adobe");
            var backupZip = Path.Combine(Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Backups"), lstBackups.SelectedItem.ToString());
            var settingsDir = Path.Combine(adobeDir, lstPhotoshopVersions.SelectedItem.ToString());

            if (MessageBox.Show(this, $"Would you like to restore {Path.GetFileName(backupZip)} to {Path.GetFileName(settingsDir)}?", "Restore Settings", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The current settings are moved to "<version>-backup", replacing any earlier
                // copy, which frees the version folder name for the restored files.
                var backupOldSettings = settingsDir + "-backup";
                if (Directory.Exists(backupOldSettings))
                {
                    Directory.Delete(backupOldSettings, true);
                }
                Directory.Move(settingsDir, backupOldSettings);

                // Extraction goes into a staging folder that is then renamed to the version
                // folder, so the settings folder only reappears once the archive is fully
                // unpacked.
                var extractDir = Path.Combine(adobeDir, "Restored Photoshop Settings");
                if (!Directory.Exists(extractDir)) { Directory.CreateDirectory(extractDir); }
                System.IO.Compression.ZipFile.ExtractToDirectory(backupZip, extractDir);
                Directory.Move(extractDir, settingsDir);

                MessageBox.Show(this, $"Restored {Path.GetFileName(backupZip)} to {Path.GetFileName(settingsDir)}", "Restored", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Reloading shows the new "-backup" folder, which btnDeletePhotoshopSettings can
                // later remove because its name contains "backup".
                LoadAdobeVersions();
            }
        }

        /// <summary>
        /// Reached only while the button is enabled, which
        /// lstPhotoshopVersions_SelectedIndexChanged allows only when an item is selected.
        /// </summary>
        private void btnDeletePhotoshopSettings_Click(object sender, EventArgs e)
        {
            var adobeDir = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "Adobe");
            if (MessageBox.Show(this, $"Are you sure you want to delete {lstPhotoshopVersions.SelectedItem.ToString()}?", "Delete Photoshop Backup", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Directory.Delete(Path.Combine(adobeDir, lstPhotoshopVersions.SelectedItem.ToString()),true);
                LoadAdobeVersions();
            }
        }

        private void btnDeleteBackup_Click(object sender, EventArgs e)
        {
            var backupDir = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Backups");
            if (MessageBox.Show(this, $"Are you sure you want to delete {lstBackups.SelectedItem.ToString()}?", "Delete Photoshop Backup", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                File.Delete(Path.Combine(backupDir, lstBackups.SelectedItem.ToString()));
                LoadBackups();
            }
        }

        private void lstPhotoshopVersions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only folders whose names contain "bak" or "backup", such as the "-backup" copy made
            // by a restore, can be deleted here; the settings folders of live versions cannot.
            btnDeletePhotoshopSettings.Enabled = lstPhotoshopVersions.SelectedIndex != -1 && (lstPhotoshopVersions.SelectedItem.ToString().Contains("bak") || lstPhotoshopVersions.SelectedItem.ToString().Contains("backup"));
        }

        private void lstBackups_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any selected backup may be deleted; btnDeleteBackup_Click relies on this to have a
            // selected item.
            btnDeleteBackup.Enabled = lstBackups.SelectedIndex != -1;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadAdobeVersions();
            LoadBackups();
        }
    }

}
