using System.Drawing;
using System.Windows.Forms;

namespace VelsaRa
{
    partial class Form1
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            btnBackup = new Button();
            lstPhotoshopVersions = new ListBox();
            label1 = new Label();
            label2 = new Label();
            lstBackups = new ListBox();
            btnRestore = new Button();
            btnDeleteBackup = new Button();
            btnDeletePhotoshopSettings = new Button();
            btnRefresh = new Button();
            SuspendLayout();
            // 
            // btnBackup
            // 
            btnBackup.Location = new Point(310, 88);
            btnBackup.Name = "btnBackup";
            btnBackup.Size = new Size(75, 23);
            btnBackup.TabIndex = 0;
            btnBackup.Text = "Backup ->";
            btnBackup.UseVisualStyleBackColor = true;
            btnBackup.Click += btnBackup_Click;
            // 
            // lstPhotoshopVersions
            // 
            lstPhotoshopVersions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            lstPhotoshopVersions.FormattingEnabled = true;
            lstPhotoshopVersions.Location = new Point(29, 53);
            lstPhotoshopVersions.Name = "lstPhotoshopVersions";
            lstPhotoshopVersions.Size = new Size(262, 186);
            lstPhotoshopVersions.TabIndex = 1;
            lstPhotoshopVersions.SelectedIndexChanged += lstPhotoshopVersions_SelectedIndexChanged;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(25, 31);
            label1.Name = "label1";
            label1.Size = new Size(113, 13);
            label1.TabIndex = 2;
            label1.Text = "Versions of Photoshop";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(399, 31);
            label2.Name = "label2";
            label2.Size = new Size(85, 13);
            label2.TabIndex = 4;
            label2.Text = "Backup Settings";
            // 
            // lstBackups
            // 
            lstBackups.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstBackups.FormattingEnabled = true;
            lstBackups.Location = new Point(403, 53);
            lstBackups.Name = "lstBackups";
            lstBackups.Size = new Size(349, 186);
            lstBackups.TabIndex = 3;
            lstBackups.SelectedIndexChanged += lstBackups_SelectedIndexChanged;
            // 
            // btnRestore
            // 
            btnRestore.Location = new Point(310, 156);
            btnRestore.Name = "btnRestore";
            btnRestore.Size = new Size(75, 23);
            btnRestore.TabIndex = 5;
            btnRestore.Text = "<- Restore";
            btnRestore.UseVisualStyleBackColor = true;
            btnRestore.Click += btnRestore_Click;
            // 
            // btnDeleteBackup
            // 
            btnDeleteBackup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnDeleteBackup.Location = new Point(403, 248);
            btnDeleteBackup.Name = "btnDeleteBackup";
            btnDeleteBackup.Size = new Size(75, 23);
            btnDeleteBackup.TabIndex = 6;
            btnDeleteBackup.Text = "Delete";
            btnDeleteBackup.UseVisualStyleBackColor = true;
            btnDeleteBackup.Click += btnDeleteBackup_Click;
            // 
            // btnDeletePhotoshopSettings
            // 
            btnDeletePhotoshopSettings.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnDeletePhotoshopSettings.Location = new Point(29, 248);
            btnDeletePhotoshopSettings.Name = "btnDeletePhotoshopSettings";
            btnDeletePhotoshopSettings.Size = new Size(75, 23);
            btnDeletePhotoshopSettings.TabIndex = 8;
            btnDeletePhotoshopSettings.Text = "Delete";
            btnDeletePhotoshopSettings.UseVisualStyleBackColor = true;
            btnDeletePhotoshopSettings.Click += btnDeletePhotoshopSettings_Click;
            // 
            // btnRefresh
            // 
            btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRefresh.Location = new Point(677, 12);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new Size(75, 23);
            btnRefresh.TabIndex = 9;
            btnRefresh.Text = "Refresh";
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(783, 283);
            Controls.Add(btnRefresh);
            Controls.Add(btnDeletePhotoshopSettings);
            Controls.Add(btnDeleteBackup);
            Controls.Add(btnRestore);
            Controls.Add(label2);
            Controls.Add(lstBackups);
            Controls.Add(label1);
            Controls.Add(lstPhotoshopVersions);
            Controls.Add(btnBackup);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "Form1";
            Text = "RenleTo Photoshop Settings Utlity";
            Load += Form1_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Button btnBackup;
        private ListBox lstPhotoshopVersions;
        private Label label1;
        private Label label2;
        private ListBox lstBackups;
        private Button btnRestore;
        private Button btnDeleteBackup;
        private Button btnDeletePhotoshopSettings;
        private Button btnRefresh;
    }
}
