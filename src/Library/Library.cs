/*
 * The STL class keeps a ThreeDView editor and the WinForms model list on
 * ThreeDControl.threeDControl in step. Models loaded from a single mesh file or a binary scene
 * file are added to both the list (as item Tags) and the view's model collection, but only if they
 * have triangles. LoadRuler also loads a mesh but only returns it. Drag and pick events from the
 * view come back here to move the selected models or to change the list selection according to the
 * modifier keys. After a change, updateSTLState recomputes the bounds, the size labels, the
 * overlap and out-of-area flags, the print button and the status message, and redraws only the
 * models whose flags changed. PrinterInfo and Coord3D are plain data holders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using SmartPrep;
using SmartPrep.Library.GCODE;
using SmartPrep.Controls;

namespace SmartPrep.Library
{
    public class PrinterInfo
    {

        public string SerialNumber;

        public string PrinterName;

        public string Manufacturer;

        public string Type;

        public string ControlBoardVersion;

        public string PowerBoardVersion;
    }

    /// <summary>
    /// Holds one ThreeDView and wires its events back into this object. Every public method reads
    /// or changes the shared ModelList, so ThreeDControl.threeDControl must exist before any call.
    /// </summary>
    public class STL
	{
        public ThreeDView cont;

        public STL() {
            cont = new ThreeDView();
            cont.SetEditor(true);
            cont.objectsSelected = false;
            // Handlers are subscribed before any model is added, so the first drag or pick already
            // reaches objectMoved and objectSelected.
            cont.eventObjectMoved += new onObjectMoved(objectMoved);
            cont.eventObjectSelected += new onObjectSelected(objectSelected);
            cont.autoupdateable = true;
        }

        /// <summary>
        /// Applies the drag delta to every selected model, not only the one under the cursor, so a
        /// multi-selection moves as a group and z is left as it was. For example, dx=2 and dy=-1
        /// with two models selected shifts both by (+2,-1).
        /// </summary>
        private void objectMoved(float dx,float dy)
        {
            LinkedList<PrintModel> ListObject = ListObjects(true);
            foreach (var stl in ListObject)
            {
                stl.Position.x += dx;
                stl.Position.y += dy;

                // update position fields only if 1 item selected
                if (ThreeDControl.threeDControl.ModelList.SelectedItems.Count==1)
                {
                    ThreeDControl.threeDControl.PositionNumericX.Value = Convert.ToDecimal(stl.Position.x, GCode.format);
                    ThreeDControl.threeDControl.PositionNumericY.Value = Convert.ToDecimal(stl.Position.y, GCode.format);
                    ThreeDControl.threeDControl.PositionNumericZ.Value = Convert.ToDecimal(stl.Position.z, GCode.format);
                }
                // Called once per model, so the full-list bounds, overlap and outside checks run
                // once for each selected model.
                updateSTLState(stl);
            }
            // Runs once after all the positions have been shifted.
            Main.main.threeDControl.UpdateChanges();
        }


        /// <summary>
        /// Selection state lives in the ListView items, and sel.Selected is read back to decide
        /// whether to toggle. Modifier keys are compared with ==, so Shift or Control held together
        /// with another modifier falls through to plain single selection.
        /// </summary>
        private void objectSelected(ThreeDModel sel)
        {

            // capture the shift to append to the current selection
            if (Control.ModifierKeys == Keys.Shift)
            {
                // Shift only adds to the selection; a model that is already selected stays
                // selected.
                if(!sel.Selected)
                    SetObjectSelected((PrintModel)sel, true);
            }
            else
            {
                // capture the control to unselect an object
                if (Control.ModifierKeys == Keys.Control)
                {
                    // Control toggles the picked model and leaves the other models as they are.
                    if (sel.Selected)
                        SetObjectSelected((PrintModel)sel, false);
                    else
                        SetObjectSelected((PrintModel)sel, true);
                }
                else
                {
                    // unselect everything else
                    foreach (ListViewItem item in ThreeDControl.threeDControl.ModelList.Items)
                    {
                        // The picked model is skipped here so it is not deselected and then
                        // selected again.
                        if (item.Selected && (item.Tag != sel))
                            item.Selected = false;
                    }
                    SetObjectSelected((PrintModel)sel, true);
                }
            }
            
        }

        /// <summary>
        /// Disables the main panel, menu and toolbar while the file loads, and re-enables them in
        /// finally. An exception from the load therefore still restores the UI, then propagates to
        /// the caller.
        /// </summary>
        public void openAndAddObject(string file)
        {


            PrintModel model = new PrintModel();

            Controls.Loading l = new Controls.Loading("LOADING MODEL");
          
            l.Visible = false;
            Main.main.ThreeDPanel.Enabled = false; Main.main.MainMenuStrip.Enabled = false; Main.main.toolStripMain.Enabled = false;
            l.Show(Main.main);
            try
            {
                model.Load(file, l.ipp);
                model.UpdateOrigin();
                // Places the model at the middle of the bed: for a bed of width W and depth D it
                // goes to (W/2, D/2).
                model.Center(PrintArea.PrintAreaWidth / 2,PrintArea.PrintAreaDepth / 2);

                model.Land();

                // A file that yields no triangles is dropped without notice; it is neither listed
                // nor added to the view.
                if (model.ActiveModel.triangles.Count > 0)
                {
                    // AddObject also selects the new model, so the later updateSTLState call fills
                    // the size labels from it.
                    AddObject(model);
                    cont.models.AddLast(model);
                    if (Main.main.autoArrangeToolStripMenuItem.Checked)
                    {
                        Main.main.threeDControl.Autoposition();
                    }
                    // Passing true lets updateSTLState scale this new model down if it does not
                    // fit.
                    updateSTLState(model, true);
                }
            }
            finally
            {
                l.Close();
                Main.main.ThreeDPanel.Enabled = true; Main.main.MainMenuStrip.Enabled = true; Main.main.toolStripMain.Enabled = true;
            }
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked for, so this loops until the buffer is
        /// full. A return of 0 before that raises EndOfStreamException with the count still
        /// missing. For an 80-byte buffer filled by reads of 50 and then 30, offset goes 0, 50, 80.
        /// </summary>
        void ReadArray(Stream stream,byte[] data)
        {
            int offset = 0;
            int remaining = data.Length;
            while (remaining > 0)
            {
                int read = stream.Read(data, offset, remaining);
                if (read <= 0)
                    throw new EndOfStreamException
                        (String.Format("End of stream reached with {0} bytes left to read", remaining));
                remaining -= read;
                offset += read;
            }
        }

        /// <summary>
        /// Reads an Int32 model count. For each model it then reads a name string, nine decimals
        /// (position, rotation and scale as x,y,z triples), an 80-byte block, and the mesh that
        /// model.Load reads from the same reader. It shows no progress window, does no centring or
        /// fit check, and does not call updateSTLState.
        /// </summary>
        public void openScene(string file)
        {

            Main.main.ThreeDPanel.Enabled = false; Main.main.MainMenuStrip.Enabled = false; Main.main.toolStripMain.Enabled = false;

            try
            {
                // ReadArray takes the 80 bytes from the underlying stream, not from the reader,
                // and model.Load then continues from the reader, so the format relies on both
                // sharing one position.
                using (var stream = File.OpenRead(file))
                using (var reader = new BinaryReader(stream))
                {
                    // A count of zero or less loads nothing.
                    int modelNum = reader.ReadInt32();
                    for (int n=0;n< modelNum; n++)
                    {
                        PrintModel model = new PrintModel();
                        model.name = reader.ReadString();

                        decimal px = reader.ReadDecimal();
                        decimal py = reader.ReadDecimal();
                        decimal pz = reader.ReadDecimal();

                        decimal rx = reader.ReadDecimal();
                        decimal ry = reader.ReadDecimal();
                        decimal rz = reader.ReadDecimal();

                        decimal sx = reader.ReadDecimal();
                        decimal sy = reader.ReadDecimal();
                        decimal sz = reader.ReadDecimal();

                        byte[] buffer = new byte[80];
                        ReadArray(stream, buffer);

                        // The stored transform values are assigned after Load, so they are the
                        // ones the model ends up with.
                        model.Load(reader);
                        // The decimals are narrowed to float, so stored values finer than float
                        // precision are rounded.
                        model.Position.x = (float)px;
                        model.Position.y = (float)py;
                        model.Position.z = (float)pz;

                        model.Rotation.x = (float)rx;
                        model.Rotation.y = (float)ry;
                        model.Rotation.z = (float)rz;

                        model.Scale.x = (float)sx;
                        model.Scale.y = (float)sy;
                        model.Scale.z = (float)sz;


                        // A model with no triangles is skipped, but its bytes have already been
                        // read, so the next model still starts at the right place.
                        if (model.ActiveModel.triangles.Count > 0)
                        {
                            AddObject(model);
                            cont.models.AddLast(model);
                        }

                    }
                    stream.Close();
                }
            }
            finally
            {
                Main.main.ThreeDPanel.Enabled = true; Main.main.MainMenuStrip.Enabled = true; Main.main.toolStripMain.Enabled = true;
            }
        }

        /// <summary>
        /// Loads a mesh the same way but never adds it to the list or the view; it returns null
        /// when the mesh has no triangles.
        /// </summary>
        public PrintModel LoadRuler(string file)
        {


            PrintModel model = new PrintModel();

            Controls.Loading l = new Controls.Loading("LOADING");

            l.Visible = false;
            Main.main.ThreeDPanel.Enabled = false; Main.main.MainMenuStrip.Enabled = false; Main.main.toolStripMain.Enabled = false;
            l.Show(Main.main);
            model.Load(file, l.ipp);
            // Centred at x=-4 and mid-depth instead of at the middle of the bed.
            model.Center(-4, PrintArea.PrintAreaDepth / 2);

            model.Land();

            l.Close();
            Main.main.ThreeDPanel.Enabled = true; Main.main.MainMenuStrip.Enabled = true; Main.main.toolStripMain.Enabled = true;

            if (model.ActiveModel.triangles.Count > 0)
            {
                return model;
            } else
                return null;
        }

        /// <summary>
        /// Recomputes the bounds, size labels, overlap flags and outside flags for all listed
        /// models. addNewModel also allows the given model to be scaled down to fit.
        /// </summary>
        public void updateSTLState(PrintModel model,bool addNewModel=false)
        {

            // The model argument only gets its bounds and origin refreshed and, with addNewModel,
            // the fit check; every other step covers all listed models.
            bool modelcolorChanged = false;
            model.UpdateBoundingBox();
            model.UpdateOrigin();

            LinkedList<PrintModel> ListObject = ListObjects(false);
            // Ends as the largest z size among all listed models.
            double maxHeight = 0;
            foreach (var obj in ListObject)
            {
                if (maxHeight < obj.bbox.Size.z)
                    maxHeight = obj.bbox.Size.z;
                if (obj.Selected)
                {
                    // Sizes are truncated to one decimal: 23.47 becomes Math.Floor(234.7)/10 =
                    // 23.4mm. With several models selected, the last one in list order sets the
                    // labels.
                    ThreeDControl.threeDControl.lbHeight.Text = Math.Floor(obj.bbox.Size.z * 10) / 10 + "mm";
                    ThreeDControl.threeDControl.lbWidth.Text = Math.Floor(obj.bbox.Size.x * 10) / 10 + "mm";
                    ThreeDControl.threeDControl.lbDepth.Text = Math.Floor(obj.bbox.Size.y * 10) / 10 + "mm";
                }

                // The previous flags are saved and the current ones cleared, so the final loop can
                // tell which models changed state.
                obj.oldOutside = obj.outside;
                obj.outside = false;

                obj.OldBBoxIntersected = obj.bboxIntersected;
                obj.bboxIntersected = false;
            }
            // The track bar maximum is the tallest height truncated to 0.1 mm and expressed in
            // hundredths: 23.47 becomes 23.4, then 2340.
            ThreeDControl.threeDControl.pausePanel.trackBar.Maximum = Convert.ToInt32(Math.Floor(maxHeight * 10)/10 * 100);
            ThreeDControl.threeDControl.pausePanel.Update(false);
            // check for intersection between all objects
            foreach (var obj in ListObject)
            {
                // Every ordered pair is tested, so each overlapping pair is checked twice. A model
                // is flagged if its box meets any other model's box, and the cost grows with the
                // square of the model count.
                foreach (var obj2 in ListObject)
                {
                    if (obj != obj2 && obj2.bbox.IntersectsBox(obj.bbox))
                    {
                        obj.bboxIntersected = true;
                        obj2.bboxIntersected = true;
                    }
                }
            }


            // Only the model passed in is checked, and only when it is new. If any of its eight
            // bounding-box corners fails PointInside with margin 6, it is scaled uniformly.
            if (addNewModel)
            {
                //  Check if model is outside then scale down
                if (!Controls.PrintArea.PointInside(model.xMin, model.yMin, model.zMin, 6) ||
                                !Controls.PrintArea.PointInside(model.xMax, model.yMin, model.zMin, 6) ||
                                !Controls.PrintArea.PointInside(model.xMin, model.yMax, model.zMin, 6) ||
                                !Controls.PrintArea.PointInside(model.xMax, model.yMax, model.zMin, 6) ||
                                !Controls.PrintArea.PointInside(model.xMin, model.yMin, model.zMax, 6) ||
                                !Controls.PrintArea.PointInside(model.xMax, model.yMin, model.zMax, 6) ||
                                !Controls.PrintArea.PointInside(model.xMin, model.yMax, model.zMax, 6) ||
                                !Controls.PrintArea.PointInside(model.xMax, model.yMax, model.zMax, 6)

                            )
                {
                    double ratio;
                    string autoscaleDimension;

                    // Extra room kept along the chosen horizontal axis: 12.5 when the base is
                    // Brim, 0.5 otherwise.
                    float remainingSpace = 12.5f;
                    if (Main.main.advanceSetting.cbModelBase.SelectedItem.ToString() != "Brim")
                    {
                        remainingSpace = .5f;
                    }

                    // Uses the larger of x and y, unless the height exceeds that size plus the
                    // reserve; then z is used with a fixed 0.5 reserve.
                    if (model.bbox.Size.x >= model.bbox.Size.y)
                    {
                        if (model.bbox.Size.x + remainingSpace >= model.bbox.Size.z)
                        {
                            autoscaleDimension = "X";
                            // The ratio is the overshoot as a fraction of the size. With size 250,
                            // reserve 12.5 and width 200: (250+12.5-200)/250 = 0.25, so the scale
                            // becomes 0.75 and 187.5+12.5 fills the width exactly.
                            ratio = (model.bbox.Size.x + (double)(remainingSpace) - PrintArea.PrintAreaWidth) / model.bbox.Size.x;
                        }
                        else
                        {
                            autoscaleDimension = "Z";
                            ratio = (model.bbox.Size.z + 0.5 - PrintArea.PrintAreaHeight) / model.bbox.Size.z;
                        }
                    }
                    else
                    {
                        if (model.bbox.Size.y + remainingSpace >= model.bbox.Size.z)
                        {
                            autoscaleDimension = "Y";
                            ratio = (model.bbox.Size.y + (double)(remainingSpace) - PrintArea.PrintAreaDepth) / model.bbox.Size.y;
                        }
                        else
                        {
                            autoscaleDimension = "Z";
                            ratio = (model.bbox.Size.z + 0.5 - PrintArea.PrintAreaHeight) / model.bbox.Size.z;
                        }
                    }

                    string warningMessage = string.Empty;
                    // The same factor goes on all three axes, keeping proportions. It is assigned,
                    // not multiplied, so it replaces the current scale.
                    model.Scale.x = (float)(1 - ratio);

                    model.Scale.y = (float)(1 - ratio);

                    model.Scale.z = (float)(1 - ratio);

                    model.Land();
                    SetObjectSelected(model, true);
                    model.Center(PrintArea.PrintAreaWidth / 2,PrintArea.PrintAreaDepth / 2);
                    // Invokes the view's move handlers with zero delta, so their refresh runs
                    // without shifting anything.
                    ThreeDControl.threeDControl.view.eventObjectMoved(0, 0);
                    // The scale is rounded to two decimals for the message: 0.7532 becomes 0.75,
                    // shown as 75%.
                    float warningValue = (float)Math.Round(model.Scale.x * 100) / 100;

                    switch (autoscaleDimension)
                    {
                        case "X":
                        case "Y":
                            if (Main.main.advanceSetting.cbModelBase.SelectedItem.ToString() == "Brim")
                            {
                                warningMessage = "The imported object including its brim is larger than the print area. It has been scaled down to " + (warningValue * 100) + "%. To print a larger size, swicth off the Brim.";
                            }
                            else
                            {
                                warningMessage = "The imported object is larger than the print area. It has been scaled down to " + (warningValue * 100) + "% of its original size.";
                            }
                            break;
                        case "Z":
                            warningMessage = "The imported object height exceeds the maximum print height. It has been scaled down to " + (warningValue * 100) + "% of its original size.";
                            break;
                        default:
                            warningMessage = "The imported object has been scaled down to " + (warningValue * 100) + "% of its original size.";
                            break;
                    }

                    MesssageBoxEx msg = new MesssageBoxEx("Warning", warningMessage);
                    msg.Show();
                }
            }

            bool anymodelOutside = false;
            // Check anymore model is out of bed
            bool anymodelInside = false;
            // Recomputes the outside flag for every model; a model counts as inside only if all
            // eight corners pass.
            foreach (var obj in ListObject)
            {
                // Outside Bed
                if (!Controls.PrintArea.PointInside(obj.xMin, obj.yMin, obj.zMin, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMax, obj.yMin, obj.zMin, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMin, obj.yMax, obj.zMin, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMax, obj.yMax, obj.zMin, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMin, obj.yMin, obj.zMax, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMax, obj.yMin, obj.zMax, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMin, obj.yMax, obj.zMax, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMax, obj.yMax, obj.zMax, 6)
                    )
                {

                    obj.outside = true;
                    anymodelOutside = true;
                }
                else
                {
                    anymodelInside = true;
                }
            }

            // With nothing outside and tabGL shown, Print is enabled. Otherwise Print is enabled
            // only if at least one model is inside, so an empty list disables it on other tabs.
            if (anymodelOutside == false && ThreeDControl.threeDControl.tabControl.SelectedTab == ThreeDControl.threeDControl.tabGL)
            {
                Main.main.toolStripPrint.Enabled = true;
            }
            else
            {
                if (anymodelInside)
                {
                    Main.main.toolStripPrint.Enabled = true;
                }
                else
                {
                    Main.main.toolStripPrint.Enabled = false;
                }
                // The status message is only written here, never cleared.
                if (anymodelOutside)
                {
                    if (Main.main.advanceSetting.cbModelBase.SelectedItem.ToString() == "Brim")
                        Main.main.lbUserMessage.Text = "GREY = Model will not print. It's outside the print area (Brim selected).";
                    else
                        Main.main.lbUserMessage.Text = "GREY = Model will not print. It's outside the print area.";
                }
            }

            // Only models whose outside or overlap flag flipped are regenerated, and the list is
            // refreshed once if any did.
            foreach (var obj in ListObject)
            {
                
                if (obj.oldOutside != obj.outside ||
                    obj.OldBBoxIntersected!= obj.bboxIntersected)
                {
                    modelcolorChanged = true;
                    obj.ForceViewRegeneration();
                }
            }
            if (modelcolorChanged)
            {
                ThreeDControl.threeDControl.ModelList.Refresh();
            }
        }

        /// <summary>
        /// Returns true only if some model fails the corner test while its stored outside flag is
        /// still false, meaning it left the area since the last updateSTLState. It changes no
        /// flags.
        /// </summary>
        public bool anyModelOutsideTheBed()
        {
            LinkedList<PrintModel> ListObject = ListObjects(false);
            bool newlyOutside = false;
            foreach (var obj in ListObject)
            {
                if (!Controls.PrintArea.PointInside(obj.xMin, obj.yMin, obj.zMin, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMax, obj.yMin, obj.zMin, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMin, obj.yMax, obj.zMin, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMax, obj.yMax, obj.zMin, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMin, obj.yMin, obj.zMax, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMax, obj.yMin, obj.zMax, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMin, obj.yMax, obj.zMax, 6) ||
                                !Controls.PrintArea.PointInside(obj.xMax, obj.yMax, obj.zMax, 6)
                    )
                {
                    if (!obj.outside)
                        newlyOutside = true;
                }
            }
          
            return newlyOutside;
        }

        /// <summary>
        /// Builds a new list from the ListView in display order, so changes to the returned list do
        /// not affect the ListView. Each Tag is cast to PrintModel, so every item must carry one.
        /// </summary>
        public LinkedList<PrintModel> ListObjects(bool selected)
        {
            LinkedList<PrintModel> ListObject = new LinkedList<PrintModel>();
            if (selected)
            {
                foreach (ListViewItem item in ThreeDControl.threeDControl.ModelList.SelectedItems)
                {
                    ListObject.AddLast((PrintModel)(item.Tag));
                }
            }
            else
            {
                foreach (ListViewItem item in ThreeDControl.threeDControl.ModelList.Items)
                {
                    ListObject.AddLast((PrintModel)(item.Tag));
                }
            }
            return ListObject;
        }
        /// <summary>
        /// Adds the model only to the ListView, with three empty subitems beside the name; callers
        /// add it to cont.models themselves.
        /// </summary>
        public void AddObject(PrintModel model)
        {
            ListViewItem newitem = new ListViewItem(model.name);
            newitem.Tag = model;
            newitem.SubItems.Add("");
            newitem.SubItems.Add("");
            newitem.SubItems.Add("");
            ThreeDControl.threeDControl.ModelList.Items.Add(newitem);
            SetObjectSelected(model, true);
        }

        /// <summary>
        /// Matches Tags by reference; setting item.Selected is what marks the model as selected.
        /// </summary>
        public void SetObjectSelected(PrintModel model, bool select)
        {
            
            foreach (ListViewItem item in ThreeDControl.threeDControl.ModelList.Items)
            {
                if (item.Tag == model)
                    item.Selected = select;
            }
        }

    }


    public class Coord3D
    {
        public float x;
        public float y;
        public float z;
        /// <summary>
        /// Leaves all three components at 0.
        /// </summary>
        public Coord3D()
        {
            // nothing
        }
        public Coord3D(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }
    }
}
