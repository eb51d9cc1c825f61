/*
 * The workspace control registers itself in a static field, creates the STL helper and docks its
 * view in the 3D tab. A right side bar holds the model list, read-only position fields, size
 * labels, the model controller and the pause panel. Selecting in the list marks models as
 * selected, while controller edits write into every selected model. Both paths rerun
 * stl.updateSTLState on the model and then repaint the view, and Load adds an optional ruler
 * stretched to the bed depth.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SmartPrep.Components;
using SmartPrep.Controls;
using SmartPrep.Library;

namespace SmartPrep
{
    /// <summary>
    /// The model workspace: the 3D view in its tab, the list of models, the selected model's
    /// position and size, the model controller and the pause height.
    /// </summary>
    public class ThreeDControl : UserControl
    {
        public static ThreeDControl threeDControl;
        public STL stl;
        public ThreeDView view;
        public TabControl tabControl = new TabControl();
        public TabPage tabGL = new TabPage("3D View");
        public ListView ModelList = new ListView();
        public NumericUpDown PositionNumericX = new NumericUpDown();
        public NumericUpDown PositionNumericY = new NumericUpDown();
        public NumericUpDown PositionNumericZ = new NumericUpDown();
        public Label lbHeight = new Label();
        public Label lbWidth = new Label();
        public Label lbDepth = new Label();
        public PausePanel pausePanel = new PausePanel();
        public ModelControl modelControl = new ModelControl();

        public ThreeDControl()
        {
            threeDControl = this;
            stl = new STL();
            view = stl.cont;
            view.Dock = DockStyle.Fill;
            tabGL.Controls.Add(view);
            tabControl.TabPages.Add(tabGL);
            tabControl.Dock = DockStyle.Fill;
            tabControl.SelectedIndexChanged += (sender, e) => UpdateModelStates();

            // The side bar is at least 350 px wide and widens to fit the model controller plus a
            // 10 px margin.
            Panel side = new Panel() { Dock = DockStyle.Right, Width = Math.Max(350, modelControl.Width + 10), BackColor = ColorTranslator.FromHtml(Configuration.SideBarBackColor) };
            ModelList.View = View.Details;
            ModelList.FullRowSelect = true;
            ModelList.HideSelection = false;
            ModelList.Columns.Add("Model", 200);
            ModelList.Columns.Add("", 40);
            ModelList.Columns.Add("", 40);
            ModelList.Columns.Add("", 40);
            ModelList.SetBounds(5, 5, 340, 150);
            ModelList.ItemSelectionChanged += ModelList_ItemSelectionChanged;
            side.Controls.Add(ModelList);

            int x = 5;
            foreach (NumericUpDown field in new NumericUpDown[] { PositionNumericX, PositionNumericY, PositionNumericZ })
            {
                field.DecimalPlaces = 2;
                field.Minimum = -100000;
                field.Maximum = 100000;
                field.ReadOnly = true;
                field.SetBounds(x, 165, 80, 20);
                side.Controls.Add(field);
                x += 90;
            }
            x = 5;
            foreach (Label label in new Label[] { lbWidth, lbDepth, lbHeight })
            {
                label.ForeColor = Color.White;
                label.SetBounds(x, 195, 80, 20);
                side.Controls.Add(label);
                x += 90;
            }
            modelControl.Location = new Point(5, 220);
            modelControl.X_Changed += modelControl_Changed;
            modelControl.Y_Changed += modelControl_Changed;
            modelControl.Z_Changed += modelControl_Changed;
            side.Controls.Add(modelControl);
            pausePanel.SetBounds(5, 265, 340, 60);
            side.Controls.Add(pausePanel);

            Controls.Add(tabControl);
            Controls.Add(side);
            Load += ThreeDControl_Load;
        }

        /// <summary>
        /// The ruler stands beside the bed, as long as the bed is deep, outside the model list.
        /// </summary>
        void ThreeDControl_Load(object sender, EventArgs e)
        {
            string rulerFile = Configuration._Path_Resources + "ruler.stl";
            // A missing ruler file, or a null result from LoadRuler, simply leaves the workspace
            // without a ruler.
            PrintModel ruler = File.Exists(rulerFile) ? stl.LoadRuler(rulerFile) : null;
            if (ruler != null)
            {
                // Only the Y scale is stretched. For example, a ruler box 100 mm deep on a bed of
                // type 280 gets Scale.y = 280 / 100 = 2.8, and the box is then refreshed so later
                // checks see the new length.
                ruler.Scale.y = PrintArea.PrintAreaDepth / ruler.bbox.Size.y;
                ruler.UpdateBoundingBox();
                view.models.AddLast(ruler);
            }
        }

        void ModelList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            PrintModel model = (PrintModel)e.Item.Tag;
            model.Selected = e.IsSelected;
            // The position fields follow only a single selection; with none or several selected
            // they keep their last values. The event fires once for each item whose state changes,
            // so moving the selection to another row raises it twice.
            if (ModelList.SelectedItems.Count == 1)
            {
                PrintModel selected = (PrintModel)ModelList.SelectedItems[0].Tag;
                PositionNumericX.Value = Convert.ToDecimal(selected.Position.x);
                PositionNumericY.Value = Convert.ToDecimal(selected.Position.y);
                PositionNumericZ.Value = Convert.ToDecimal(selected.Position.z);
            }
            stl.updateSTLState(model);
            UpdateChanges();
        }

        /// <summary>
        /// Applies the model controller's values to each selected model as its position, rotation
        /// in degrees or scale; a rotated or scaled model is set down on the bed again.
        /// </summary>
        void modelControl_Changed(object sender, EventArgs e)
        {
            foreach (PrintModel model in stl.ListObjects(true))
            {
                // This picks which vector the three controller values overwrite: Position,
                // Rotation, or Scale for any other type.
                Coord3D target = modelControl.currentType == ModelControllerType.Position ? model.Position :
                    modelControl.currentType == ModelControllerType.Rotation ? model.Rotation : model.Scale;
                // All three axes are overwritten, so every selected model gets the same absolute
                // values, such as scale 2, 2, 2, rather than a relative change.
                target.x = (float)modelControl.X;
                target.y = (float)modelControl.Y;
                target.z = (float)modelControl.Z;
                if (modelControl.currentType != ModelControllerType.Position)
                    model.Land();
                stl.updateSTLState(model);
            }
            UpdateChanges();
        }

        /// <summary>
        /// Reruns the fit checks of all listed models, as the page or the model base changes.
        /// </summary>
        internal void UpdateModelStates()
        {
            foreach (PrintModel model in stl.ListObjects(false))
                stl.updateSTLState(model);
            // The Print button is changed only when the list is empty: it is enabled on the 3D tab
            // and disabled on any other tab. With models listed, the button keeps whatever state
            // it had.
            if (ModelList.Items.Count == 0)
                Main.main.toolStripPrint.Enabled = tabControl.SelectedTab == tabGL;
            UpdateChanges();
        }

        public void UpdateChanges()
        {
            view.Invalidate();
        }

        /// <summary>
        /// Places the listed models side by side in rows from the bed's front left corner, 10 mm
        /// apart.
        /// </summary>
        public void Autoposition()
        {
            // x is the next slot's left edge, y is the current row's front edge, and rowDepth is
            // the deepest model in the row so far.
            float gap = 10, x = gap, y = gap, rowDepth = 0;
            foreach (PrintModel model in stl.ListObjects(false))
            {
                // The box is refreshed first so that its size is current before it is used for
                // spacing.
                model.UpdateBoundingBox();
                Coord3D size = model.bbox.Size;
                // The x > gap test keeps a row's first model from wrapping even when it is wider
                // than the bed. On a 280 mm bed with models 120 mm wide, the first two models sit
                // at x 10 and 140. The third would end at 270 + 120 = 390, past 270, so it starts
                // a new row.
                if (x > gap && x + size.x > PrintArea.PrintAreaWidth - gap)
                {
                    x = gap;
                    y += rowDepth + gap;
                    rowDepth = 0;
                }
                model.Center(x + size.x / 2, y + size.y / 2);
                x += size.x + gap;
                rowDepth = Math.Max(rowDepth, size.y);
            }
            UpdateChanges();
        }
    }
}
