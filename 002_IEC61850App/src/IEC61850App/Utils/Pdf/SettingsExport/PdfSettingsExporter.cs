/*
 * Builds a portrait A4 PDF of device settings for the master and slave blocks, then reopens it to
 * stamp page numbers. ExportDeviceSettings first uses BlockInfoReady to decide for each block
 * whether its settings are available, asking the user when they are not. The results go into
 * masterStatus and slaveStatus, which AddTables and the section guards read later, so both must be
 * set before any section is written. Most sections pass through AddTables, which writes the master
 * table, then the slave table, then starts a new page.
 */
using CommClassLib.Device;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using static CommClassLib.Device.Device_t;

namespace IEC61850App.Utils.Pdf.SettingsExport
{
    public class PdfSettingsExporter : PdfExporter
    {
        /// <summary>
        /// None leaves a block out of the export, Readed includes it, and Cancel stops the whole
        /// export.
        /// </summary>
        private enum BlockSettingsStatus
        {
            None = 0,
            Readed = 1,
            Cancel = 2
        }

        /// <summary>
        /// Both start as None and are overwritten at the start of each ExportDeviceSettings call.
        /// </summary>
        private BlockSettingsStatus masterStatus = 0;
        private BlockSettingsStatus slaveStatus = 0;
        /// <summary>
        /// While true, the IEC 101/104, report and data set sections are written whatever the
        /// function and start-condition bits say.
        /// </summary>
        private bool saveAll = true;

        public PdfSettingsExporter() : base()
        {

        }

        public void ExportDeviceSettings()
        {
            // The master is checked first, and cancelling there returns before the slave is
            // examined.
            masterStatus = BlockInfoReady(device.Logs_61850.master_info, device.block_master, true);
            if (masterStatus == BlockSettingsStatus.Cancel) return;
            slaveStatus = BlockInfoReady(device.Logs_61850.slave_info, device.block_slave, false);
            if (slaveStatus == BlockSettingsStatus.Cancel) return;

            // With neither block available there is nothing to print, so no file dialog appears.
            if ((masterStatus == BlockSettingsStatus.None) && (slaveStatus == BlockSettingsStatus.None))
            {
                MessageBox.Show("Настройки отсутствуют", "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document document = new Document(PageSize.A4);

            using (SaveFileDialog saveFile = new SaveFileDialog())
            {
                saveFile.Filter = "PDF (*.pdf)|*.pdf";
                saveFile.DefaultExt = "pdf";
                if (saveFile.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        FileStream pdfStream = new FileStream(saveFile.FileName, FileMode.Create);
                        PdfWriter pdfWriter = PdfWriter.GetInstance(document, pdfStream);

                        document.Open();
                        AddMainPage(document, pdfWriter);

                        AddTables(document, device.block_master, device.block_slave, PdfPTableBuilder.NetworkToTable, "Настройки IP и MAC");
                        AddTables(document, device.block_master, device.block_slave, PdfPTableBuilder.AsuToTable, "Настройки АСУ ТП");
                        // Keys are printed only for the master block, and AddTable titles them
                        // with the master's name.
                        if (masterStatus == BlockSettingsStatus.Readed)
                        {
                            AddTable(document, device.block_master, PdfPTableBuilder.KeysToTable, "Ключи");
                        }
                        AddTables(document, device.block_master, device.block_slave, PdfPTableBuilder.TimeSyncProtToTable, "Протокол синхронизации времени");
                        AddTables(document, device.block_master, device.block_slave, PdfPTableBuilder.NtpToTable, "NTP");
                        AddTables(document, device.block_master, device.block_slave, PdfPTableBuilder.NmeaToTable, "NMEA");

                        if (masterStatus == BlockSettingsStatus.Readed)
                        {
                            // Both GOOSE publisher command groups get a table on one shared page,
                            // each with the master's data set settings passed in.
                            document.Add(PdfPTableBuilder.GCBToTable(device.block_master.settings.publisher.cmd_1_32, device.block_master.settings.server61850_ds, String.Format("{0} {1}", "Настройки публикации GOOSE GCB_1_32", GetBlockName(true))));
                            document.Add(PdfPTableBuilder.GCBToTable(device.block_master.settings.publisher.cmd_33_64, device.block_master.settings.server61850_ds, String.Format("{0} {1}", "Настройки публикации GOOSE GCB_33_64", GetBlockName(true))));
                            document.NewPage();
                        }

                        // Written when mask 16u is set in the master's functions_config, or when
                        // saveAll is set.
                        if (((device.block_master.settings.config.functions_config & 16u) != 0) || ((device.block_master.settings.config.functions_config & 16u) != 0) || saveAll)
                        {
                            AddTables(document, device.block_master, device.block_slave, PdfPTableBuilder.IEC101ToTable, "Настройки МЭК 60870-5-101");
                        }

                        // Written when mask 32u is set in either block's functions_config or
                        // saveAll is set; AddTables still skips any block that is not Readed.
                        if ((device.block_master.settings.config.functions_config & 32u) != 0 || (device.block_slave.settings.config.functions_config & 32u) != 0 || saveAll)
                        {
                            AddTables(document, device.block_master, device.block_slave, PdfPTableBuilder.IEC104ToTable, "Настройки МЭК 60870-5-104");
                        }

                        AddTables(document, device.block_master, device.block_slave, PdfPTableBuilder.ComtradeToTable, "Настройки COMTRADE");
                        AddTables(document, device.block_master, device.block_slave, PdfPTableBuilder.ComtradeChannelsToTable, "Каналы COMTRADE");

                        if (masterStatus == BlockSettingsStatus.Readed)
                        {
                            AddReports(document, device.block_master, "Отчеты (RCB)", true);
                        }

                        if (slaveStatus == BlockSettingsStatus.Readed)
                        {
                            AddReports(document, device.block_slave, "Отчеты (RCB)", false);
                        }
                        if (masterStatus == BlockSettingsStatus.Readed)
                        {
                            AddDataSets(document, device.block_master, "Наборы данных (DS)");
                        }

                        document.Close();
                        pdfStream.Close(); // iTextSharp.LGPLv2.Core не закрывает поток файла
                        // Numbering needs the finished file, so this runs only after the document
                        // and its stream are closed.
                        AddPageNumbers(saveFile.FileName);
                        MessageBox.Show("Настройки успешно сохранены", "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (IOException ex)
                    {
                        MessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

        }

        /// <summary>
        /// Picks one of two labels for the chosen role, depending on whether CheckBitByNum reports
        /// bit 3 of that role's status_flag as set; every section title ends with this label.
        /// </summary>
        private string GetBlockName(bool master)
        {
            if (master)
            {
                if (BitsExtension.CheckBitByNum(device.Logs_61850.master_info.status_flag, 3))
                {
                    return "ЦКК2.1 (Master)";
                }
                return "ЦКК1.1 (Master)";
            }
            if (BitsExtension.CheckBitByNum(device.Logs_61850.slave_info.status_flag, 3))
            {
                return "ЦКК2.2 (Slave)";
            }
            return "ЦКК1.2 (Slave)";
        }

        private BlockSettingsStatus BlockInfoReady(DevState_Device_Info_t logDevInfo, DeviceBlock_info blockInfo, bool master)
        {
            // Only device types 5 and 6 are checked for settings; any other type returns None
            // without a prompt.
            if (logDevInfo.type == 5 || logDevInfo.type == 6)
            {
                // When the settings object is not filled in, the user is asked: Yes continues
                // without this block (None), No aborts the export (Cancel).
                if (!((Controller_61850_Settings)blockInfo.settings.config).IsNotNull())
                {
                    string blockName = GetBlockName(master);
                    if (MessageBox.Show(String.Format("{0}{1}{2}", "Настройки ", blockName, " не прочитаны. Продолжить?"), "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        return BlockSettingsStatus.None;
                    }
                    return BlockSettingsStatus.Cancel;
                }
                return BlockSettingsStatus.Readed;
            }
            return BlockSettingsStatus.None;
        }

        /// <summary>
        /// Reads the closed file, stamps numbers into an in-memory copy, and writes the bytes back
        /// over the file only after the reader has been disposed.
        /// </summary>
        private void AddPageNumbers(string filePath)
        {
            byte[] bytes;
            using (var reader = new PdfReader(filePath))
            using (var memoryStream = new MemoryStream())
            {
                using (var stamper = new PdfStamper(reader, memoryStream))
                {
                    var numPages = reader.NumberOfPages;
                    // Page 1 is the title page and stays unnumbered, and page i shows i - 1. In a
                    // five-page file, pages 2 to 5 read 1 to 4 at (550, 20), near the bottom
                    // right.
                    for (var i = 2; i <= numPages; i++)
                    {
                        ColumnText.ShowTextAligned(stamper.GetOverContent(i), Element.ALIGN_CENTER,
                            new Phrase((i - 1).ToString()), 550f, 20f, 0);
                    }
                }

                bytes = memoryStream.ToArray();
            }
            File.WriteAllBytes(filePath, bytes);
        }

        /// <summary>
        /// Draws the title block at fixed coordinates; on portrait A4, about 595 points wide, x =
        /// 300 roughly centres the footer. The closing NewPage makes the tables start on page 2,
        /// which AddPageNumbers labels as 1.
        /// </summary>
        private void AddMainPage(Document doc, PdfWriter pdfWriter)
        {
            PdfContentByte cb = pdfWriter.DirectContent;
            cb.BeginText();
            cb.SetFontAndSize(baseFont, 24);
            cb.ShowTextAligned(Element.ALIGN_LEFT, "Бланк настроек ПО 61850Conf", 150, 550, 0);
            cb.SetFontAndSize(baseFont, 14);
            cb.ShowTextAligned(Element.ALIGN_LEFT, String.Format("{0}: {1}", "Дата", DateTime.Today.ToString("dd/MM/yyyy")), 50, 450, 0);
            cb.ShowTextAligned(Element.ALIGN_LEFT, String.Format("{0}: {1}", "Версия прошивки модуля", device.mainInfo61850.fw_version), 50, 430, 0);
            cb.EndText();
            cb.BeginText();
            cb.SetFontAndSize(baseFont, 12);
            cb.ShowTextAligned(Element.ALIGN_CENTER, "Sample Systems Ltd.", 300, 20, 0);
            cb.EndText();
            doc.NewPage();
        }

        /// <summary>
        /// The builder receives the block and a title ending in that block's label. The trailing
        /// NewPage gives every section its own page, even when only one block is Readed.
        /// </summary>
        private void AddTables(Document doc, DeviceBlock_info block_master, DeviceBlock_info block_slave, Func<DeviceBlock_info, string, PdfPTable> tableBuilder, string tableName)
        {
            if (masterStatus == BlockSettingsStatus.Readed)
            {
                PdfPTable table = tableBuilder(block_master, tableName + " " + GetBlockName(true));
                if (table != null) doc.Add(table); // NtpToTable даёт null, когда NTP выключен
            }
            if (slaveStatus == BlockSettingsStatus.Readed)
            {
                PdfPTable table = tableBuilder(block_slave, tableName + " " + GetBlockName(false));
                if (table != null) doc.Add(table);
            }
            doc.NewPage();
        }
        /// <summary>
        /// Unlike AddTables, this ignores both status fields and adds the result unchecked, so the
        /// caller must guard it with masterStatus and pass a builder that returns a table.
        /// </summary>
        private void AddTable(Document doc, DeviceBlock_info block, Func<DeviceBlock_info, string, PdfPTable> tableBuilder, string tableName)
        {
            doc.Add(tableBuilder(block, tableName + " " + GetBlockName(true)));
            doc.NewPage();
        }

        private void AddReports(Document document, DeviceBlock_info block, string name, bool isMaster)
        {
            // Written when mask 2u is set in this block's functions_config, or when saveAll is
            // set.
            if (((block.settings.config.functions_config & 2u) != 0) || saveAll)
            {
                PdfPCell HeaderCell = new PdfPCell(new Phrase(name + " " + GetBlockName(isMaster), headerFont))
                {
                    Border = 0,
                    PaddingBottom = 5f,
                    PaddingTop = 10f,
                    Colspan = 2,
                    HorizontalAlignment = 1
                };

                // This table holds only the spanning title cell and serves as a section heading.
                // Each report control block then gets its own table, with its list index passed to
                // RCBToTable.
                PdfPTable datatable = new PdfPTable(2);
                datatable.AddCell(HeaderCell);
                document.Add(datatable);
                List<t_one_rcb_settings> settings_mas = block.settings.reports.settings_mas;
                for (int i = 0; i < settings_mas.Count; i++)
                {
                    document.Add(PdfPTableBuilder.RCBToTable(settings_mas[i], i));
                }
                document.NewPage();
            }
        }

        private void AddDataSets(Document document, DeviceBlock_info block, string name)
        {
            // The condition always reads the master block: mask 2u in functions_config, bit 16
            // clear in either publisher group's startConditions, or saveAll.
            if (((device.block_master.settings.config.functions_config & 2u) != 0) ||
                (device.block_master.settings.publisher.cmd_1_32.startConditions & 16) == 0 ||
                (device.block_master.settings.publisher.cmd_33_64.startConditions & 16) == 0 ||
                saveAll)
            {
                document.NewPage();

                // The title cell spans three columns to match the three-column heading table; one
                // table per entry of the given block's ds_list follows.
                PdfPCell HeaderCell = new PdfPCell(new Phrase(name + " " + GetBlockName(true), headerFont))
                {
                    Border = 0,
                    PaddingBottom = 5f,
                    PaddingTop = 10f,
                    Colspan = 3,
                    HorizontalAlignment = 1
                };

                PdfPTable datatable = new PdfPTable(3);
                datatable.AddCell(HeaderCell);
                document.Add(datatable);

                t_one_DS_settings[] ds_list = block.settings.server61850_ds.ds_list;
                foreach (t_one_DS_settings t_One_DS_Settings in ds_list)
                {
                    document.Add(PdfPTableBuilder.DataSetsToTable(t_One_DS_Settings));
                }
            }
        }
    }
}
