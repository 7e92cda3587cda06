namespace IEC61850App.UI.UserControls
{
    partial class ValueWithLabel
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label_desc = new System.Windows.Forms.Label();
            this.label_val = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_desc
            // 
            this.label_desc.AutoSize = true;
            this.label_desc.Location = new System.Drawing.Point(3, 0);
            this.label_desc.Name = "label_desc";
            this.label_desc.Size = new System.Drawing.Size(60, 13);
            this.label_desc.TabIndex = 0;
            this.label_desc.Text = "Description";
            // 
            // label_val
            // 
            this.label_val.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label_val.Location = new System.Drawing.Point(6, 15);
            this.label_val.Name = "label_val";
            this.label_val.Size = new System.Drawing.Size(141, 13);
            this.label_val.TabIndex = 2;
            this.label_val.Text = "Value";
            this.label_val.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // ValueWithLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_val);
            this.Controls.Add(this.label_desc);
            this.Name = "ValueWithLabel";
            this.Size = new System.Drawing.Size(150, 28);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_desc;
        private System.Windows.Forms.Label label_val;
    }
}
