/*
 * Drives MainForm through its controls by name, in the way a user would. Press builds the form,
 * types a path into tbFile, sets all five check boxes and clicks one button. It then returns the
 * text and colour style of labelOutput. The tests check that label: silver for an analysis, blue
 * after a run, purple for errors. They also reload the files that Run writes beside the input as
 * town_xxx_<suffix>_xxx.world. Turning off parallel tests for the assembly keeps forms from other
 * tests out of Application.OpenForms, which the file dialog test searches.
 */
using DrareTro.WorldEditor;
using MetroFramework;
using MetroFramework.Controls;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrareTro.Tests
{
    public class MainFormTests : WorldFiles
    {
        /// <summary>
        /// Names of the five check boxes on MainForm, used as keys into form.Controls.
        /// </summary>
        private const string Ignore = "cbIgnoreColorAndMaterial", ZeroSize = "cbDetectZeroSizeObjects",
            Flat = "cbRemoveAllGroups", ReGroup = "cbReGroupByMaterial", WaterFix = "cbWaterFix";

        // Shows the main window as Program makes it, types the path, sets the boxes and clicks
        private static (string Text, MetroColorStyle Style) Press(string button, string path, params string[] boxes)
        {
            // The using disposes the form only after the label has been read.
            using (var form = new MainForm())
            {
                form.Show();
                form.Controls["tbFile"].Text = path;
                // Every box is set, checked only if listed, so the form's defaults never change a
                // result.
                foreach (var box in new[] { Ignore, ZeroSize, Flat, ReGroup, WaterFix })
                {
                    ((CheckBox)form.Controls[box]).Checked = boxes.Contains(box);
                }
                ((Button)form.Controls[button]).PerformClick();
                // The label's Style carries the result colour that the tests compare.
                var label = (MetroLabel)form.Controls["labelOutput"];
                return (label.Text, label.Style);
            }
        }

        // Four objects in one group: a duplicate and a zero-size object among them
        private string Town()
        {
            // With colour and material ignored the four objects are Box, Box, Ball and Box; the
            // Box at x 1 appears twice and the Box at x 3 has scale zero.
            return Write("town", Obj("Box", 1), Obj("Box", 1), Group(Obj("Ball", 2)), Obj("Box", 3, size: 0));
        }

        private WEDocument Saved(string suffix)
        {
            // Every test writes its input as "town", so this finds the output for that name and
            // the given suffix: clean, deleted_objects, flat or grouped.
            return WEDocument.Load(Path.Combine(Folder, "town_xxx_" + suffix + "_xxx.world"));
        }

        [Fact]
        public void Analyse_ReportsCountsAndHint()
        {
            var result = Press("btnAnalyse", Town(), Ignore);
            // 4 objects in 1 group, less the one duplicate, leaves 3 unique; zero size is reported
            // only when its box is checked.
            Assert.Contains("4 total objects inside of 1 groups.", result.Text);
            Assert.Contains("1 duplicate objects found.", result.Text);
            Assert.Contains("3 unique objects found.", result.Text);
            Assert.DoesNotContain("zero size", result.Text);
            Assert.Contains("Press 'Run' to optimze the file.", result.Text);
            Assert.Equal(MetroColorStyle.Silver, result.Style);
            Assert.Contains("1 zero size objects found.", Press("btnAnalyse", Town(), Ignore, ZeroSize).Text);

            // The only flaw here is the zero-size object, so whether a run is needed depends only
            // on the ZeroSize box.
            var zeroOnly = Write("zero", Obj("Box", 1), Obj("Box", 3, size: 0));
            Assert.Contains("File needs no optimization!", Press("btnAnalyse", zeroOnly, Ignore).Text);
            Assert.Contains("Press 'Run' to optimze the file.", Press("btnAnalyse", zeroOnly, Ignore, ZeroSize).Text);
        }

        [Fact]
        public void ChooseFile_PutsThePathInTheBoxAndAnalyses()
        {
            var path = Town();
            using (var form = new MainForm())
            using (var timer = new Timer { Interval = 100 })
            {
                form.Show();
                // The click opens the dialog modally and blocks, so this WinForms timer tick runs
                // inside the dialog's message loop; it stops first so that it fires only once.
                timer.Tick += (sender, e) =>
                {
                    // the open dialog: type the path into its focused file name box and accept
                    timer.Stop();
                    var dialog = Application.OpenForms.Cast<Form>().Last();
                    dialog.ActiveControl.Text = path;
                    ((Button)dialog.AcceptButton).PerformClick();
                };
                timer.Start();
                ((Button)form.Controls["btnChooseFile"]).PerformClick();
                // These asserts run only after the dialog has closed and the click handler has
                // returned.
                Assert.Equal(path, form.Controls["tbFile"].Text);
                Assert.Contains("4 total objects inside of 1 groups.", form.Controls["labelOutput"].Text);
            }
        }

        [Fact]
        public void Analyse_StopsOnAWatermark()
        {
            var path = Write("marked", BoxesAndBalls());
            var doc = WEDocument.Load(path);
            // The watermark is saved into the input file so that the form meets it on load.
            doc.AddWatermarks("key");
            doc.Save(path);

            var result = Press("btnAnalyse", path, Ignore);
            Assert.Contains("ERROR: File is protected with a watermark!", result.Text);
            // The watermark error stops the analysis before any counts are written.
            Assert.DoesNotContain("total objects", result.Text);
            Assert.Equal(MetroColorStyle.Purple, result.Style);
        }

        [Fact]
        public void LoadErrors_TurnTheLabelPurple()
        {
            var bad = Path.Combine(Folder, "bad.world");
            // Text that is not JSON must give the same parse error from Analyse and Run.
            File.WriteAllText(bad, "not a world");
            foreach (var button in new[] { "btnAnalyse", "btnRun" })
            {
                var result = Press(button, bad, Ignore);
                Assert.Contains("ERROR: Failed to parse file content.", result.Text);
                Assert.Equal(MetroColorStyle.Purple, result.Style);
            }

            // Only Run is checked with a file that does not exist.
            var missing = Press("btnRun", Path.Combine(Folder, "none.world"), Ignore);
            Assert.Contains("ERROR: File does not exists!", missing.Text);
            Assert.Equal(MetroColorStyle.Purple, missing.Style);
        }

        [Fact]
        public void Run_RemovesDuplicates_SavesClean()
        {
            var result = Press("btnRun", Town(), Ignore);
            Assert.Contains("Removed 1 duplicate objects!", result.Text);
            Assert.Equal(MetroColorStyle.Blue, result.Style);

            // Without the ZeroSize box the zero-size object stays in the clean file and no
            // deleted_objects file is written.
            var info = Saved("clean").Analyze(false, true);
            Assert.Equal(3, info.TotalObjects);
            Assert.Equal(0, info.DuplicateObjects);
            Assert.Equal(1, info.ZeroSizeObjects);
            Assert.False(File.Exists(Path.Combine(Folder, "town_xxx_deleted_objects_xxx.world")));
        }

        [Fact]
        public void Run_IgnoreColorAndMaterial_DecidesWhatIsADuplicate()
        {
            var path = Write("town", Obj("Box", 1, color: "1,0,0"), Obj("Box", 1, color: "0,0,1"));
            // The two Boxes differ only in colour: both stay unless colour and material are
            // ignored.
            Press("btnRun", path);
            Assert.Equal(2, Saved("clean").Objects.Count);
            Press("btnRun", path, Ignore);
            Assert.Single(Saved("clean").Objects);

            // Two groups, each holding one nested group with a Box, differ only in colour; with
            // Ignore set the test expects one top-level object to remain.
            Press("btnRun", Write("town", Group(Group(Obj("Box", 1, color: "1,0,0"))), Group(Group(Obj("Box", 1, color: "0,0,1")))), Ignore);
            Assert.Single(Saved("clean").Objects);
        }

        [Fact]
        public void Run_ZeroSize_MovesZeroSizeObjectsToTheirOwnFile()
        {
            Press("btnRun", Town(), Ignore, ZeroSize);
            Assert.Equal(0, Saved("clean").Analyze(false, true).ZeroSizeObjects);
            var deleted = Saved("deleted_objects").Objects;
            // The one zero-size Box goes to its own file, and the clean file keeps none.
            Assert.Equal(new double[] { 0, 0, 0 }, Assert.Single(deleted).Scale);
        }

        [Fact]
        public void Run_RemoveAllGroups_SavesFlat()
        {
            Press("btnRun", Town(), Ignore, Flat);
            var info = Saved("flat").Analyze(false, false);
            Assert.Equal(0, info.TotalGroups);
            // 3 objects: the duplicate is removed and the Ball is lifted out of its group.
            Assert.Equal(3, info.TotalObjects);
        }

        [Fact]
        public void Run_ReGroupByMaterial_MakesOneGroupPerMaterialAndColor()
        {
            // Box and Cone share red wood, the second Box is blue and the Ball is stone, so the
            // groups hold 2, 1 and 1 objects. Colour still splits groups even with Ignore checked.
            var path = Write("town", Obj("Box", 1), Obj("Cone", 2), Obj("Box", 3, color: "0,0,1"), Obj("Ball", 4, material: "stone"));
            Press("btnRun", path, Ignore, ReGroup);
            var groups = Saved("grouped").Objects;
            Assert.All(groups, g => Assert.True(g.IsGroup));
            Assert.Equal(new[] { 2, 1, 1 }, groups.Select(g => g.Objects.Count));
            Assert.All(groups, g => Assert.Single(g.Objects.Select(o => o.Material + string.Join(",", o.Color)).Distinct()));

            // The test expects the first of the two groups to hold two objects named "group" and
            // the second to hold the lone Box.
            Press("btnRun", Write("town", Obj("Box", 1), Group(Obj("Cone", 2), Obj("Ball", 4, material: "stone"))), Ignore, ReGroup);
            groups = Saved("grouped").Objects;
            Assert.Equal(2, groups.Count);
            Assert.Equal(new[] { "group", "group" }, groups[0].Objects.Select(g => g.Name));
            Assert.Equal("Box", Assert.Single(groups[1].Objects).Name);
        }

        [Fact]
        public void Run_WaterFix_LowersEverythingByOne()
        {
            Press("btnRun", Town(), Ignore, WaterFix);
            var doc = Saved("clean");
            // The ocean level ends at -1, while the respawn point and every object, nested ones
            // too, drop by 1 in y.
            Assert.Equal(-1, doc.OceanLevel);
            Assert.Equal(new double[] { 0, 4, 0 }, doc.Respawn.Position);
            Assert.Equal(new double[] { 1, 0, 2 }, doc.Objects[0].Position);
            // After the duplicate Box is removed the group moves up to index 1, and its Ball moves
            // from y 1 to 0.
            Assert.Equal(new double[] { 2, 0, 2 }, doc.Objects[1].Objects[0].Position);
        }
    }
}
