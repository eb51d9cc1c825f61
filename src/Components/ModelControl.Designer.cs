using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SmartPrep.Components
{
    public class ModelControl : UserControl
    {
        protected class ModelControlItems
        {
            ModelControllerType type;

            public ModelControllerType Type
            {
                get { return type; }
                set { type = value; }
            }

            decimal x;

            public decimal X
            {
                get { return x; }
                set 
                {
                    UniformityCheck(value);
                    x = value;            
                }
            }

            decimal y;

            public decimal Y
            {
                get { return y; }
                set 
                {
                    UniformityCheck(value);
                    y = value;                 
                }
            }

            decimal z;

            public decimal Z
            {
                get { return z; }
                set 
                {
                    UniformityCheck(value);
                    z = value;                    
                }
            }

            bool uniform;

            public bool IsUniform
            {
                get { return uniform; }
                set { uniform = value; }
            }

            void UniformityCheck(decimal value)
            {
            }
        }

        Dictionary<string, ModelControlItems> ModelController = new Dictionary<string, ModelControlItems>();

        public event EventHandler X_Changed;
        public decimal X
        {
            get
            {
                return ModelController[cbModelFunctions.SelectedItem.ToString()].X;
            }
            set
            {
                ModelController[cbModelFunctions.SelectedItem.ToString()].X = value;
                cbModelFunctions_SelectedValueChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler Y_Changed;
        public decimal Y
        {
            get
            {
                return ModelController[cbModelFunctions.SelectedItem.ToString()].Y;
            }
            set
            {
                ModelController[cbModelFunctions.SelectedItem.ToString()].Y = value;
                cbModelFunctions_SelectedValueChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler Z_Changed;
        public decimal Z
        {
            get
            {
                return ModelController[cbModelFunctions.SelectedItem.ToString()].Z;
            }
            set
            {
                ModelController[cbModelFunctions.SelectedItem.ToString()].Z = value;
                cbModelFunctions_SelectedValueChanged(this, EventArgs.Empty);
            }
        }

        public bool LockAspectRatio
        {
            get
            {
                return ModelController[cbModelFunctions.SelectedItem.ToString()].IsUniform;
            }
        }

        public ModelControllerType currentType;

        public ModelControl()
        {
            InitializeComponent();
            ModelControlItems Position = new ModelControlItems();
            Position.Type = ModelControllerType.Position;
            ModelController.Add("Position", Position);

            ModelControlItems Rotation = new ModelControlItems();
            Rotation.Type = ModelControllerType.Rotation;
            ModelController.Add("Rotate", Rotation);

            ModelControlItems Scale = new ModelControlItems();
            Scale.Type = ModelControllerType.Scale;
            Scale.IsUniform = true;
            Scale.X = 1;
            Scale.Y = 1;
            Scale.Z = 1;
            ModelController.Add("Scale", Scale);

            cbModelFunctions.Items.AddRange(ModelController.Keys.ToArray());
            cbModelFunctions.SelectedValueChanged += new EventHandler(cbModelFunctions_SelectedValueChanged);
            cbModelFunctions.SelectedIndex = 0;
            currentType = ModelControllerType.Position;
        }

        void cbModelFunctions_SelectedValueChanged(object sender, EventArgs e)
        {
            Unhook();
            numericX.Value = ModelController[cbModelFunctions.SelectedItem.ToString()].X;
            numericY.Value = ModelController[cbModelFunctions.SelectedItem.ToString()].Y;
            numericZ.Value = ModelController[cbModelFunctions.SelectedItem.ToString()].Z;
            Hook();
        }

        private void numericX_ValueChanged(object sender, EventArgs e)
        {
            Unhook();
            bool changed = false;
            switch (currentType)
            {
                case ModelControllerType.Position:
                    ModelController[cbModelFunctions.SelectedItem.ToString()].X = numericX.Value;
                    changed = true;
                    break;
                case ModelControllerType.Rotation:
                    ModelController[cbModelFunctions.SelectedItem.ToString()].X = numericX.Value;
                    changed = true;
                    break;
                case ModelControllerType.Scale:
                    if (numericX.Value >= 0.01M)
                    {
                        decimal ratio = (numericX.Value / ModelController[cbModelFunctions.SelectedItem.ToString()].X);
                        if (ModelController[cbModelFunctions.SelectedItem.ToString()].IsUniform)
                        {
                            decimal tempY = numericY.Value * ratio;
                            decimal tempZ = numericZ.Value * ratio;
                            if (tempY >= 0.01M && tempZ >= 0.01M && tempY <= numericY.Maximum && tempZ <= numericZ.Maximum)
                            {
                                numericY.Value = tempY;
                                numericZ.Value = tempZ;
                            }
                            else
                            {
                                numericX.Value = ModelController[cbModelFunctions.SelectedItem.ToString()].X;
                                Hook();                                
                                return;
                            }
                        }
                        ModelController[cbModelFunctions.SelectedItem.ToString()].X = numericX.Value;
                        ModelController[cbModelFunctions.SelectedItem.ToString()].Y = numericY.Value;
                        ModelController[cbModelFunctions.SelectedItem.ToString()].Z = numericZ.Value;
                        changed = true;
                    }
                    else
                    {
                        numericX.Value = ModelController[cbModelFunctions.SelectedItem.ToString()].X;
                    }
                    break;
                default:
                    break;
            }
            Hook();
            if (X_Changed != null)
            {
                if (changed) X_Changed(sender, e);                
            }
        }

        private void numericY_ValueChanged(object sender, EventArgs e)
        {
            Unhook();
            bool changed = false;
            switch (currentType)
            {
                case ModelControllerType.Position:
                    ModelController[cbModelFunctions.SelectedItem.ToString()].Y = numericY.Value;
                    changed = true;
                    break;
                case ModelControllerType.Rotation:
                    ModelController[cbModelFunctions.SelectedItem.ToString()].Y = numericY.Value;
                    changed = true;
                    break;
                case ModelControllerType.Scale:
                    if (numericY.Value >= 0.01M)
                    {
                        decimal ratio = (numericY.Value / ModelController[cbModelFunctions.SelectedItem.ToString()].Y);
                        if (ModelController[cbModelFunctions.SelectedItem.ToString()].IsUniform)
                        {
                            decimal tempX = numericX.Value * ratio;
                            decimal tempZ = numericZ.Value * ratio;
                            if (tempX >= 0.01M && tempZ >= 0.01M && tempX <= numericX.Maximum && tempZ <= numericZ.Maximum)
                            {
                                numericX.Value = tempX;
                                numericZ.Value = tempZ;
                            }
                            else
                            {
                                numericY.Value = ModelController[cbModelFunctions.SelectedItem.ToString()].Y;
                                Hook();                                
                                return;
                            }
                        }
                        ModelController[cbModelFunctions.SelectedItem.ToString()].X = numericX.Value;
                        ModelController[cbModelFunctions.SelectedItem.ToString()].Y = numericY.Value;
                        ModelController[cbModelFunctions.SelectedItem.ToString()].Z = numericZ.Value;
                        changed = true;
                    }
                    else
                    {
                        numericY.Value = ModelController[cbModelFunctions.SelectedItem.ToString()].Y;
                    }
                    break;
                default:
                    break;
            }
            Hook();
            if (Y_Changed != null)
            {
                if (changed)
                    Y_Changed(sender, e);
                
            }
        }

        private void numericZ_ValueChanged(object sender, EventArgs e)
        {
            Unhook();
            bool changed = false;
            switch (currentType)
            {
                case ModelControllerType.Position:
                    ModelController[cbModelFunctions.SelectedItem.ToString()].Z = numericZ.Value;
                    changed = true;
                    break;
                case ModelControllerType.Rotation:
                    ModelController[cbModelFunctions.SelectedItem.ToString()].Z = numericZ.Value;
                    changed = true;
                    break;
                case ModelControllerType.Scale:
                    if (numericZ.Value >= 0.01M)
                    {
                        decimal ratio = (numericZ.Value / ModelController[cbModelFunctions.SelectedItem.ToString()].Z);
                        if (ModelController[cbModelFunctions.SelectedItem.ToString()].IsUniform)
                        {
                            decimal tempX = numericX.Value * ratio;
                            decimal tempY = numericY.Value * ratio;
                            if (tempX >= 0.01M && tempY >= 0.01M && tempX <= numericX.Maximum && tempY <= numericY.Maximum)
                            {
                                numericX.Value = tempX;
                                numericY.Value = tempY;
                            }
                            else
                            {
                                numericZ.Value = ModelController[cbModelFunctions.SelectedItem.ToString()].Z;
                                Hook();                                
                                return;
                            }
                        }
                        ModelController[cbModelFunctions.SelectedItem.ToString()].X = numericX.Value;
                        ModelController[cbModelFunctions.SelectedItem.ToString()].Y = numericY.Value;
                        ModelController[cbModelFunctions.SelectedItem.ToString()].Z = numericZ.Value;
                        changed = true;
                    }
                    else
                    {
                        numericZ.Value = ModelController[cbModelFunctions.SelectedItem.ToString()].Z;
                    }
                    break;
                default:
                    break;
            }
            Hook();
            if (Z_Changed != null)
            {
                if (changed)
                    Z_Changed(sender, e);                
            }
        }

        void Hook()
        {
            numericX.ValueChanged += new EventHandler(numericX_ValueChanged);
            numericY.ValueChanged += new EventHandler(numericY_ValueChanged);
            numericZ.ValueChanged += new EventHandler(numericZ_ValueChanged);
        }

        void Unhook()
        {
            numericX.ValueChanged -= new EventHandler(numericX_ValueChanged);
            numericY.ValueChanged -= new EventHandler(numericY_ValueChanged);
            numericZ.ValueChanged -= new EventHandler(numericZ_ValueChanged);
        }

        private void btnUniform_Click(object sender, EventArgs e)
        {
            ModelController[cbModelFunctions.SelectedItem.ToString()].IsUniform = !ModelController[cbModelFunctions.SelectedItem.ToString()].IsUniform;
        }

        private void cbModelFunctions_SelectedIndexChanged(object sender, EventArgs e)
        {
            currentType = ModelController[cbModelFunctions.SelectedItem.ToString()].Type;
            switch (currentType)
            {
                case ModelControllerType.Position:
                    numericX.Increment = 0.1M;
                    numericY.Increment = 0.1M;
                    numericZ.Increment = 0.1M;
                    break;
                case ModelControllerType.Rotation:
                    numericX.Increment = 1;
                    numericY.Increment = 1;
                    numericZ.Increment = 1;
                    break;
                case ModelControllerType.Scale:
                    numericX.Increment = 0.01M;
                    numericY.Increment = 0.01M;
                    numericZ.Increment = 0.01M;
                    break;
                default:
                    break;
            }
        }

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
            this.numericX = new System.Windows.Forms.NumericUpDown();
            this.numericY = new System.Windows.Forms.NumericUpDown();
            this.numericZ = new System.Windows.Forms.NumericUpDown();
            this.cbModelFunctions = new System.Windows.Forms.ComboBox();
            this.btnUniform = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericZ)).BeginInit();
            this.SuspendLayout();
            // 
            // numericX
            // 
            this.numericX.DecimalPlaces = 2;
            this.numericX.Location = new System.Drawing.Point(113, 0);
            this.numericX.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.numericX.Minimum = new decimal(new int[] { 999999, 0, 0, -2147483648 });
            this.numericX.Name = "numericX";
            this.numericX.Size = new System.Drawing.Size(53, 20);
            this.numericX.TabIndex = 0;
            this.numericX.ValueChanged += new System.EventHandler(this.numericX_ValueChanged);
            // 
            // numericY
            // 
            this.numericY.DecimalPlaces = 2;
            this.numericY.Location = new System.Drawing.Point(183, 0);
            this.numericY.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.numericY.Minimum = new decimal(new int[] { 999999, 0, 0, -2147483648 });
            this.numericY.Name = "numericY";
            this.numericY.Size = new System.Drawing.Size(53, 20);
            this.numericY.TabIndex = 1;
            this.numericY.ValueChanged += new System.EventHandler(this.numericY_ValueChanged);
            // 
            // numericZ
            // 
            this.numericZ.DecimalPlaces = 2;
            this.numericZ.Location = new System.Drawing.Point(253, 0);
            this.numericZ.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.numericZ.Minimum = new decimal(new int[] { 999999, 0, 0, -2147483648 });
            this.numericZ.Name = "numericZ";
            this.numericZ.Size = new System.Drawing.Size(53, 20);
            this.numericZ.TabIndex = 2;
            this.numericZ.ValueChanged += new System.EventHandler(this.numericZ_ValueChanged);
            // 
            // cbModelFunctions
            // 
            this.cbModelFunctions.FormattingEnabled = true;
            this.cbModelFunctions.Location = new System.Drawing.Point(0, 0);
            this.cbModelFunctions.Name = "cbModelFunctions";
            this.cbModelFunctions.Size = new System.Drawing.Size(96, 21);
            this.cbModelFunctions.TabIndex = 3;
            this.cbModelFunctions.SelectedIndexChanged += new System.EventHandler(this.cbModelFunctions_SelectedIndexChanged);
            // 
            // btnUniform
            // 
            this.btnUniform.Location = new System.Drawing.Point(312, -1);
            this.btnUniform.Name = "btnUniform";
            this.btnUniform.Size = new System.Drawing.Size(24, 23);
            this.btnUniform.TabIndex = 4;
            this.btnUniform.UseVisualStyleBackColor = true;
            this.btnUniform.Click += new System.EventHandler(this.btnUniform_Click);
            // 
            // ModelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnUniform);
            this.Controls.Add(this.cbModelFunctions);
            this.Controls.Add(this.numericZ);
            this.Controls.Add(this.numericY);
            this.Controls.Add(this.numericX);
            this.Name = "ModelControl";
            this.Size = new System.Drawing.Size(339, 40);
            ((System.ComponentModel.ISupportInitialize)(this.numericX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericZ)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.NumericUpDown numericX;
        private System.Windows.Forms.NumericUpDown numericY;
        private System.Windows.Forms.NumericUpDown numericZ;
        private System.Windows.Forms.ComboBox cbModelFunctions;
        private System.Windows.Forms.Button btnUniform;
    }
}
