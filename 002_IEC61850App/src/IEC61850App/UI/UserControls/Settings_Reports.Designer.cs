namespace IEC61850App.UI.UserControls
{
    partial class Settings_Reports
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cb_reports_showUnused = new System.Windows.Forms.CheckBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listView_reports = new System.Windows.Forms.ListView();
            this.ch_logicalDevice = new System.Windows.Forms.ColumnHeader();
            this.ch_reportName = new System.Windows.Forms.ColumnHeader();
            this.ch_reportID = new System.Windows.Forms.ColumnHeader();
            this.ch_dataSet = new System.Windows.Forms.ColumnHeader();
            this.ch_confRev = new System.Windows.Forms.ColumnHeader();
            this.ch_bufTm = new System.Windows.Forms.ColumnHeader();
            this.ch_intgPd = new System.Windows.Forms.ColumnHeader();
            this.ch_trgOps = new System.Windows.Forms.ColumnHeader();
            this.ch_optFlds = new System.Windows.Forms.ColumnHeader();
            this.ch_rptType = new System.Windows.Forms.ColumnHeader();
            this.rcb_selectedSettings_control = new ReportControlBlockSettings();
            this.panel_buttons = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.ch_ld_num = new System.Windows.Forms.ColumnHeader();
            this.ch_ds_num = new System.Windows.Forms.ColumnHeader();
            this.ch_flags = new System.Windows.Forms.ColumnHeader();
            this.cb_addDbgFields = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cb_addDbgFields);
            this.groupBox1.Controls.Add(this.cb_reports_showUnused);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(964, 53);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Параметры отображения";
            // 
            // cb_reports_showUnused
            // 
            this.cb_reports_showUnused.AutoSize = true;
            this.cb_reports_showUnused.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_reports_showUnused.Location = new System.Drawing.Point(3, 16);
            this.cb_reports_showUnused.Name = "cb_reports_showUnused";
            this.cb_reports_showUnused.Size = new System.Drawing.Size(958, 17);
            this.cb_reports_showUnused.TabIndex = 2;
            this.cb_reports_showUnused.Text = "Показать параметры неактивных отчетов";
            this.cb_reports_showUnused.UseVisualStyleBackColor = true;
            this.cb_reports_showUnused.Visible = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 53);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listView_reports);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.rcb_selectedSettings_control);
            this.splitContainer1.Panel2.Controls.Add(this.panel_buttons);
            this.splitContainer1.Size = new System.Drawing.Size(964, 518);
            this.splitContainer1.SplitterDistance = 267;
            this.splitContainer1.TabIndex = 6;
            // 
            // listView_reports
            // 
            this.listView_reports.CheckBoxes = true;
            this.listView_reports.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_logicalDevice,
            this.ch_reportName,
            this.ch_reportID,
            this.ch_dataSet,
            this.ch_confRev,
            this.ch_bufTm,
            this.ch_intgPd,
            this.ch_trgOps,
            this.ch_optFlds,
            this.ch_rptType,
            this.ch_ld_num,
            this.ch_ds_num,
            this.ch_flags});
            this.listView_reports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_reports.FullRowSelect = true;
            this.listView_reports.GridLines = true;
            this.listView_reports.HideSelection = false;
            this.listView_reports.Location = new System.Drawing.Point(0, 0);
            this.listView_reports.MultiSelect = false;
            this.listView_reports.Name = "listView_reports";
            this.listView_reports.Size = new System.Drawing.Size(964, 267);
            this.listView_reports.TabIndex = 5;
            this.listView_reports.UseCompatibleStateImageBehavior = false;
            this.listView_reports.View = System.Windows.Forms.View.Details;
            this.listView_reports.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_reports_ItemChecked);
            this.listView_reports.SelectedIndexChanged += new System.EventHandler(this.listView_reports_SelectedIndexChanged);
            // 
            // ch_logicalDevice
            // 
            this.ch_logicalDevice.Text = "ЛУ (LDevice)";
            this.ch_logicalDevice.Width = 77;
            // 
            // ch_reportName
            // 
            this.ch_reportName.Text = "Имя (rcbName)";
            this.ch_reportName.Width = 90;
            // 
            // ch_reportID
            // 
            this.ch_reportID.Text = "ID отчета (rptID)";
            this.ch_reportID.Width = 220;
            // 
            // ch_dataSet
            // 
            this.ch_dataSet.Text = "Набор данных (DS)";
            this.ch_dataSet.Width = 150;
            // 
            // ch_confRev
            // 
            this.ch_confRev.Text = "confRev";
            // 
            // ch_bufTm
            // 
            this.ch_bufTm.Text = "bufTm";
            // 
            // ch_intgPd
            // 
            this.ch_intgPd.Text = "intgPd";
            // 
            // ch_trgOps
            // 
            this.ch_trgOps.Text = "trgOps";
            // 
            // ch_optFlds
            // 
            this.ch_optFlds.Text = "optFlds";
            this.ch_optFlds.Width = 100;
            // 
            // ch_rptType
            // 
            this.ch_rptType.Text = "Тип отчета";
            this.ch_rptType.Width = 80;
            // 
            // rcb_selectedSettings_control
            // 
            this.rcb_selectedSettings_control.Description = null;
            this.rcb_selectedSettings_control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcb_selectedSettings_control.Location = new System.Drawing.Point(0, 0);
            this.rcb_selectedSettings_control.Name = "rcb_selectedSettings_control";
            this.rcb_selectedSettings_control.Size = new System.Drawing.Size(964, 207);
            this.rcb_selectedSettings_control.TabIndex = 6;
            // 
            // panel_buttons
            // 
            this.panel_buttons.Controls.Add(this.button1);
            this.panel_buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_buttons.Location = new System.Drawing.Point(0, 207);
            this.panel_buttons.Name = "panel_buttons";
            this.panel_buttons.Size = new System.Drawing.Size(964, 40);
            this.panel_buttons.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(735, 6);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(226, 31);
            this.button1.TabIndex = 0;
            this.button1.Text = "Изменить параметры отчета";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ch_ld_num
            // 
            this.ch_ld_num.Text = "ld";
            this.ch_ld_num.Width = 1;
            // 
            // ch_ds_num
            // 
            this.ch_ds_num.Text = "ds";
            this.ch_ds_num.Width = 1;
            // 
            // ch_flags
            // 
            this.ch_flags.Text = "flags";
            this.ch_flags.Width = 1;
            // 
            // cb_addDbgFields
            // 
            this.cb_addDbgFields.AutoSize = true;
            this.cb_addDbgFields.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_addDbgFields.Location = new System.Drawing.Point(3, 33);
            this.cb_addDbgFields.Name = "cb_addDbgFields";
            this.cb_addDbgFields.Size = new System.Drawing.Size(958, 17);
            this.cb_addDbgFields.TabIndex = 3;
            this.cb_addDbgFields.Text = "Показать дополнительные поля";
            this.cb_addDbgFields.UseVisualStyleBackColor = true;
            this.cb_addDbgFields.CheckStateChanged += new System.EventHandler(this.cb_addDbgFields_CheckStateChanged);
            // 
            // Settings_Reports
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.groupBox1);
            this.Name = "Settings_Reports";
            this.Size = new System.Drawing.Size(964, 571);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel_buttons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cb_reports_showUnused;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView listView_reports;
        private System.Windows.Forms.ColumnHeader ch_logicalDevice;
        private System.Windows.Forms.ColumnHeader ch_reportName;
        private System.Windows.Forms.ColumnHeader ch_reportID;
        private System.Windows.Forms.ColumnHeader ch_dataSet;
        private System.Windows.Forms.ColumnHeader ch_confRev;
        private System.Windows.Forms.ColumnHeader ch_bufTm;
        private System.Windows.Forms.ColumnHeader ch_intgPd;
        private System.Windows.Forms.ColumnHeader ch_trgOps;
        private System.Windows.Forms.ColumnHeader ch_optFlds;
        private System.Windows.Forms.ColumnHeader ch_rptType;
        private ReportControlBlockSettings rcb_selectedSettings_control;
        private System.Windows.Forms.Panel panel_buttons;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox cb_addDbgFields;
        private System.Windows.Forms.ColumnHeader ch_ld_num;
        private System.Windows.Forms.ColumnHeader ch_ds_num;
        private System.Windows.Forms.ColumnHeader ch_flags;
    }
}
