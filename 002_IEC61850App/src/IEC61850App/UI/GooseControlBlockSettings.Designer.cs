namespace IEC61850App.UI
{
    partial class GooseControlBlockSettings
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный в конструкторе компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_VLAN = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nud_vid = new System.Windows.Forms.NumericUpDown();
            this.cb_cfi = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nud_pcp = new System.Windows.Forms.NumericUpDown();
            this.tb_GoID_publish = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tb_convRev = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.nud_appid_publish = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.mtb_dst_mac_publish = new System.Windows.Forms.MaskedTextBox();
            this.cb_publishing_en_on_start = new System.Windows.Forms.CheckBox();
            this.cb_use_vlan = new System.Windows.Forms.CheckBox();
            this.gb_trgOpt = new System.Windows.Forms.GroupBox();
            this.gb_ds_type = new System.Windows.Forms.GroupBox();
            this.rb_ds_objects = new System.Windows.Forms.RadioButton();
            this.rb_ds_attributes = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.cb_gcb_datset = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cb_addToModel = new System.Windows.Forms.CheckBox();
            this.gb_VLAN.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_vid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_pcp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_appid_publish)).BeginInit();
            this.gb_trgOpt.SuspendLayout();
            this.gb_ds_type.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_VLAN
            // 
            this.gb_VLAN.Controls.Add(this.label3);
            this.gb_VLAN.Controls.Add(this.nud_vid);
            this.gb_VLAN.Controls.Add(this.cb_cfi);
            this.gb_VLAN.Controls.Add(this.label2);
            this.gb_VLAN.Controls.Add(this.nud_pcp);
            this.gb_VLAN.Location = new System.Drawing.Point(398, 23);
            this.gb_VLAN.Name = "gb_VLAN";
            this.gb_VLAN.Size = new System.Drawing.Size(143, 97);
            this.gb_VLAN.TabIndex = 39;
            this.gb_VLAN.TabStop = false;
            this.gb_VLAN.Text = "VLAN:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 45);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(28, 13);
            this.label3.TabIndex = 44;
            this.label3.Text = "VID:";
            // 
            // nud_vid
            // 
            this.nud_vid.Location = new System.Drawing.Point(45, 43);
            this.nud_vid.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.nud_vid.Name = "nud_vid";
            this.nud_vid.Size = new System.Drawing.Size(92, 20);
            this.nud_vid.TabIndex = 43;
            // 
            // cb_cfi
            // 
            this.cb_cfi.AutoSize = true;
            this.cb_cfi.Location = new System.Drawing.Point(11, 69);
            this.cb_cfi.Name = "cb_cfi";
            this.cb_cfi.Size = new System.Drawing.Size(45, 17);
            this.cb_cfi.TabIndex = 20;
            this.cb_cfi.Text = "CFI ";
            this.cb_cfi.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 42;
            this.label2.Text = "PCP:";
            // 
            // nud_pcp
            // 
            this.nud_pcp.Location = new System.Drawing.Point(45, 19);
            this.nud_pcp.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.nud_pcp.Name = "nud_pcp";
            this.nud_pcp.Size = new System.Drawing.Size(92, 20);
            this.nud_pcp.TabIndex = 41;
            // 
            // tb_GoID_publish
            // 
            this.tb_GoID_publish.Location = new System.Drawing.Point(62, 126);
            this.tb_GoID_publish.Name = "tb_GoID_publish";
            this.tb_GoID_publish.Size = new System.Drawing.Size(272, 20);
            this.tb_GoID_publish.TabIndex = 36;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(24, 130);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(32, 13);
            this.label7.TabIndex = 33;
            this.label7.Text = "GoID";
            // 
            // tb_convRev
            // 
            this.tb_convRev.Location = new System.Drawing.Point(62, 37);
            this.tb_convRev.Name = "tb_convRev";
            this.tb_convRev.Size = new System.Drawing.Size(120, 20);
            this.tb_convRev.TabIndex = 28;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 27;
            this.label1.Text = "confRev";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(17, 92);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(39, 13);
            this.label11.TabIndex = 19;
            this.label11.Text = "APPID";
            // 
            // nud_appid_publish
            // 
            this.nud_appid_publish.Location = new System.Drawing.Point(62, 90);
            this.nud_appid_publish.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nud_appid_publish.Name = "nud_appid_publish";
            this.nud_appid_publish.Size = new System.Drawing.Size(120, 20);
            this.nud_appid_publish.TabIndex = 18;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 66);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 17;
            this.label4.Text = "DstMac";
            // 
            // mtb_dst_mac_publish
            // 
            this.mtb_dst_mac_publish.Location = new System.Drawing.Point(62, 64);
            this.mtb_dst_mac_publish.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.mtb_dst_mac_publish.Name = "mtb_dst_mac_publish";
            this.mtb_dst_mac_publish.Size = new System.Drawing.Size(120, 20);
            this.mtb_dst_mac_publish.TabIndex = 16;
            // 
            // cb_publishing_en_on_start
            // 
            this.cb_publishing_en_on_start.AutoSize = true;
            this.cb_publishing_en_on_start.Location = new System.Drawing.Point(6, 40);
            this.cb_publishing_en_on_start.Name = "cb_publishing_en_on_start";
            this.cb_publishing_en_on_start.Size = new System.Drawing.Size(196, 17);
            this.cb_publishing_en_on_start.TabIndex = 18;
            this.cb_publishing_en_on_start.Text = "Запустить на старте (GoEna=true)";
            this.cb_publishing_en_on_start.UseVisualStyleBackColor = true;
            // 
            // cb_use_vlan
            // 
            this.cb_use_vlan.AutoSize = true;
            this.cb_use_vlan.Location = new System.Drawing.Point(6, 63);
            this.cb_use_vlan.Name = "cb_use_vlan";
            this.cb_use_vlan.Size = new System.Drawing.Size(130, 17);
            this.cb_use_vlan.TabIndex = 19;
            this.cb_use_vlan.Text = "Использовать VLAN";
            this.cb_use_vlan.UseVisualStyleBackColor = true;
            // 
            // gb_trgOpt
            // 
            this.gb_trgOpt.Controls.Add(this.cb_addToModel);
            this.gb_trgOpt.Controls.Add(this.cb_use_vlan);
            this.gb_trgOpt.Controls.Add(this.cb_publishing_en_on_start);
            this.gb_trgOpt.Location = new System.Drawing.Point(188, 22);
            this.gb_trgOpt.Name = "gb_trgOpt";
            this.gb_trgOpt.Size = new System.Drawing.Size(204, 98);
            this.gb_trgOpt.TabIndex = 40;
            this.gb_trgOpt.TabStop = false;
            this.gb_trgOpt.Text = "Опции:";
            // 
            // gb_ds_type
            // 
            this.gb_ds_type.Controls.Add(this.rb_ds_objects);
            this.gb_ds_type.Controls.Add(this.rb_ds_attributes);
            this.gb_ds_type.Location = new System.Drawing.Point(547, 23);
            this.gb_ds_type.Name = "gb_ds_type";
            this.gb_ds_type.Size = new System.Drawing.Size(143, 97);
            this.gb_ds_type.TabIndex = 41;
            this.gb_ds_type.TabStop = false;
            this.gb_ds_type.Text = "DataSet Type:";
            // 
            // rb_ds_objects
            // 
            this.rb_ds_objects.AutoSize = true;
            this.rb_ds_objects.Location = new System.Drawing.Point(6, 45);
            this.rb_ds_objects.Name = "rb_ds_objects";
            this.rb_ds_objects.Size = new System.Drawing.Size(73, 17);
            this.rb_ds_objects.TabIndex = 1;
            this.rb_ds_objects.TabStop = true;
            this.rb_ds_objects.Text = "OBJECTS";
            this.rb_ds_objects.UseVisualStyleBackColor = true;
            // 
            // rb_ds_attributes
            // 
            this.rb_ds_attributes.AutoSize = true;
            this.rb_ds_attributes.Location = new System.Drawing.Point(6, 22);
            this.rb_ds_attributes.Name = "rb_ds_attributes";
            this.rb_ds_attributes.Size = new System.Drawing.Size(93, 17);
            this.rb_ds_attributes.TabIndex = 0;
            this.rb_ds_attributes.TabStop = true;
            this.rb_ds_attributes.Text = "ATTRIBUTES";
            this.rb_ds_attributes.UseVisualStyleBackColor = true;
            this.rb_ds_attributes.CheckedChanged += new System.EventHandler(this.rb_ds_attributes_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(348, 130);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 13);
            this.label5.TabIndex = 42;
            this.label5.Text = "DatSet";
            // 
            // cb_gcb_datset
            // 
            this.cb_gcb_datset.FormattingEnabled = true;
            this.cb_gcb_datset.Location = new System.Drawing.Point(395, 125);
            this.cb_gcb_datset.Name = "cb_gcb_datset";
            this.cb_gcb_datset.Size = new System.Drawing.Size(295, 21);
            this.cb_gcb_datset.TabIndex = 43;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cb_gcb_datset);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.tb_convRev);
            this.groupBox2.Controls.Add(this.gb_ds_type);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.tb_GoID_publish);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.mtb_dst_mac_publish);
            this.groupBox2.Controls.Add(this.gb_trgOpt);
            this.groupBox2.Controls.Add(this.nud_appid_publish);
            this.groupBox2.Controls.Add(this.gb_VLAN);
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(696, 162);
            this.groupBox2.TabIndex = 44;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "CB Name";
            // 
            // cb_addToModel
            // 
            this.cb_addToModel.AutoSize = true;
            this.cb_addToModel.Location = new System.Drawing.Point(6, 19);
            this.cb_addToModel.Name = "cb_addToModel";
            this.cb_addToModel.Size = new System.Drawing.Size(146, 17);
            this.cb_addToModel.TabIndex = 20;
            this.cb_addToModel.Text = "Включить в модель IED";
            this.cb_addToModel.UseVisualStyleBackColor = true;
            // 
            // GooseControlBlockSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Name = "GooseControlBlockSettings";
            this.Size = new System.Drawing.Size(702, 170);
            this.gb_VLAN.ResumeLayout(false);
            this.gb_VLAN.PerformLayout();
            this.nud_vid.EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_pcp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_appid_publish)).EndInit();
            this.gb_trgOpt.ResumeLayout(false);
            this.gb_trgOpt.PerformLayout();
            this.gb_ds_type.ResumeLayout(false);
            this.gb_ds_type.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gb_VLAN;
        private System.Windows.Forms.TextBox tb_GoID_publish;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tb_convRev;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown nud_appid_publish;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.MaskedTextBox mtb_dst_mac_publish;
        private System.Windows.Forms.CheckBox cb_publishing_en_on_start;
        private System.Windows.Forms.CheckBox cb_use_vlan;
        private System.Windows.Forms.GroupBox gb_trgOpt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nud_vid;
        private System.Windows.Forms.CheckBox cb_cfi;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nud_pcp;
        private System.Windows.Forms.GroupBox gb_ds_type;
        private System.Windows.Forms.RadioButton rb_ds_objects;
        private System.Windows.Forms.RadioButton rb_ds_attributes;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cb_gcb_datset;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cb_addToModel;
    }
}
