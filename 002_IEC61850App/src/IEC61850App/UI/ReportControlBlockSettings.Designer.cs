namespace IEC61850App.UI
{
    partial class ReportControlBlockSettings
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.cb_used = new System.Windows.Forms.CheckBox();
            this.b_change_rcb_size = new System.Windows.Forms.Button();
            this.cb_rcb_ldevice = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cb_rcb_dataset = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gb_rep_type = new System.Windows.Forms.GroupBox();
            this.rb_rep_type_UNBUFFERED = new System.Windows.Forms.RadioButton();
            this.rb_rep_type_BUFFERED = new System.Windows.Forms.RadioButton();
            this.gb_startConditions = new System.Windows.Forms.GroupBox();
            this.ds_type_OBJECTS = new System.Windows.Forms.RadioButton();
            this.ds_type_ATTRIBUTES = new System.Windows.Forms.RadioButton();
            this.gb_trgOpt = new System.Windows.Forms.GroupBox();
            this.cb_GI = new System.Windows.Forms.CheckBox();
            this.cb_INTEGRITY = new System.Windows.Forms.CheckBox();
            this.cb_DATA_UPDATE = new System.Windows.Forms.CheckBox();
            this.cb_QUALITY_CHANGED = new System.Windows.Forms.CheckBox();
            this.cb_DATA_CHANGED = new System.Windows.Forms.CheckBox();
            this.gb_optFlds = new System.Windows.Forms.GroupBox();
            this.cb_CONF_REV = new System.Windows.Forms.CheckBox();
            this.cb_ENTRY_ID = new System.Windows.Forms.CheckBox();
            this.cb_BUFFER_OVERFLOW = new System.Windows.Forms.CheckBox();
            this.cb_DATA_REFERENCE = new System.Windows.Forms.CheckBox();
            this.cb_DATA_SET = new System.Windows.Forms.CheckBox();
            this.cb_REASON_FOR_INCLUSION = new System.Windows.Forms.CheckBox();
            this.cb_TIME_STAMP = new System.Windows.Forms.CheckBox();
            this.cb_SEQ_NUM = new System.Windows.Forms.CheckBox();
            this.l_desc = new System.Windows.Forms.Label();
            this.tb_rptID = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tb_rcb_name = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tb_IntgPd = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_bufTm = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_convRev = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.gb_rep_type.SuspendLayout();
            this.gb_startConditions.SuspendLayout();
            this.gb_trgOpt.SuspendLayout();
            this.gb_optFlds.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cb_used);
            this.panel1.Controls.Add(this.b_change_rcb_size);
            this.panel1.Controls.Add(this.cb_rcb_ldevice);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.cb_rcb_dataset);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.gb_rep_type);
            this.panel1.Controls.Add(this.gb_startConditions);
            this.panel1.Controls.Add(this.gb_trgOpt);
            this.panel1.Controls.Add(this.gb_optFlds);
            this.panel1.Controls.Add(this.l_desc);
            this.panel1.Controls.Add(this.tb_rptID);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.tb_rcb_name);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.tb_IntgPd);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.tb_bufTm);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.tb_convRev);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(927, 212);
            this.panel1.TabIndex = 0;
            // 
            // cb_used
            // 
            this.cb_used.AutoSize = true;
            this.cb_used.Location = new System.Drawing.Point(208, 178);
            this.cb_used.Name = "cb_used";
            this.cb_used.Size = new System.Drawing.Size(125, 17);
            this.cb_used.TabIndex = 32;
            this.cb_used.Text = "Включить в модель";
            this.cb_used.UseVisualStyleBackColor = true;
            // 
            // b_change_rcb_size
            // 
            this.b_change_rcb_size.Location = new System.Drawing.Point(872, 9);
            this.b_change_rcb_size.Name = "b_change_rcb_size";
            this.b_change_rcb_size.Size = new System.Drawing.Size(42, 23);
            this.b_change_rcb_size.TabIndex = 31;
            this.b_change_rcb_size.Text = "-";
            this.b_change_rcb_size.UseVisualStyleBackColor = true;
            this.b_change_rcb_size.Click += new System.EventHandler(this.b_change_rcb_size_Click);
            // 
            // cb_rcb_ldevice
            // 
            this.cb_rcb_ldevice.FormattingEnabled = true;
            this.cb_rcb_ldevice.Items.AddRange(new object[] {
            "SYS",
            "RX01",
            "TX01",
            "CMT01"});
            this.cb_rcb_ldevice.Location = new System.Drawing.Point(73, 47);
            this.cb_rcb_ldevice.Name = "cb_rcb_ldevice";
            this.cb_rcb_ldevice.Size = new System.Drawing.Size(100, 21);
            this.cb_rcb_ldevice.TabIndex = 30;
            this.cb_rcb_ldevice.Text = "SYS";
            this.cb_rcb_ldevice.TextUpdate += new System.EventHandler(this.cb_rcb_ldevice_TextUpdate);
            this.cb_rcb_ldevice.TextChanged += new System.EventHandler(this.cb_rcb_ldevice_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(21, 50);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 13);
            this.label5.TabIndex = 29;
            this.label5.Text = "LDevice";
            // 
            // cb_rcb_dataset
            // 
            this.cb_rcb_dataset.FormattingEnabled = true;
            this.cb_rcb_dataset.Location = new System.Drawing.Point(73, 151);
            this.cb_rcb_dataset.Name = "cb_rcb_dataset";
            this.cb_rcb_dataset.Size = new System.Drawing.Size(260, 21);
            this.cb_rcb_dataset.TabIndex = 28;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 154);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(46, 13);
            this.label4.TabIndex = 27;
            this.label4.Text = "DataSet";
            // 
            // gb_rep_type
            // 
            this.gb_rep_type.Controls.Add(this.rb_rep_type_UNBUFFERED);
            this.gb_rep_type.Controls.Add(this.rb_rep_type_BUFFERED);
            this.gb_rep_type.Location = new System.Drawing.Point(803, 50);
            this.gb_rep_type.Name = "gb_rep_type";
            this.gb_rep_type.Size = new System.Drawing.Size(115, 72);
            this.gb_rep_type.TabIndex = 26;
            this.gb_rep_type.TabStop = false;
            this.gb_rep_type.Text = "Report type";
            // 
            // rb_rep_type_UNBUFFERED
            // 
            this.rb_rep_type_UNBUFFERED.AutoSize = true;
            this.rb_rep_type_UNBUFFERED.Dock = System.Windows.Forms.DockStyle.Top;
            this.rb_rep_type_UNBUFFERED.Location = new System.Drawing.Point(3, 33);
            this.rb_rep_type_UNBUFFERED.Name = "rb_rep_type_UNBUFFERED";
            this.rb_rep_type_UNBUFFERED.Size = new System.Drawing.Size(109, 17);
            this.rb_rep_type_UNBUFFERED.TabIndex = 20;
            this.rb_rep_type_UNBUFFERED.Text = "UNBUFFERED";
            this.rb_rep_type_UNBUFFERED.UseVisualStyleBackColor = true;
            // 
            // rb_rep_type_BUFFERED
            // 
            this.rb_rep_type_BUFFERED.AutoSize = true;
            this.rb_rep_type_BUFFERED.Checked = true;
            this.rb_rep_type_BUFFERED.Dock = System.Windows.Forms.DockStyle.Top;
            this.rb_rep_type_BUFFERED.Location = new System.Drawing.Point(3, 16);
            this.rb_rep_type_BUFFERED.Name = "rb_rep_type_BUFFERED";
            this.rb_rep_type_BUFFERED.Size = new System.Drawing.Size(109, 17);
            this.rb_rep_type_BUFFERED.TabIndex = 19;
            this.rb_rep_type_BUFFERED.TabStop = true;
            this.rb_rep_type_BUFFERED.Text = "BUFFERED";
            this.rb_rep_type_BUFFERED.UseVisualStyleBackColor = true;
            // 
            // gb_startConditions
            // 
            this.gb_startConditions.Controls.Add(this.ds_type_OBJECTS);
            this.gb_startConditions.Controls.Add(this.ds_type_ATTRIBUTES);
            this.gb_startConditions.Location = new System.Drawing.Point(806, 128);
            this.gb_startConditions.Name = "gb_startConditions";
            this.gb_startConditions.Size = new System.Drawing.Size(112, 72);
            this.gb_startConditions.TabIndex = 25;
            this.gb_startConditions.TabStop = false;
            this.gb_startConditions.Text = "DataSet Type";
            this.gb_startConditions.Visible = false;
            // 
            // ds_type_OBJECTS
            // 
            this.ds_type_OBJECTS.AutoSize = true;
            this.ds_type_OBJECTS.Dock = System.Windows.Forms.DockStyle.Top;
            this.ds_type_OBJECTS.Location = new System.Drawing.Point(3, 33);
            this.ds_type_OBJECTS.Name = "ds_type_OBJECTS";
            this.ds_type_OBJECTS.Size = new System.Drawing.Size(106, 17);
            this.ds_type_OBJECTS.TabIndex = 21;
            this.ds_type_OBJECTS.Text = "OBJECTS";
            this.ds_type_OBJECTS.UseVisualStyleBackColor = true;
            // 
            // ds_type_ATTRIBUTES
            // 
            this.ds_type_ATTRIBUTES.AutoSize = true;
            this.ds_type_ATTRIBUTES.Checked = true;
            this.ds_type_ATTRIBUTES.Dock = System.Windows.Forms.DockStyle.Top;
            this.ds_type_ATTRIBUTES.Location = new System.Drawing.Point(3, 16);
            this.ds_type_ATTRIBUTES.Name = "ds_type_ATTRIBUTES";
            this.ds_type_ATTRIBUTES.Size = new System.Drawing.Size(106, 17);
            this.ds_type_ATTRIBUTES.TabIndex = 20;
            this.ds_type_ATTRIBUTES.TabStop = true;
            this.ds_type_ATTRIBUTES.Text = "ATTRIBUTES";
            this.ds_type_ATTRIBUTES.UseVisualStyleBackColor = true;
            // 
            // gb_trgOpt
            // 
            this.gb_trgOpt.Controls.Add(this.cb_GI);
            this.gb_trgOpt.Controls.Add(this.cb_INTEGRITY);
            this.gb_trgOpt.Controls.Add(this.cb_DATA_UPDATE);
            this.gb_trgOpt.Controls.Add(this.cb_QUALITY_CHANGED);
            this.gb_trgOpt.Controls.Add(this.cb_DATA_CHANGED);
            this.gb_trgOpt.Location = new System.Drawing.Point(339, 47);
            this.gb_trgOpt.Name = "gb_trgOpt";
            this.gb_trgOpt.Size = new System.Drawing.Size(146, 153);
            this.gb_trgOpt.TabIndex = 25;
            this.gb_trgOpt.TabStop = false;
            this.gb_trgOpt.Text = "Trigger Options";
            // 
            // cb_GI
            // 
            this.cb_GI.AutoSize = true;
            this.cb_GI.Location = new System.Drawing.Point(8, 121);
            this.cb_GI.Name = "cb_GI";
            this.cb_GI.Size = new System.Drawing.Size(37, 17);
            this.cb_GI.TabIndex = 22;
            this.cb_GI.Text = "GI";
            this.cb_GI.UseVisualStyleBackColor = true;
            // 
            // cb_INTEGRITY
            // 
            this.cb_INTEGRITY.AutoSize = true;
            this.cb_INTEGRITY.Location = new System.Drawing.Point(8, 98);
            this.cb_INTEGRITY.Name = "cb_INTEGRITY";
            this.cb_INTEGRITY.Size = new System.Drawing.Size(84, 17);
            this.cb_INTEGRITY.TabIndex = 21;
            this.cb_INTEGRITY.Text = "INTEGRITY";
            this.cb_INTEGRITY.UseVisualStyleBackColor = true;
            // 
            // cb_DATA_UPDATE
            // 
            this.cb_DATA_UPDATE.AutoSize = true;
            this.cb_DATA_UPDATE.Enabled = false;
            this.cb_DATA_UPDATE.Location = new System.Drawing.Point(8, 75);
            this.cb_DATA_UPDATE.Name = "cb_DATA_UPDATE";
            this.cb_DATA_UPDATE.Size = new System.Drawing.Size(105, 17);
            this.cb_DATA_UPDATE.TabIndex = 20;
            this.cb_DATA_UPDATE.Text = "DATA_UPDATE";
            this.cb_DATA_UPDATE.UseVisualStyleBackColor = true;
            // 
            // cb_QUALITY_CHANGED
            // 
            this.cb_QUALITY_CHANGED.AutoSize = true;
            this.cb_QUALITY_CHANGED.Location = new System.Drawing.Point(8, 52);
            this.cb_QUALITY_CHANGED.Name = "cb_QUALITY_CHANGED";
            this.cb_QUALITY_CHANGED.Size = new System.Drawing.Size(131, 17);
            this.cb_QUALITY_CHANGED.TabIndex = 19;
            this.cb_QUALITY_CHANGED.Text = "QUALITY_CHANGED";
            this.cb_QUALITY_CHANGED.UseVisualStyleBackColor = true;
            // 
            // cb_DATA_CHANGED
            // 
            this.cb_DATA_CHANGED.AutoSize = true;
            this.cb_DATA_CHANGED.Location = new System.Drawing.Point(8, 29);
            this.cb_DATA_CHANGED.Name = "cb_DATA_CHANGED";
            this.cb_DATA_CHANGED.Size = new System.Drawing.Size(114, 17);
            this.cb_DATA_CHANGED.TabIndex = 18;
            this.cb_DATA_CHANGED.Text = "DATA_CHANGED";
            this.cb_DATA_CHANGED.UseVisualStyleBackColor = true;
            // 
            // gb_optFlds
            // 
            this.gb_optFlds.Controls.Add(this.cb_CONF_REV);
            this.gb_optFlds.Controls.Add(this.cb_ENTRY_ID);
            this.gb_optFlds.Controls.Add(this.cb_BUFFER_OVERFLOW);
            this.gb_optFlds.Controls.Add(this.cb_DATA_REFERENCE);
            this.gb_optFlds.Controls.Add(this.cb_DATA_SET);
            this.gb_optFlds.Controls.Add(this.cb_REASON_FOR_INCLUSION);
            this.gb_optFlds.Controls.Add(this.cb_TIME_STAMP);
            this.gb_optFlds.Controls.Add(this.cb_SEQ_NUM);
            this.gb_optFlds.Location = new System.Drawing.Point(491, 47);
            this.gb_optFlds.Name = "gb_optFlds";
            this.gb_optFlds.Size = new System.Drawing.Size(305, 153);
            this.gb_optFlds.TabIndex = 17;
            this.gb_optFlds.TabStop = false;
            this.gb_optFlds.Text = "optFlds";
            // 
            // cb_CONF_REV
            // 
            this.cb_CONF_REV.AutoSize = true;
            this.cb_CONF_REV.Location = new System.Drawing.Point(168, 98);
            this.cb_CONF_REV.Name = "cb_CONF_REV";
            this.cb_CONF_REV.Size = new System.Drawing.Size(83, 17);
            this.cb_CONF_REV.TabIndex = 25;
            this.cb_CONF_REV.Text = "CONF_REV";
            this.cb_CONF_REV.UseVisualStyleBackColor = true;
            // 
            // cb_ENTRY_ID
            // 
            this.cb_ENTRY_ID.AutoSize = true;
            this.cb_ENTRY_ID.Location = new System.Drawing.Point(168, 75);
            this.cb_ENTRY_ID.Name = "cb_ENTRY_ID";
            this.cb_ENTRY_ID.Size = new System.Drawing.Size(80, 17);
            this.cb_ENTRY_ID.TabIndex = 24;
            this.cb_ENTRY_ID.Text = "ENTRY_ID";
            this.cb_ENTRY_ID.UseVisualStyleBackColor = true;
            // 
            // cb_BUFFER_OVERFLOW
            // 
            this.cb_BUFFER_OVERFLOW.AutoSize = true;
            this.cb_BUFFER_OVERFLOW.Location = new System.Drawing.Point(168, 29);
            this.cb_BUFFER_OVERFLOW.Name = "cb_BUFFER_OVERFLOW";
            this.cb_BUFFER_OVERFLOW.Size = new System.Drawing.Size(135, 17);
            this.cb_BUFFER_OVERFLOW.TabIndex = 23;
            this.cb_BUFFER_OVERFLOW.Text = "BUFFER_OVERFLOW";
            this.cb_BUFFER_OVERFLOW.UseVisualStyleBackColor = true;
            // 
            // cb_DATA_REFERENCE
            // 
            this.cb_DATA_REFERENCE.AutoSize = true;
            this.cb_DATA_REFERENCE.Location = new System.Drawing.Point(168, 52);
            this.cb_DATA_REFERENCE.Name = "cb_DATA_REFERENCE";
            this.cb_DATA_REFERENCE.Size = new System.Drawing.Size(126, 17);
            this.cb_DATA_REFERENCE.TabIndex = 22;
            this.cb_DATA_REFERENCE.Text = "DATA_REFERENCE";
            this.cb_DATA_REFERENCE.UseVisualStyleBackColor = true;
            // 
            // cb_DATA_SET
            // 
            this.cb_DATA_SET.AutoSize = true;
            this.cb_DATA_SET.Location = new System.Drawing.Point(8, 75);
            this.cb_DATA_SET.Name = "cb_DATA_SET";
            this.cb_DATA_SET.Size = new System.Drawing.Size(82, 17);
            this.cb_DATA_SET.TabIndex = 21;
            this.cb_DATA_SET.Text = "DATA_SET";
            this.cb_DATA_SET.UseVisualStyleBackColor = true;
            // 
            // cb_REASON_FOR_INCLUSION
            // 
            this.cb_REASON_FOR_INCLUSION.AutoSize = true;
            this.cb_REASON_FOR_INCLUSION.Location = new System.Drawing.Point(8, 98);
            this.cb_REASON_FOR_INCLUSION.Name = "cb_REASON_FOR_INCLUSION";
            this.cb_REASON_FOR_INCLUSION.Size = new System.Drawing.Size(163, 17);
            this.cb_REASON_FOR_INCLUSION.TabIndex = 20;
            this.cb_REASON_FOR_INCLUSION.Text = "REASON_FOR_INCLUSION";
            this.cb_REASON_FOR_INCLUSION.UseVisualStyleBackColor = true;
            // 
            // cb_TIME_STAMP
            // 
            this.cb_TIME_STAMP.AutoSize = true;
            this.cb_TIME_STAMP.Location = new System.Drawing.Point(8, 52);
            this.cb_TIME_STAMP.Name = "cb_TIME_STAMP";
            this.cb_TIME_STAMP.Size = new System.Drawing.Size(95, 17);
            this.cb_TIME_STAMP.TabIndex = 19;
            this.cb_TIME_STAMP.Text = "TIME_STAMP";
            this.cb_TIME_STAMP.UseVisualStyleBackColor = true;
            // 
            // cb_SEQ_NUM
            // 
            this.cb_SEQ_NUM.AutoSize = true;
            this.cb_SEQ_NUM.Location = new System.Drawing.Point(8, 29);
            this.cb_SEQ_NUM.Name = "cb_SEQ_NUM";
            this.cb_SEQ_NUM.Size = new System.Drawing.Size(79, 17);
            this.cb_SEQ_NUM.TabIndex = 18;
            this.cb_SEQ_NUM.Text = "SEQ_NUM";
            this.cb_SEQ_NUM.UseVisualStyleBackColor = true;
            // 
            // l_desc
            // 
            this.l_desc.AutoSize = true;
            this.l_desc.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.l_desc.Location = new System.Drawing.Point(3, 5);
            this.l_desc.Name = "l_desc";
            this.l_desc.Size = new System.Drawing.Size(110, 25);
            this.l_desc.TabIndex = 16;
            this.l_desc.Text = "CB Name";
            // 
            // tb_rptID
            // 
            this.tb_rptID.Location = new System.Drawing.Point(73, 125);
            this.tb_rptID.Name = "tb_rptID";
            this.tb_rptID.Size = new System.Drawing.Size(260, 20);
            this.tb_rptID.TabIndex = 15;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(17, 102);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(50, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "rcbName";
            // 
            // tb_rcb_name
            // 
            this.tb_rcb_name.Location = new System.Drawing.Point(73, 99);
            this.tb_rcb_name.Name = "tb_rcb_name";
            this.tb_rcb_name.Size = new System.Drawing.Size(260, 20);
            this.tb_rcb_name.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(37, 128);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(30, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "rptID";
            // 
            // tb_IntgPd
            // 
            this.tb_IntgPd.Location = new System.Drawing.Point(233, 73);
            this.tb_IntgPd.Name = "tb_IntgPd";
            this.tb_IntgPd.Size = new System.Drawing.Size(100, 20);
            this.tb_IntgPd.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(179, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "intgPd";
            // 
            // tb_bufTm
            // 
            this.tb_bufTm.Location = new System.Drawing.Point(73, 73);
            this.tb_bufTm.Name = "tb_bufTm";
            this.tb_bufTm.Size = new System.Drawing.Size(100, 20);
            this.tb_bufTm.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "bufTm";
            // 
            // tb_convRev
            // 
            this.tb_convRev.Location = new System.Drawing.Point(233, 47);
            this.tb_convRev.Name = "tb_convRev";
            this.tb_convRev.Size = new System.Drawing.Size(100, 20);
            this.tb_convRev.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(179, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "confRev";
            // 
            // ReportControlBlockSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ReportControlBlockSettings";
            this.Size = new System.Drawing.Size(930, 215);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gb_rep_type.ResumeLayout(false);
            this.gb_rep_type.PerformLayout();
            this.gb_startConditions.ResumeLayout(false);
            this.gb_startConditions.PerformLayout();
            this.gb_trgOpt.ResumeLayout(false);
            this.gb_trgOpt.PerformLayout();
            this.gb_optFlds.ResumeLayout(false);
            this.gb_optFlds.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tb_bufTm;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tb_convRev;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label l_desc;
        private System.Windows.Forms.TextBox tb_rptID;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tb_rcb_name;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tb_IntgPd;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox gb_startConditions;
        private System.Windows.Forms.GroupBox gb_trgOpt;
        private System.Windows.Forms.CheckBox cb_GI;
        private System.Windows.Forms.CheckBox cb_INTEGRITY;
        private System.Windows.Forms.CheckBox cb_DATA_UPDATE;
        private System.Windows.Forms.CheckBox cb_QUALITY_CHANGED;
        private System.Windows.Forms.CheckBox cb_DATA_CHANGED;
        private System.Windows.Forms.GroupBox gb_optFlds;
        private System.Windows.Forms.CheckBox cb_CONF_REV;
        private System.Windows.Forms.CheckBox cb_ENTRY_ID;
        private System.Windows.Forms.CheckBox cb_BUFFER_OVERFLOW;
        private System.Windows.Forms.CheckBox cb_DATA_REFERENCE;
        private System.Windows.Forms.CheckBox cb_DATA_SET;
        private System.Windows.Forms.CheckBox cb_REASON_FOR_INCLUSION;
        private System.Windows.Forms.CheckBox cb_TIME_STAMP;
        private System.Windows.Forms.CheckBox cb_SEQ_NUM;
        private System.Windows.Forms.GroupBox gb_rep_type;
        private System.Windows.Forms.RadioButton rb_rep_type_UNBUFFERED;
        private System.Windows.Forms.RadioButton rb_rep_type_BUFFERED;
        private System.Windows.Forms.RadioButton ds_type_OBJECTS;
        private System.Windows.Forms.RadioButton ds_type_ATTRIBUTES;
        private System.Windows.Forms.ComboBox cb_rcb_dataset;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cb_rcb_ldevice;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button b_change_rcb_size;
        private System.Windows.Forms.CheckBox cb_used;
    }
}
