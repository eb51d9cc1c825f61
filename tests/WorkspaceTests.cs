/*
 * Exercises the 3D workspace through real mouse input sent by xdotool and direct control changes.
 * The tests cover ASCII, binary and scene loading, auto-arrange, oversize scaling, the ruler,
 * selection and dragging, and the model control's fields. They also cover the brim margin, the
 * pause slider, cancelling a load and the warning box. OnScreen turns bed coordinates into screen
 * pixels for the clicks. Model state is read from PrintModel fields and from App.Models, the list
 * the program shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SmartPrep.Components;
using SmartPrep.Controls;
using SmartPrep.Library;
using Xunit;

namespace SmartPrep.Tests
{
    public class WorkspaceTests
    {
        ThreeDControl workspace;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a cleared
        /// workspace.
        /// </summary>
        public WorkspaceTests()
        {
            App.ClearWorkspace();
            workspace = ThreeDControl.threeDControl;
        }

        static void AssertNear(double expected, double actual)
        {
            // A tolerance of ±0.01 absorbs float rounding.
            Assert.InRange(actual, expected - 0.01, expected + 0.01);
        }

        static Form OpenForm<T>()
        {
            // The first visible open form of type T, or null if none.
            return App.Run(() => Application.OpenForms.OfType<T>().Cast<Form>().FirstOrDefault(f => f.Visible));
        }

        /// <summary>
        /// Where the view shows a point of the bed, on the screen.
        /// </summary>
        Point OnScreen(float x, float y)
        {
            return App.Run(() =>
            {
                // The formula assumes a 10 px margin, 15 mm left of bed x 0, 20 mm added to the
                // width, the smaller axis scale, and y flipped. For a 280×280 bed in a 620×300
                // view, zoom = min(600/300, 280/280) = 1, so bed (0, 0) maps to view (25, 290).
                float zoom = Math.Min((workspace.view.Width - 20) / (PrintArea.PrintAreaWidth + 20), (workspace.view.Height - 20) / PrintArea.PrintAreaDepth);
                return workspace.view.PointToScreen(new Point((int)(10 + (x + 15) * zoom), (int)(workspace.view.Height - 10 - y * zoom)));
            });
        }

        void Click(PrintModel model, string key = null)
        {
            // The click lands on the centre of the model's footprint.
            Point at = OnScreen((model.xMin + model.xMax) / 2, (model.yMin + model.yMax) / 2);
            App.Xdotool(string.Format("mousemove {0} {1}", at.X, at.Y));
            // With a key, xdotool holds it down across the click.
            App.Xdotool(key == null ? "click 1" : string.Format("keydown {0} click 1 keyup {0}", key));
        }

        [Fact]
        public void AsciiAndBinaryStlAreCentredLandedListedSelectedAndMeasured()
        {
            // One file opens through toolstrip item 0 and the other through App.Open.
            App.OpenWith(App.Run(() => Main.main.toolStripMain.Items[0]), Stl.Ascii("ascii.stl", Stl.Box(20, 30, 10)));
            App.Open(Stl.Binary("binary.stl", Stl.Box(40, 10, 5)));
            List<PrintModel> models = App.Models();
            Assert.Equal(new[] { "ascii.stl", "binary.stl" }, models.Select(m => m.name));
            foreach (PrintModel model in models)
            {
                // Both models are centred on the bed and stand at z 0, despite Stl.Box's offset
                // corners.
                AssertNear(PrintArea.PrintAreaWidth / 2, (model.xMin + model.xMax) / 2);
                AssertNear(PrintArea.PrintAreaDepth / 2, (model.yMin + model.yMax) / 2);
                AssertNear(0, model.zMin);
                AssertNear(0, model.Position.z);
                Assert.True(model.Selected);
                Assert.Contains(model, workspace.view.models);
            }
            // The size labels show the last model opened, in whole millimetres.
            AssertNear(40, models[1].bbox.Size.x);
            Assert.Equal(new[] { "40mm", "10mm", "5mm" }, App.Run(() => new[] { workspace.lbWidth.Text, workspace.lbDepth.Text, workspace.lbHeight.Text }));
        }

        [Fact]
        public void AutoArrangePlacesSeveralModelsApartOnTheBed()
        {
            // Auto-arrange is clicked before the opens, so each new model is placed by it.
            App.Run(() => Main.main.autoArrangeToolStripMenuItem.PerformClick());
            // Widths 80, depths 40, 50, 60 and 70.
            for (int n = 0; n < 4; n++)
                App.Open(Stl.Binary("arranged" + n + ".stl", Stl.Box(80, 40 + n * 10, 10)));
            List<PrintModel> models = App.Models();
            Assert.Equal(4, models.Count);
            Assert.All(models, m => Assert.False(m.outside || m.bboxIntersected));
            // With the 280 bed, the first three sit 10 apart at 10..90, 100..180 and 190..270. A
            // fourth would end at 360, so it starts a new row at x 10, 10 mm beyond the deepest of
            // the three.
            AssertNear(10, models[0].xMin);
            AssertNear(models[1].xMax + 10, models[2].xMin);
            AssertNear(10, models[3].xMin);
            AssertNear(models.Take(3).Max(m => m.yMax) + 10, models[3].yMin);
        }

        [Fact]
        public void ModelLargerThanTheBedIsScaledDownWithAWarning()
        {
            App.Open(Stl.Ascii("large.stl", Stl.Box(350, 100, 50)));
            PrintModel model = App.Models().Single();
            // (280 − 0.5)/350 ≈ 0.799, which the message rounds to 80%; Z gets the same factor.
            AssertNear((PrintArea.PrintAreaWidth - 0.5) / 350, model.Scale.x);
            Assert.Equal(model.Scale.x, model.Scale.z);
            Assert.False(model.outside);
            // The warning is the visible MesssageBoxEx, read through its lbText label.
            Form warning = OpenForm<MesssageBoxEx>();
            Assert.Contains("scaled down to 80%", App.Find<Label>(warning, "lbText").Text);
            App.Run(() => App.Find<Button>(warning, "btnClose").PerformClick());
            Assert.Null(OpenForm<MesssageBoxEx>());
        }

        [Fact]
        public void StlWithoutTrianglesIsNotAdded()
        {
            // Only the solid and endsolid lines are written.
            App.Open(Stl.Ascii("empty.stl", new List<float[]>()));
            Assert.Empty(App.Models());
        }

        [Fact]
        public void ModelOrSceneThatFailsToLoadLeavesTheWorkspaceUsable()
        {
            string model = Path.Combine(App.Folder, "broken.stl"), scene = Path.Combine(App.Folder, "broken.bin");
            // Non-numeric vertex values make the model fail to parse.
            File.WriteAllText(model, "solid broken\n vertex a b c\n");
            using (BinaryWriter writer = new BinaryWriter(File.Create(scene)))
            {
                // A count of one model, then a name and nothing more, so the scene ends early.
                writer.Write(1);
                writer.Write("cut short");
            }
            Assert.ThrowsAny<Exception>(() => App.Open(model));
            // openScene is called directly on the workspace's stl member.
            Assert.ThrowsAny<Exception>(() => App.Run(() => workspace.stl.openScene(scene)));
            // Neither failure may leave a Loading form up or the panels disabled.
            Assert.Null(OpenForm<Loading>());
            Assert.True(App.Run(() => Main.main.ThreeDPanel.Enabled && Main.main.MainMenuStrip.Enabled && Main.main.toolStripMain.Enabled));
            Assert.Empty(App.Models());
        }

        [Fact]
        public void SceneModelsStandAtTheirSavedPlace()
        {
            string scene = Path.Combine(App.Folder, "scene.bin");
            using (BinaryWriter writer = new BinaryWriter(File.Create(scene)))
            {
                // A count, then for each model a length-prefixed name, nine decimals, an 80-byte
                // header and a binary STL body. The asserts read the first decimal as position x,
                // the sixth as rotation z and the seventh as scale x.
                writer.Write(2);
                foreach (decimal x in new[] { 50m, 140m })
                {
                    writer.Write("part" + x);
                    foreach (decimal value in new[] { x, 60m, 5m, 0m, 0m, 90m, 2m, 1m, 1m })
                        writer.Write(value);
                    writer.Write(new byte[80]);
                    Stl.Body(writer, Stl.Box(10, 20, 10));
                }
            }
            App.OpenWith(App.Command("File", "Open scene"), scene);
            List<PrintModel> models = App.Models();
            Assert.Equal(new[] { "part50", "part140" }, models.Select(m => m.name));
            AssertNear(140, models[1].Position.x);
            AssertNear(90, models[1].Rotation.z);
            AssertNear(2, models[1].Scale.x);
            // The 10×20 box doubled in x is 20×20, so turning it 90° leaves both sides at 20, and
            // zMin 5 shows the saved height is kept.
            AssertNear(20, models[1].bbox.Size.y);
            AssertNear(20, models[1].bbox.Size.x);
            AssertNear(5, models[1].zMin);
        }

        [Fact]
        public void RulerStandsBesideTheBedOutsideTheList()
        {
            // On a cleared workspace the view holds exactly one PrintModel, the ruler. It lies
            // left of x 0, spans the bed's depth and is absent from App.Models.
            PrintModel ruler = App.Run(() => workspace.view.models.OfType<PrintModel>().Single());
            Assert.True(ruler.xMax < 0);
            AssertNear(0, ruler.yMin);
            AssertNear(PrintArea.PrintAreaDepth, ruler.yMax);
            Assert.Empty(App.Models());
        }

        [Fact]
        public void ClickSelectsShiftAddsControlToggles()
        {
            App.Run(() => Main.main.autoArrangeToolStripMenuItem.PerformClick());
            App.Open(Stl.Binary("a.stl", Stl.Box(30, 30, 10)));
            App.Open(Stl.Binary("b.stl", Stl.Box(30, 30, 10)));
            List<PrintModel> models = App.Models();
            // The selection reads as the selected list items' texts joined by commas.
            Func<string> selection = () => App.Run(() => string.Join(",", workspace.ModelList.SelectedItems.Cast<ListViewItem>().Select(i => i.Text)));
            Click(models[0]);
            App.WaitFor(() => selection() == "a.stl", "a alone selected");
            Assert.True(models[0].Selected && !models[1].Selected);
            Click(models[1], "shift");
            // A shift-click adds b to the selection.
            App.WaitFor(() => selection() == "a.stl,b.stl", "b added");
            Click(models[0], "ctrl");
            // A ctrl-click removes a again.
            App.WaitFor(() => selection() == "b.stl", "a toggled off");
            Assert.False(models[0].Selected);
        }

        [Fact]
        public void DraggingMovesTheSelectionAndFlagsWhatLeavesTheBedOrOverlaps()
        {
            App.Run(() => Main.main.autoArrangeToolStripMenuItem.PerformClick());
            App.Open(Stl.Binary("left.stl", Stl.Box(30, 30, 10)));
            App.Open(Stl.Binary("right.stl", Stl.Box(30, 30, 10)));
            List<PrintModel> models = App.Models();
            Click(models[1]);
            // Waiting until the left model is deselected confirms the click took.
            App.WaitFor(() => !models[0].Selected, "right alone selected");
            float x = models[1].Position.x;
            // The drag is 20 mm left in bed units, turned into pixels.
            Point from = OnScreen(models[1].Position.x, models[1].Position.y), to = OnScreen(models[1].Position.x - 20, models[1].Position.y);
            App.Xdotool(string.Format("mousemove {0} {1} mousedown 1 mousemove {2} {1} mouseup 1", from.X, from.Y, to.X));
            App.WaitFor(() => models[1].Position.x < x - 19, "the drag");
            Assert.InRange(models[1].Position.x, x - 21, x - 19);
            // The two 30 mm boxes placed 10 apart now overlap, and both are flagged.
            Assert.True(models[0].bboxIntersected && models[1].bboxIntersected);
            // The X position field follows the drag, to two decimals.
            Assert.Equal((decimal)Math.Round(models[1].Position.x, 2), Math.Round(App.Run(() => workspace.PositionNumericX.Value), 2));

            to = OnScreen(5, models[1].Position.y);
            // The mouse is still on the model where the last drag ended, so mousedown grabs it
            // again; bed x 5 puts part of it off the bed.
            App.Xdotool(string.Format("mousedown 1 mousemove {0} {1} mouseup 1", to.X, to.Y));
            App.WaitFor(() => models[1].outside, "the drag off the bed");
            Assert.StartsWith("GREY = Model will not print", App.Run(() => Main.main.lbUserMessage.Text));
            // Print stays enabled while one model is still on the bed.
            Assert.True(App.Run(() => Main.main.toolStripPrint.Enabled));

            Click(models[0]);
            App.WaitFor(() => !models[1].Selected, "left alone selected");
            // The target is 25 mm past the right edge.
            to = OnScreen(PrintArea.PrintAreaWidth + 25, models[0].Position.y);
            App.Xdotool(string.Format("mousedown 1 mousemove {0} {1} mouseup 1", to.X, to.Y));
            App.WaitFor(() => models[0].outside, "the second drag off the bed");
            Assert.True(models[1].outside);
            // With both models outside, print is disabled.
            Assert.False(App.Run(() => Main.main.toolStripPrint.Enabled));
        }

        [Fact]
        public void ModelControlMovesRotatesAndScalesUniformlyOrOneAxis()
        {
            App.Open(Stl.Binary("control.stl", Stl.Box(20, 30, 10)));
            PrintModel model = App.Models().Single();
            ModelControl control = workspace.modelControl;
            // set chooses the function in the combo box first, then writes the field.
            Action<string, string, decimal> set = (function, field, value) => App.Run(() =>
            {
                App.Find<ComboBox>(control, "cbModelFunctions").SelectedItem = function;
                App.Find<NumericUpDown>(control, field).Value = value;
            });
            set("Position", "numericX", 70);
            AssertNear(70, model.Position.x);
            set("Rotate", "numericZ", 90);
            // A 90° turn about Z swaps the 20 and 30 footprint sides.
            AssertNear(30, model.bbox.Size.x);
            AssertNear(20, model.bbox.Size.y);
            set("Scale", "numericX", 2);
            // Uniform scaling copies 2 to every axis; the 10 mm height becomes 20 and the model
            // stays at z 0.
            Assert.Equal(new[] { 2f, 2f, 2f }, new[] { model.Scale.x, model.Scale.y, model.Scale.z });
            AssertNear(20, model.bbox.Size.z);
            AssertNear(0, model.zMin);

            // The uniform button lies inside the window, and a click on it scales one axis alone.
            Assert.True(App.Run(() => Main.main.RectangleToScreen(Main.main.ClientRectangle).Contains(control.RectangleToScreen(control.ClientRectangle))));
            Point uniform = App.Run(() => App.Find<Button>(control, "btnUniform").PointToScreen(new Point(10, 10)));
            App.Xdotool(string.Format("mousemove {0} {1} click 1", uniform.X, uniform.Y));
            App.WaitFor(() => !control.LockAspectRatio, "uniform scaling off");
            set("Scale", "numericX", 4);
            // With uniform off, only X changes.
            Assert.Equal(new[] { 4f, 2f, 2f }, new[] { model.Scale.x, model.Scale.y, model.Scale.z });
            App.Xdotool(string.Format("mousemove {0} {1} click 1", uniform.X, uniform.Y));
            App.WaitFor(() => control.LockAspectRatio, "uniform scaling on");
            set("Scale", "numericX", 2);
            // With uniform on, the other axes follow X's ratio: X from 4 to 2 halves Y and Z, from
            // 2 to 1.
            Assert.Equal(new[] { 2f, 1f, 1f }, new[] { model.Scale.x, model.Scale.y, model.Scale.z });

            // A uniform scale that would take Y past its field's maximum leaves the scale as it is.
            App.Run(() => App.Find<Button>(control, "btnUniform").PerformClick());
            set("Scale", "numericY", 10);
            App.Run(() => App.Find<Button>(control, "btnUniform").PerformClick());
            set("Scale", "numericX", 999999);
            // 999999/2 times Y's 10 would pass Y's maximum, so nothing changes; X from 2 to 4 then
            // doubles every axis, giving (4, 20, 2).
            Assert.Equal(new[] { 2f, 10f, 1f }, new[] { model.Scale.x, model.Scale.y, model.Scale.z });
            set("Scale", "numericX", 4);
            Assert.Equal(new[] { 4f, 20f, 2f }, new[] { model.Scale.x, model.Scale.y, model.Scale.z });
        }

        [Fact]
        public void BrimKeepsItsMarginInTheFitCheckAndTheMessage()
        {
            App.Open(Stl.Binary("edge.stl", Stl.Box(20, 20, 10)));
            PrintModel model = App.Models().Single();
            // Centred at x 13, the 20 mm box spans 3..23, on the bed without a brim.
            App.Run(() => { model.Center(13, 100); workspace.stl.updateSTLState(model); });
            Assert.False(model.outside);
            // Choosing Brim reruns the fit check with its margin, and the same box is now outside.
            App.Run(() => Main.main.advanceSetting.cbModelBase.SelectedItem = Cura.ModelBase.Brim);
            Assert.True(model.outside);
            Assert.Equal("GREY = Model will not print. It's outside the print area (Brim selected).", App.Run(() => Main.main.lbUserMessage.Text));

            App.Open(Stl.Binary("wide.stl", Stl.Box(350, 100, 50)));
            PrintModel wide = App.Models()[1];
            // With a brim the factor is (280 − 12.5)/350 ≈ 0.764, against (280 − 0.5)/350 without.
            AssertNear((PrintArea.PrintAreaWidth - 12.5) / 350, wide.Scale.x);
            Assert.False(wide.outside);
            Form warning = OpenForm<MesssageBoxEx>();
            Assert.Contains("including its brim", App.Find<Label>(warning, "lbText").Text);
            App.Run(() => warning.Close());
        }

        [Fact]
        public void PauseSliderReachesTheTallestModel()
        {
            App.Open(Stl.Binary("short.stl", Stl.Box(10, 10, 12)));
            App.Open(Stl.Binary("tall.stl", Stl.Box(10, 10, 23.47f)));
            // The maximum follows the taller model of 23.47 mm, not the first one opened.
            Assert.Equal(2340, App.Run(() => workspace.pausePanel.trackBar.Maximum));
        }

        [Fact]
        public void LoadingCancelStopsALoad()
        {
            List<float[]> triangles = new List<float[]>();
            // 40000 boxes of 12 triangles give 480000 triangles, about 24 MB, so the load lasts
            // long enough to cancel.
            for (int n = 0; n < 40000; n++)
                triangles.AddRange(Stl.Box(10, 10, 10));
            string file = Stl.Binary("big.stl", triangles);
            // BeginInvoke queues the open on the main window's thread and returns at once, so this
            // thread can look for the dialog while the load runs.
            Main.main.BeginInvoke((Action)(() => App.Open(file)));
            Form loading = null;
            App.WaitFor(() => (loading = Application.OpenForms.OfType<Loading>().FirstOrDefault(f => f.Visible)) != null, "the loading dialog");
            App.Run(() => App.Find<Button>(loading, "btnCancel").PerformClick());
            // The re-enabled toolstrip marks the end of the load.
            App.WaitFor(() => Main.main.toolStripMain.Enabled, "the load's end");
            Assert.Empty(App.Models());
        }

        [Fact]
        public void MessageBoxDragsByItsTitleBarAndCloses()
        {
            App.Open(Stl.Ascii("huge.stl", Stl.Box(400, 10, 10)));
            // The 400 mm box raises the oversize warning used here.
            Form warning = OpenForm<MesssageBoxEx>();
            Point start = App.Run(() => warning.Location);
            Point grab = App.Run(() => App.Find<Panel>(warning, "TitleBar").PointToScreen(new Point(100, 10)));
            // Dragging by the title bar by 60 right and 40 down must move the box by exactly that.
            App.Xdotool(string.Format("mousemove {0} {1} mousedown 1 mousemove {2} {3} mouseup 1", grab.X, grab.Y, grab.X + 60, grab.Y + 40));
            App.WaitFor(() => warning.Location == new Point(start.X + 60, start.Y + 40), "the box's move", 5);
            Point close = App.Run(() => App.Find<Button>(warning, "btnClose").PointToScreen(new Point(10, 10)));
            App.Xdotool(string.Format("mousemove {0} {1} click 1", close.X, close.Y));
            App.WaitFor(() => !warning.Visible, "the box's close");
        }
    }
}
