namespace DrareTro
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            MetroFramework.Controls.MetroLabel metroLabelFile;
            MetroFramework.Controls.MetroLabel metroLabel1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.metroStyleExtender = new MetroFramework.Components.MetroStyleExtender(this.components);
            this.tbFile = new MetroFramework.Controls.MetroTextBox();
            this.btnChooseFile = new MetroFramework.Controls.MetroButton();
            this.btnRun = new MetroFramework.Controls.MetroButton();
            this.labelOutput = new MetroFramework.Controls.MetroLabel();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.cbIgnoreColorAndMaterial = new System.Windows.Forms.CheckBox();
            this.cbRemoveAllGroups = new System.Windows.Forms.CheckBox();
            this.cbDetectZeroSizeObjects = new System.Windows.Forms.CheckBox();
            this.btnAnalyse = new MetroFramework.Controls.MetroButton();
            this.cbWaterFix = new System.Windows.Forms.CheckBox();
            this.cbReGroupByMaterial = new System.Windows.Forms.CheckBox();
            metroLabelFile = new MetroFramework.Controls.MetroLabel();
            metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.SuspendLayout();
            // 
            // metroLabelFile
            // 
            metroLabelFile.AutoSize = true;
            metroLabelFile.Location = new System.Drawing.Point(23, 107);
            metroLabelFile.Name = "metroLabelFile";
            metroLabelFile.Size = new System.Drawing.Size(240, 19);
            metroLabelFile.TabIndex = 0;
            metroLabelFile.Text = "Select a 3DXChat .world file to optimize";
            // 
            // metroLabel1
            // 
            metroLabel1.AutoSize = true;
            metroLabel1.FontSize = MetroFramework.MetroLabelSize.Small;
            metroLabel1.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            metroLabel1.Location = new System.Drawing.Point(23, 60);
            metroLabel1.Name = "metroLabel1";
            metroLabel1.Size = new System.Drawing.Size(646, 45);
            metroLabel1.TabIndex = 17;
            metroLabel1.Text = "Lantern Discord exclusive download - if you find a download from this version somewhere else please report to \r\nRobin#1234! Thank you!\r\n";
            metroLabel1.Click += new System.EventHandler(this.metroLabel1_Click);
            // 
            // tbFile
            // 
            this.tbFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFile.Location = new System.Drawing.Point(23, 129);
            this.tbFile.Name = "tbFile";
            this.tbFile.Size = new System.Drawing.Size(657, 23);
            this.tbFile.Style = MetroFramework.MetroColorStyle.Silver;
            this.tbFile.TabIndex = 1;
            this.tbFile.UseStyleColors = true;
            // 
            // btnChooseFile
            // 
            this.btnChooseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChooseFile.Highlight = true;
            this.btnChooseFile.Location = new System.Drawing.Point(686, 129);
            this.btnChooseFile.Name = "btnChooseFile";
            this.btnChooseFile.Size = new System.Drawing.Size(40, 23);
            this.btnChooseFile.Style = MetroFramework.MetroColorStyle.Silver;
            this.btnChooseFile.TabIndex = 2;
            this.btnChooseFile.Text = "...";
            this.btnChooseFile.Click += new System.EventHandler(this.btnChooseFile_Click);
            // 
            // btnRun
            // 
            this.btnRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRun.Highlight = true;
            this.btnRun.Location = new System.Drawing.Point(652, 387);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(75, 23);
            this.btnRun.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnRun.TabIndex = 3;
            this.btnRun.Text = "Run";
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // labelOutput
            // 
            this.labelOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelOutput.Location = new System.Drawing.Point(24, 224);
            this.labelOutput.Name = "labelOutput";
            this.labelOutput.Size = new System.Drawing.Size(622, 189);
            this.labelOutput.TabIndex = 4;
            this.labelOutput.UseStyleColors = true;
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "3dx world|*.world";
            this.openFileDialog.RestoreDirectory = true;
            this.openFileDialog.Title = "Open File";
            // 
            // cbIgnoreColorAndMaterial
            // 
            this.cbIgnoreColorAndMaterial.AutoSize = true;
            this.cbIgnoreColorAndMaterial.Checked = true;
            this.cbIgnoreColorAndMaterial.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbIgnoreColorAndMaterial.Location = new System.Drawing.Point(23, 168);
            this.cbIgnoreColorAndMaterial.Name = "cbIgnoreColorAndMaterial";
            this.cbIgnoreColorAndMaterial.Size = new System.Drawing.Size(141, 17);
            this.cbIgnoreColorAndMaterial.TabIndex = 5;
            this.cbIgnoreColorAndMaterial.Text = "ignore color and material";
            this.cbIgnoreColorAndMaterial.UseVisualStyleBackColor = true;
            // 
            // cbRemoveAllGroups
            // 
            this.cbRemoveAllGroups.AutoSize = true;
            this.cbRemoveAllGroups.Location = new System.Drawing.Point(279, 168);
            this.cbRemoveAllGroups.Name = "cbRemoveAllGroups";
            this.cbRemoveAllGroups.Size = new System.Drawing.Size(109, 17);
            this.cbRemoveAllGroups.TabIndex = 6;
            this.cbRemoveAllGroups.Text = "remove all groups";
            this.cbRemoveAllGroups.UseVisualStyleBackColor = true;
            this.cbRemoveAllGroups.CheckedChanged += new System.EventHandler(this.cbRemoveAllGroups_CheckedChanged);
            // 
            // cbDetectZeroSizeObjects
            // 
            this.cbDetectZeroSizeObjects.AutoSize = true;
            this.cbDetectZeroSizeObjects.Location = new System.Drawing.Point(23, 191);
            this.cbDetectZeroSizeObjects.Name = "cbDetectZeroSizeObjects";
            this.cbDetectZeroSizeObjects.Size = new System.Drawing.Size(205, 17);
            this.cbDetectZeroSizeObjects.TabIndex = 9;
            this.cbDetectZeroSizeObjects.Text = "detect zero size objects (experimental)";
            this.cbDetectZeroSizeObjects.UseVisualStyleBackColor = true;
            this.cbDetectZeroSizeObjects.CheckedChanged += new System.EventHandler(this.cbDetectZeroSizeObjects_CheckedChanged);
            // 
            // btnAnalyse
            // 
            this.btnAnalyse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAnalyse.Highlight = true;
            this.btnAnalyse.Location = new System.Drawing.Point(652, 358);
            this.btnAnalyse.Name = "btnAnalyse";
            this.btnAnalyse.Size = new System.Drawing.Size(75, 23);
            this.btnAnalyse.Style = MetroFramework.MetroColorStyle.Silver;
            this.btnAnalyse.TabIndex = 14;
            this.btnAnalyse.Text = "Analyse";
            this.btnAnalyse.Click += new System.EventHandler(this.btnAnalyse_Click);
            // 
            // cbWaterFix
            // 
            this.cbWaterFix.AutoSize = true;
            this.cbWaterFix.Location = new System.Drawing.Point(279, 191);
            this.cbWaterFix.Name = "cbWaterFix";
            this.cbWaterFix.Size = new System.Drawing.Size(302, 17);
            this.cbWaterFix.TabIndex = 15;
            this.cbWaterFix.Text = "move everything 1 unit down (3DXChat build 439 water fix)";
            this.cbWaterFix.UseVisualStyleBackColor = true;
            // 
            // cbReGroupByMaterial
            // 
            this.cbReGroupByMaterial.AutoSize = true;
            this.cbReGroupByMaterial.Location = new System.Drawing.Point(438, 167);
            this.cbReGroupByMaterial.Name = "cbReGroupByMaterial";
            this.cbReGroupByMaterial.Size = new System.Drawing.Size(144, 17);
            this.cbReGroupByMaterial.TabIndex = 16;
            this.cbReGroupByMaterial.Text = "regroup by material (new)";
            this.cbReGroupByMaterial.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = MetroFramework.Drawing.MetroBorderStyle.FixedSingle;
            this.ClientSize = new System.Drawing.Size(750, 433);
            this.Controls.Add(metroLabel1);
            this.Controls.Add(this.cbReGroupByMaterial);
            this.Controls.Add(this.cbWaterFix);
            this.Controls.Add(this.btnAnalyse);
            this.Controls.Add(this.cbDetectZeroSizeObjects);
            this.Controls.Add(this.cbRemoveAllGroups);
            this.Controls.Add(this.cbIgnoreColorAndMaterial);
            this.Controls.Add(this.labelOutput);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.btnChooseFile);
            this.Controls.Add(this.tbFile);
            this.Controls.Add(metroLabelFile);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(750, 390);
            this.Name = "MainForm";
            this.Text = "Robin's 3DXChat Remove Duplicates 2.3";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private MetroFramework.Components.MetroStyleExtender metroStyleExtender;
        private MetroFramework.Controls.MetroTextBox tbFile;
        private MetroFramework.Controls.MetroButton btnChooseFile;
        private MetroFramework.Controls.MetroButton btnRun;
        private MetroFramework.Controls.MetroLabel labelOutput;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.CheckBox cbIgnoreColorAndMaterial;
        private System.Windows.Forms.CheckBox cbRemoveAllGroups;
        private System.Windows.Forms.CheckBox cbDetectZeroSizeObjects;
        private MetroFramework.Controls.MetroButton btnAnalyse;
        private System.Windows.Forms.CheckBox cbWaterFix;
        private System.Windows.Forms.CheckBox cbReGroupByMaterial;
    }
}
