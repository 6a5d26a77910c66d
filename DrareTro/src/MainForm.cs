/*
 * Loads a world document from the path in the text box, reports counts from its analysis, and on
 * Run writes a cleaned copy next to the original. Analyse and Optimize each reload the file
 * themselves, so they share no document state; only the checkboxes and the output label link them.
 * Choosing a file runs Analyse automatically, but Run also works without a prior analysis. The
 * label's colour shows state: orange while working, purple on error, silver after analysis, blue
 * after a save.
 */
using MetroFramework.Forms;
using System;
using System.Windows.Forms;

using DrareTro.WorldEditor;

namespace DrareTro
{
    public partial class MainForm : MetroForm
    {
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens an info page in the browser
        /// </summary>
        public void ShowWorldInfoInBrowser(string watermark)
        {
            // The watermark becomes the check query value of the address, and Process.Start hands
            // that address to the shell's default handler.
            System.Diagnostics.Process.Start(string.Format("https://worldcheck.example/world.html?check={0}", watermark));
        }

        /// <summary>
        /// Only reads and never saves. When a watermark is found it stops with a purple error
        /// before printing any counts.
        /// </summary>
        private void Analyse()
        {
            labelOutput.Style = MetroFramework.MetroColorStyle.Orange;

            labelOutput.Text = string.Format("Analysing file '{0}' ...", tbFile.Text);
            // Pumps pending window messages so the label repaints during this synchronous work on
            // the UI thread; otherwise the text would appear only when the method returns.
            Application.DoEvents();

            WEDocument world = null;

            try
            {
                world = WEDocument.Load(tbFile.Text);
            }
            catch (System.Exception ex)
            {
                labelOutput.Style = MetroFramework.MetroColorStyle.Purple;
                labelOutput.Text += Environment.NewLine + "ERROR: " + ex.Message;
                // A load failure ends the method with the exception message appended to the label.
                return;
            }
             

            Application.DoEvents();

            var worldInfo = world.Analyze(cbIgnoreColorAndMaterial.Checked, cbDetectZeroSizeObjects.Checked);


            if (worldInfo.WatermarkDetected == true)
            {
                labelOutput.Style = MetroFramework.MetroColorStyle.Purple;
                labelOutput.Text += Environment.NewLine + "ERROR: File is protected with a watermark! Did you downloaded a stolen world?";
                Application.DoEvents();
                return;
            }

            labelOutput.Text += Environment.NewLine + string.Format("{0} total objects inside of {1} groups.", worldInfo.TotalObjects, worldInfo.TotalGroups);
            labelOutput.Text += Environment.NewLine + string.Format("{0} duplicate objects found.", worldInfo.DuplicateObjects);
            labelOutput.Text += Environment.NewLine + string.Format("{0} unique objects found.", worldInfo.UniqueObjects);
            // The zero-size count is printed only when that option is on, the same flag passed to
            // Analyze.
            if (cbDetectZeroSizeObjects.Checked)
            {
                labelOutput.Text += Environment.NewLine + string.Format("{0} zero size objects found.", worldInfo.ZeroSizeObjects);
            }

            Application.DoEvents();

            if (worldInfo.DuplicateObjects > 0 || worldInfo.ZeroSizeObjects > 0)
            {
                labelOutput.Style = MetroFramework.MetroColorStyle.Silver;
                labelOutput.Text += Environment.NewLine + string.Format("Press 'Run' to optimze the file.", tbFile.Text);
            }
            else
            {
                labelOutput.Style = MetroFramework.MetroColorStyle.Silver;
                labelOutput.Text += Environment.NewLine + string.Format("File needs no optimization!");
            }
        }

        /// <summary>
        /// Reloads the file, then applies the steps in a fixed order: duplicate removal, optional
        /// zero-size removal, optional flattening, optional regrouping, optional water fix, and one
        /// save. Exceptions from these steps reach the outer catch, which also prints the inner
        /// exception's message when there is one.
        /// </summary>
        private void Optimize()
        {
            labelOutput.Style = MetroFramework.MetroColorStyle.Orange;

            labelOutput.Text = string.Format("Optimizing file '{0}' ...", tbFile.Text);
            Application.DoEvents();
             
            try
            {
                if (System.IO.File.Exists(tbFile.Text) == false)
                {
                    labelOutput.Style = MetroFramework.MetroColorStyle.Purple;
                    labelOutput.Text += Environment.NewLine + "ERROR: File does not exists!";
                    return;
                }

                Application.DoEvents();
                
                WEDocument world = null;

                try
                {
                    world = WEDocument.Load(tbFile.Text);
                }
                catch (System.Exception ex)
                {
                    labelOutput.Style = MetroFramework.MetroColorStyle.Purple;
                    labelOutput.Text += Environment.NewLine + "ERROR: " + ex.Message;
                    return;
                }


                var worldInfo = world.Analyze(cbIgnoreColorAndMaterial.Checked, cbDetectZeroSizeObjects.Checked);

                int duplicateObjects = world.RemoveDuplicateObjects(cbIgnoreColorAndMaterial.Checked);
                labelOutput.Text += Environment.NewLine + string.Format("Removed {0} duplicate objects!", duplicateObjects);
                Application.DoEvents();

                if (cbDetectZeroSizeObjects.Checked)
                {
                    int totalZeroSizeObjectsRemoved = world.RemoveZeroSizeObjects(cbIgnoreColorAndMaterial.Checked);
                    labelOutput.Text += Environment.NewLine + string.Format("Removed {0} zero size objects!", totalZeroSizeObjectsRemoved);
                    Application.DoEvents();
                }


                string outputFilename = null;
                // Cutting six characters assumes the path ends in ".world"; for example
                // "C:\maps\town.world" gives "C:\maps\town_xxx_deleted_objects_xxx.world", which
                // Save receives along with the output name.
                var bakFilename = tbFile.Text.Substring(0, tbFile.Text.Length - 6) + "_xxx_deleted_objects_xxx.world";


                if (cbRemoveAllGroups.Checked)
                {
                    outputFilename = tbFile.Text.Substring(0, tbFile.Text.Length - 6) + "_xxx_flat_xxx.world";

                    int removedGroups = world.RemoveAllGroups(false);
                    labelOutput.Text += Environment.NewLine + string.Format("Removed {0} groups!", removedGroups);
                }
                else
                {
                    outputFilename = tbFile.Text.Substring(0, tbFile.Text.Length - 6) + "_xxx_clean_xxx.world";
                }

                if (cbReGroupByMaterial.Checked)
                {
                    outputFilename = tbFile.Text.Substring(0, tbFile.Text.Length - 6) + "_xxx_grouped_xxx.world";

                    world.ReGroupByMaterial(null);

                    labelOutput.Text += Environment.NewLine + string.Format("Regrouped by material!");
                }

                if (cbWaterFix.Checked)
                {
                    // Moves everything one unit down on the second axis and sets OceanLevel to -1;
                    // neither happens unless the water-fix box is checked.
                    world.TranslateAll(0, -1, 0);
                    world.OceanLevel = -1;

                    labelOutput.Text += Environment.NewLine + string.Format("Water level should be fixed now!");
                }

                // Save is the only write in this method and runs after every transformation.
                world.Save(outputFilename, bakFilename);

                labelOutput.Style = MetroFramework.MetroColorStyle.Blue;
                labelOutput.Text += Environment.NewLine + string.Format("Saved to '{0}'", outputFilename);
      
            }
            catch(Exception err)
            {
                labelOutput.Style = MetroFramework.MetroColorStyle.Purple;
                labelOutput.Text += Environment.NewLine + "ERROR: " + err.Message;
                if (err.InnerException != null)
                {
                    labelOutput.Text += Environment.NewLine + err.InnerException.Message;
                }
            }
        }


        /// <summary>
        /// After a confirmed choice it copies the path into the text box and analyses it at once;
        /// cancelling leaves the box and label as they were.
        /// </summary>
        private void btnChooseFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tbFile.Text = openFileDialog.FileName;

                if (System.IO.File.Exists(tbFile.Text) == false)
                {
                    labelOutput.Style = MetroFramework.MetroColorStyle.Purple;
                    labelOutput.Text += Environment.NewLine + "ERROR: File does not exists!";
                    return;
                }

                // auto analyse
                this.Analyse();
            }
        }

        /// <summary>
        /// Run always reloads from the text box, so a path edited after analysis is the one
        /// processed.
        /// </summary>
        private void btnRun_Click(object sender, EventArgs e)
        {
            this.Optimize();
        }

        /// <summary>
        /// Wired to the remove-all-groups checkbox; like the other empty handlers here, toggling an
        /// option does nothing until Analyse or Run reads it.
        /// </summary>
        private void cbRemoveAllGroups_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cbDetectZeroSizeObjects_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void btnAnalyse_Click(object sender, EventArgs e)
        {
            this.Analyse();
        }

        private void metroLabel1_Click(object sender, EventArgs e)
        {

        }
    }
}
