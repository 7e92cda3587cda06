namespace IEC61850App.UI
{
    partial class SubscriptionControl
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
            this.gb_goose_subsc = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.b_add_sygn = new System.Windows.Forms.Button();
            this.cb_active_lvl_count = new System.Windows.Forms.ComboBox();
            this.l_activelvlCount = new System.Windows.Forms.Label();
            this.cb_cmd = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cb_quality = new System.Windows.Forms.ComboBox();
            this.l_quality = new System.Windows.Forms.Label();
            this.cb_signal = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_gocbref = new System.Windows.Forms.ComboBox();
            this.l_GCB = new System.Windows.Forms.Label();
            this.cb_ldevice = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lb_details = new System.Windows.Forms.ListBox();
            this.l_details = new System.Windows.Forms.Label();
            this.lb_sub = new System.Windows.Forms.ListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.gb_goose_subsc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).BeginInit();
            this.splitContainer6.Panel1.SuspendLayout();
            this.splitContainer6.Panel2.SuspendLayout();
            this.splitContainer6.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_goose_subsc
            // 
            this.gb_goose_subsc.Controls.Add(this.splitContainer1);
            this.gb_goose_subsc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_goose_subsc.Location = new System.Drawing.Point(0, 0);
            this.gb_goose_subsc.Name = "gb_goose_subsc";
            this.gb_goose_subsc.Size = new System.Drawing.Size(850, 432);
            this.gb_goose_subsc.TabIndex = 1;
            this.gb_goose_subsc.TabStop = false;
            this.gb_goose_subsc.Text = "GOOSESubscr";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 16);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer6);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lb_sub);
            this.splitContainer1.Panel2.Controls.Add(this.label5);
            this.splitContainer1.Size = new System.Drawing.Size(844, 413);
            this.splitContainer1.SplitterDistance = 296;
            this.splitContainer1.TabIndex = 6;
            // 
            // splitContainer6
            // 
            this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer6.Location = new System.Drawing.Point(0, 0);
            this.splitContainer6.Name = "splitContainer6";
            // 
            // splitContainer6.Panel1
            // 
            this.splitContainer6.Panel1.Controls.Add(this.b_add_sygn);
            this.splitContainer6.Panel1.Controls.Add(this.cb_active_lvl_count);
            this.splitContainer6.Panel1.Controls.Add(this.l_activelvlCount);
            this.splitContainer6.Panel1.Controls.Add(this.cb_cmd);
            this.splitContainer6.Panel1.Controls.Add(this.label1);
            this.splitContainer6.Panel1.Controls.Add(this.cb_quality);
            this.splitContainer6.Panel1.Controls.Add(this.l_quality);
            this.splitContainer6.Panel1.Controls.Add(this.cb_signal);
            this.splitContainer6.Panel1.Controls.Add(this.label2);
            this.splitContainer6.Panel1.Controls.Add(this.cb_gocbref);
            this.splitContainer6.Panel1.Controls.Add(this.l_GCB);
            this.splitContainer6.Panel1.Controls.Add(this.cb_ldevice);
            this.splitContainer6.Panel1.Controls.Add(this.label3);
            // 
            // splitContainer6.Panel2
            // 
            this.splitContainer6.Panel2.Controls.Add(this.lb_details);
            this.splitContainer6.Panel2.Controls.Add(this.l_details);
            this.splitContainer6.Size = new System.Drawing.Size(844, 296);
            this.splitContainer6.SplitterDistance = 377;
            this.splitContainer6.TabIndex = 17;
            // 
            // b_add_sygn
            // 
            this.b_add_sygn.Dock = System.Windows.Forms.DockStyle.Top;
            this.b_add_sygn.Location = new System.Drawing.Point(0, 204);
            this.b_add_sygn.Name = "b_add_sygn";
            this.b_add_sygn.Size = new System.Drawing.Size(377, 21);
            this.b_add_sygn.TabIndex = 53;
            this.b_add_sygn.Text = "Добавить";
            this.b_add_sygn.UseVisualStyleBackColor = true;
            this.b_add_sygn.Click += new System.EventHandler(this.b_add_sign_Click);
            // 
            // cb_active_lvl_count
            // 
            this.cb_active_lvl_count.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_active_lvl_count.FormattingEnabled = true;
            this.cb_active_lvl_count.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7"});
            this.cb_active_lvl_count.Location = new System.Drawing.Point(0, 183);
            this.cb_active_lvl_count.Name = "cb_active_lvl_count";
            this.cb_active_lvl_count.Size = new System.Drawing.Size(377, 21);
            this.cb_active_lvl_count.TabIndex = 60;
            this.cb_active_lvl_count.Text = "1";
            this.cb_active_lvl_count.Visible = false;
            // 
            // l_activelvlCount
            // 
            this.l_activelvlCount.AutoSize = true;
            this.l_activelvlCount.Dock = System.Windows.Forms.DockStyle.Top;
            this.l_activelvlCount.Location = new System.Drawing.Point(0, 170);
            this.l_activelvlCount.Name = "l_activelvlCount";
            this.l_activelvlCount.Size = new System.Drawing.Size(77, 13);
            this.l_activelvlCount.TabIndex = 61;
            this.l_activelvlCount.Text = "activelvlCount:";
            this.l_activelvlCount.Visible = false;
            // 
            // cb_cmd
            // 
            this.cb_cmd.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_cmd.FormattingEnabled = true;
            this.cb_cmd.Location = new System.Drawing.Point(0, 149);
            this.cb_cmd.Name = "cb_cmd";
            this.cb_cmd.Size = new System.Drawing.Size(377, 21);
            this.cb_cmd.TabIndex = 54;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 136);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 55;
            this.label1.Text = "Команда ПА:";
            // 
            // cb_quality
            // 
            this.cb_quality.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_quality.FormattingEnabled = true;
            this.cb_quality.Location = new System.Drawing.Point(0, 115);
            this.cb_quality.Name = "cb_quality";
            this.cb_quality.Size = new System.Drawing.Size(377, 21);
            this.cb_quality.TabIndex = 58;
            // 
            // l_quality
            // 
            this.l_quality.AutoSize = true;
            this.l_quality.Dock = System.Windows.Forms.DockStyle.Top;
            this.l_quality.Location = new System.Drawing.Point(0, 102);
            this.l_quality.Name = "l_quality";
            this.l_quality.Size = new System.Drawing.Size(114, 13);
            this.l_quality.TabIndex = 59;
            this.l_quality.Text = "Описатель качества:";
            // 
            // cb_signal
            // 
            this.cb_signal.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_signal.FormattingEnabled = true;
            this.cb_signal.Location = new System.Drawing.Point(0, 81);
            this.cb_signal.Name = "cb_signal";
            this.cb_signal.Size = new System.Drawing.Size(377, 21);
            this.cb_signal.TabIndex = 51;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(0, 68);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 52;
            this.label2.Text = "Сигнал:";
            // 
            // cb_gocbref
            // 
            this.cb_gocbref.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_gocbref.FormattingEnabled = true;
            this.cb_gocbref.Location = new System.Drawing.Point(0, 47);
            this.cb_gocbref.Name = "cb_gocbref";
            this.cb_gocbref.Size = new System.Drawing.Size(377, 21);
            this.cb_gocbref.TabIndex = 49;
            // 
            // l_GCB
            // 
            this.l_GCB.AutoSize = true;
            this.l_GCB.Dock = System.Windows.Forms.DockStyle.Top;
            this.l_GCB.Location = new System.Drawing.Point(0, 34);
            this.l_GCB.Name = "l_GCB";
            this.l_GCB.Size = new System.Drawing.Size(38, 13);
            this.l_GCB.TabIndex = 50;
            this.l_GCB.Text = "GoCB:";
            // 
            // cb_ldevice
            // 
            this.cb_ldevice.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_ldevice.FormattingEnabled = true;
            this.cb_ldevice.Location = new System.Drawing.Point(0, 13);
            this.cb_ldevice.Name = "cb_ldevice";
            this.cb_ldevice.Size = new System.Drawing.Size(377, 21);
            this.cb_ldevice.TabIndex = 56;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 57;
            this.label3.Text = "LDevice:";
            // 
            // lb_details
            // 
            this.lb_details.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_details.FormattingEnabled = true;
            this.lb_details.Location = new System.Drawing.Point(0, 13);
            this.lb_details.Name = "lb_details";
            this.lb_details.Size = new System.Drawing.Size(463, 283);
            this.lb_details.TabIndex = 5;
            // 
            // l_details
            // 
            this.l_details.AutoSize = true;
            this.l_details.Dock = System.Windows.Forms.DockStyle.Top;
            this.l_details.Location = new System.Drawing.Point(0, 0);
            this.l_details.Name = "l_details";
            this.l_details.Size = new System.Drawing.Size(77, 13);
            this.l_details.TabIndex = 10;
            this.l_details.Text = "Подробности:";
            // 
            // lb_sub
            // 
            this.lb_sub.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_sub.FormattingEnabled = true;
            this.lb_sub.Location = new System.Drawing.Point(0, 13);
            this.lb_sub.Name = "lb_sub";
            this.lb_sub.Size = new System.Drawing.Size(844, 100);
            this.lb_sub.TabIndex = 6;
            this.lb_sub.DoubleClick += new System.EventHandler(this.lb_sub_DoubleClick);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Top;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(73, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Subscriptions:";
            // 
            // SubscriptionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gb_goose_subsc);
            this.Name = "SubscriptionControl";
            this.Size = new System.Drawing.Size(850, 432);
            this.gb_goose_subsc.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer6.Panel1.ResumeLayout(false);
            this.splitContainer6.Panel1.PerformLayout();
            this.splitContainer6.Panel2.ResumeLayout(false);
            this.splitContainer6.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).EndInit();
            this.splitContainer6.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tc_goose_subsc;
        private System.Windows.Forms.TabControl tc_61850_main;
        private System.Windows.Forms.TabPage tp_subscr;
        private System.Windows.Forms.TabPage tp_settings;
        private System.Windows.Forms.ToolStripTextBox ts_ip_addr;
        private System.Windows.Forms.ToolStripMenuItem ts_connect;
        private System.Windows.Forms.Panel Panel1;
        private System.Windows.Forms.Panel Panel2;
        private System.Windows.Forms.SplitContainer split_con_goose_subscr_details;
        private System.Windows.Forms.SplitContainer split_con_subscription;
        private System.Windows.Forms.GroupBox gb_goose_subsc;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListBox lb_sub;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.SplitContainer splitContainer6;
        private System.Windows.Forms.Button b_add_sygn;
        private System.Windows.Forms.ComboBox cb_cmd;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cb_signal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cb_gocbref;
        private System.Windows.Forms.Label l_GCB;
        private System.Windows.Forms.ComboBox cb_ldevice;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListBox lb_details;
        private System.Windows.Forms.Label l_details;
        private System.Windows.Forms.ComboBox cb_quality;
        private System.Windows.Forms.Label l_quality;
        private System.Windows.Forms.ComboBox cb_active_lvl_count;
        private System.Windows.Forms.Label l_activelvlCount;
    }
}
