/*
 * Connects the FormSCL controls to the device's IEC 61850 settings and to several file tasks. For
 * subscription and publisher XML snapshots, the user picks an old and a new file, the two files
 * are parsed and compared, and the differences are printed. A file-service panel lists the
 * controller's files and downloads the chosen one. A "spec" block of settings is copied between
 * form controls and device.Settings_61850.spec. Fill writes the controls into the settings, Update
 * redraws the controls from them, and Clear resets the controls. A dataset list of 16 slots can be
 * shown, added to, edited, deleted and loaded from XML.
 */
using CommClassLib.Device;
using IEC61850App.UI;
using IEC61850App.UI.UserControls;
using IEC61850App.Utils;
using System;
using System.Linq;
using System.Windows.Forms;

namespace OpenSCLConfigurator
{
    public partial class FormSCL : Form
    {             
        /// <summary>
        /// Puts the full path of the chosen XML file into the old-subscription box. Cancelling
        /// leaves the box unchanged. The three other path pickers below work the same way, each for
        /// its own text box.
        /// </summary>
        private void b_selectOldSubPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "XML File(*.xml)|*.xml";
            fileDialog.Title = "Select XML file";
            // RestoreDirectory puts the process current directory back after the dialog closes, so
            // browsing does not change how relative paths resolve elsewhere.
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBoxb_selectOldSubPath.Text = fileDialog.FileName;
            }
        }

        private void b_selectNewSubPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "XML File(*.xml)|*.xml";
            fileDialog.Title = "Select XML file";
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBoxb_selectNewSubPath.Text = fileDialog.FileName;
            }
        }

        /// <summary>
        /// Only the old path box is tested for text before both files are handed to the
        /// subscription XML importer.
        /// </summary>
        private void b_check_SubscriptionFiles_Click(object sender, EventArgs e)
        {
            if (textBoxb_selectOldSubPath.Text != "")
            {
                IEC61850App.SubsSnapshot.SubsSnapshot oldSubShot = new IEC61850App.SubsSnapshot.XML_Importer().Parse(textBoxb_selectOldSubPath.Text);
                IEC61850App.SubsSnapshot.SubsSnapshot newSubShot = new IEC61850App.SubsSnapshot.XML_Importer().Parse(textBoxb_selectNewSubPath.Text);
                // The old snapshot is passed first and the new one second, and CR.Descriptions
                // collects one text line per difference found.
                CheckerResult CR = SubsChecker.CompareShots(oldSubShot, newSubShot);
                // The box is emptied first so that output from an earlier comparison is not mixed
                // with this one.
                textBox_subsCheckingResult.Text = "";
                // An empty difference list gives a single fixed "match" message. Otherwise each
                // description goes on its own line, with CRLF as the line break for the multi-line
                // TextBox.
                if (CR.Descriptions.Count == 0) { textBox_subsCheckingResult.Text += "Снимки совпадают"; }
                else foreach (string str in CR.Descriptions) textBox_subsCheckingResult.Text += str + "\r\n";
            }
        }

        private void b_selectOldPubPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "XML File(*.xml)|*.xml";
            fileDialog.Title = "Select XML file";
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBoxb_selectOldPubPath.Text = fileDialog.FileName;
            }
        }

        private void b_selectNewPubPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "XML File(*.xml)|*.xml";
            fileDialog.Title = "Select XML file";
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBoxb_selectNewPubPath.Text = fileDialog.FileName;
            }
        }
        /// <summary>
        /// Does the same as the subscription check, but uses the publisher importer and PubsChecker
        /// and writes into the GoCB result box.
        /// </summary>
        private void b_check_PublisherFiles_Click(object sender, EventArgs e)
        {
            if (textBoxb_selectOldPubPath.Text != "")
            {
                IEC61850App.PubsSnapshot.PubsSnapshot oldPub = new IEC61850App.PubsSnapshot.XML_Importer().Parse(textBoxb_selectOldPubPath.Text);
                IEC61850App.PubsSnapshot.PubsSnapshot newPub = new IEC61850App.PubsSnapshot.XML_Importer().Parse(textBoxb_selectNewPubPath.Text);
                CheckerResult CR = PubsChecker.CompareShots(oldPub, newPub);
                textBox_gcbsCheckingResult.Text = "";
                if (CR.Descriptions.Count == 0) { textBox_gcbsCheckingResult.Text += "Снимки совпадают"; }
                else foreach (string str in CR.Descriptions) textBox_gcbsCheckingResult.Text += str + "\r\n";
            }
        }
        #region Settings 61850 ('Spec Settings')        
        /// <summary>
        /// Rebuilds the list view from device.FileNameList so that row i always matches
        /// FileNameList[i]. UpdateFileFields and the download handler both index by that row
        /// number.
        /// </summary>
        private void UpdateFileList()
        {
            lv_fileInfo.Items.Clear();
            for (int i = 0; i < device.FileNameList.Count; i++)
            {
                // The item text is a 1-based number, so the third file shows "3". Name, size and
                // status then follow as SubItems[1] to SubItems[3], because SubItems[0] is the
                // item text itself.
                lv_fileInfo.Items.Add((i + 1).ToString());
                lv_fileInfo.Items[i].SubItems.Add(device.FileNameList[i].name);

                string fileSize = device.FileNameList[i].size.ToString() + " Байт";
                lv_fileInfo.Items[i].SubItems.Add(fileSize);
                lv_fileInfo.Items[i].SubItems.Add("Готов для скачивания");
            }
        }

        // обновление состояния скачивания лог-файла
        private void UpdateFileFields()
        {
            // Walks the same indices that UpdateFileList used, so the row count must still match
            // FileNameList.Count.
            for (int f = 0; f < device.FileNameList.Count; f++)
            {
                // Bit 0x02 in flags marks an entry whose download status has changed since the
                // list was last refreshed.
                if ((device.FileNameList[f].flags & 0x02) == 0x02)
                {
                    // Status 2 and status 3 each change the status column text. Any other status
                    // leaves the text as it is, but the change bit is still cleared.
                    if (device.FileNameList[f].status == 2) lv_fileInfo.Items[f].SubItems[3].Text = "Загружено";
                    else if (device.FileNameList[f].status == 3) lv_fileInfo.Items[f].SubItems[3].Text = "Скачивается...";
                    // Subtracting 0x02 clears exactly that bit, because the test above proved it
                    // is set. For example, flags 0x03 becomes 0x01.
                    device.FileNameList[f].flags -= 0x02;
                }
            }
        }

        private void button_getFileList_Click(object sender, EventArgs e)
        {
            // This only sends a directory request to CurrToDevAddr and does not touch lv_fileInfo
            // itself.
            ReqMan.FileServiceDirectoryRequest(CommClassLib.Utils.t_request_manager_req_holder_type.none, CurrToDevAddr);
        }

        // Передача выбранного файла с контроллера на ПК
        private void fileServiceStripMenuItem_load_Click(object sender, EventArgs e)
        {
            // Only the first selected row is used, and nothing happens if no row is selected.
            if (lv_fileInfo.SelectedItems.Count != 0)
            {
                // Column 1 holds the device-side file name, as written by UpdateFileList.
                string fileNameSelected = lv_fileInfo.SelectedItems[0].SubItems[1].Text;
                SaveFileDialog formCSV = new SaveFileDialog();
                formCSV.FileName = fileNameSelected;
                if (formCSV.ShowDialog() == DialogResult.OK)
                {
                    // The destination path, the device file name and the row index go into
                    // device.ReadFile before the read request is sent. The row index is also the
                    // FileNameList index. Cancelling the save dialog sends nothing.
                    device.ReadFile.filepath = formCSV.FileName;
                    device.ReadFile.info.name = fileNameSelected;
                    device.ReadFile.fileIndex = lv_fileInfo.SelectedItems[0].Index;
                    ReqMan.FileServiceReadFileRequest(CommClassLib.Utils.t_request_manager_req_holder_type.none, CurrToDevAddr,
                        fileNameSelected);
                }
            }
        }

        /// <summary>
        /// Стандартные настройки. Создание объектов на форме (tb - числовое значение на форме, 
        /// lb - поясняющий текст на форме)
        /// </summary>
        public void CreateSpecSettingsElementsOnForm()
        {
            // Labels the value selectors in Controls order, counting down: the first one found
            // becomes direction 8, the next becomes 7, and so on. This matches the 7-k index used
            // when the values are saved and shown. Controls of other types are skipped and do not
            // move the counter.
            Control[] controlsToMove = gb_CmdDir_selector.Controls.Cast<Control>().ToArray();

            int j = 0;
            foreach (Control control in controlsToMove)
            {
                if (control is Settings_ValueWithLabel)
                {
                    ((Settings_ValueWithLabel)control).SetName("Направл. " + (8 - j).ToString());
                    ((Settings_ValueWithLabel)control).SetValue(0);
                    j++;
                }
            }

            // Item 0 is a select-all entry, so key n (1 to 8) sits at item n and maps to bit n-1
            // of dir_keys. For this reason the fill and update loops start at item 1.
            clb_rx_cmdDirKeys.Items.Add("Выбрать все");
            
            for (int i = 0; i < 8; i++)
            {
                clb_rx_cmdDirKeys.Items.Add("Ключ направления " + (i + 1).ToString());
            }
        }
        /// <summary>
        /// Заполнение структуры настроек на основании введённых данных на форме
        /// </summary>
        public bool FillSpecSettingsFromForm()
        {
            // Copies every spec control into device.Settings_61850.spec and always returns true.
            // The status field is changed bit by bit with OR and AND-NOT, so bits this method does
            // not handle keep their values.
            device.Settings_61850.spec.erm_count = Convert.ToByte(nud_spec_ERM_quantity.Value);
            device.Settings_61850.spec.mm_count = Convert.ToByte(nud_spec_MM_quantity.Value);

            // Bit 0 is inverted: a checked box clears it and an unchecked box sets it.
            // UpdateSpecSettingsOnForm reverses the same mapping.
            if (cb_spec_mm_in_comm_mx.Checked == true)
                device.Settings_61850.spec.status = device.Settings_61850.spec.status & (~(UInt32)(0b00000001));
            else
                device.Settings_61850.spec.status = device.Settings_61850.spec.status | (UInt32)(0b00000001);

            // Key source uses bit 5 for dinputs and bit 3 for bkd485. When the mm or virtual
            // option is chosen, both bits are cleared, so those two choices are stored the same
            // way.
            if (rb_keysType_dinputs.Checked == true)
                device.Settings_61850.spec.status = device.Settings_61850.spec.status | (UInt32)(0b00100000);
            else
                device.Settings_61850.spec.status = device.Settings_61850.spec.status & (~(UInt32)(0b00100000));

            if (rb_keysType_bkd485.Checked == true)
                device.Settings_61850.spec.status = device.Settings_61850.spec.status | (UInt32)(0b00001000);
            else
                device.Settings_61850.spec.status = device.Settings_61850.spec.status & (~(UInt32)(0b00001000));

            // The mm key source uses bit 7 for dinputs and bit 6 for bkd485. Any other choice
            // clears both bits.
            if (rb_mmKeysType_dinputs.Checked == true)
                device.Settings_61850.spec.status = device.Settings_61850.spec.status | (UInt32)(0b10000000);
            else
                device.Settings_61850.spec.status = device.Settings_61850.spec.status & (~(UInt32)(0b10000000));

            if (rb_mmKeysType_bkd485.Checked == true)
                device.Settings_61850.spec.status = device.Settings_61850.spec.status | (UInt32)(0b01000000);
            else
                device.Settings_61850.spec.status = device.Settings_61850.spec.status & (~(UInt32)(0b01000000));

            // The command direction module uses bit 9 for mdv and bit 8 for bkd. Any other choice
            // clears both bits.
            if (rb_cmdDirModType_mdv.Checked == true)
                device.Settings_61850.spec.status = device.Settings_61850.spec.status | ((UInt32)1 << 9);
            else
                device.Settings_61850.spec.status = device.Settings_61850.spec.status & (~((UInt32)1 << 9));

            if (rb_cmdDirModType_bkd.Checked == true)
                device.Settings_61850.spec.status = device.Settings_61850.spec.status | ((UInt32)1 << 8);
            else
                device.Settings_61850.spec.status = device.Settings_61850.spec.status & (~((UInt32)1 << 8));

            // Only checked channels use up a number. For example, if channels 0, 2 and 5 are
            // checked, they get model_num 1, 2 and 3.
            byte num = 1; // из-за того что физическим каналам назначаются номера LCCH, заводим циклич. переменную для установки номеров LCCH
            for (int i = 0; i < device.Settings_61850.spec.phy.Length; i++)
            {
                // Entries of spec.phy beyond the checked-list length are left exactly as they
                // were.
                if (i < clb_phyChanelIsActive.Items.Count) // security: early days 13 element
                {
                    // Channels 0 and 1 get bit 0 set and bit 1 cleared, and all other channels get
                    // the reverse. For example, 0b110 on channel 0 becomes 0b111 and then 0b101.
                    if (i < 2)  // чип РЗ1 и РЗ2
                    {
                        device.Settings_61850.spec.phy[i].parameters = (byte)(device.Settings_61850.spec.phy[i].parameters | (byte)1);
                        device.Settings_61850.spec.phy[i].parameters = (byte)(device.Settings_61850.spec.phy[i].parameters & ~(byte)2);
                    }
                    else
                    {
                        device.Settings_61850.spec.phy[i].parameters = (byte)(device.Settings_61850.spec.phy[i].parameters | (byte)2);
                        device.Settings_61850.spec.phy[i].parameters = (byte)(device.Settings_61850.spec.phy[i].parameters & ~(byte)1);
                    }

                    // Bit 2 is the active flag. An inactive channel also has model_num reset to 0.
                    if (clb_phyChanelIsActive.GetItemChecked(i))
                    {
                        device.Settings_61850.spec.phy[i].model_num = num++;
                        device.Settings_61850.spec.phy[i].parameters = (byte)(device.Settings_61850.spec.phy[i].parameters | (byte)4);
                    }
                    else
                    {
                        device.Settings_61850.spec.phy[i].model_num = 0;
                        device.Settings_61850.spec.phy[i].parameters = (byte)(device.Settings_61850.spec.phy[i].parameters & ~(byte)4); //флаг актив
                    }
                }
            }

            // Eleven groups of eight items cover items 0 to 87 of clb_mm_keys. Item i*8+j maps to
            // bit ((i*8)%32)+j of word (i*8)/32. A group never crosses a 32-bit word, so the bit
            // number is the item index mod 32. For example, i=5 and j=3 gives item 43, word 1, bit
            // 11.
            for (int i = 0; i < 11; i++)
                for (int j = 0; j < 8; j++)
                {
                    // Only a fully Checked item sets its bit, and Indeterminate counts as
                    // unchecked. Groups at or past mm_count plus outputs/8 are cleared: with 2 mm
                    // and "16" outputs, groups 0 to 3 are kept. cb_outputs_count.Text must parse
                    // as a byte, or Convert.ToByte throws.
                    if (clb_mm_keys.GetItemCheckState(j + i * 8) == System.Windows.Forms.CheckState.Checked &&
                        i < Convert.ToByte(nud_spec_MM_quantity.Value) + ((Convert.ToByte(cb_outputs_count.Text))/8))
                        device.Settings_61850.spec.mm_keys[(i * 8) / 32] = BitsExtension.SetBitByNum(device.Settings_61850.spec.mm_keys[(i * 8) / 32], ((i * 8) % 32) + j);
                    else
                        device.Settings_61850.spec.mm_keys[(i * 8) / 32] = BitsExtension.ClearBitByNum(device.Settings_61850.spec.mm_keys[(i * 8) / 32], ((i * 8) % 32) + j);
                }

            // The k-th selector found goes into cmdDirs[7-k], which mirrors the labelling in
            // CreateSpecSettingsElementsOnForm. This needs at most eight selectors. With fewer,
            // the lowest indices stay 0.
            Control[] controlsToMove = gb_CmdDir_selector.Controls.Cast<Control>().ToArray();

            int k = 0;
            byte[] cmdDirs = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
            foreach (Control control in controlsToMove)
            {
                if (control is Settings_ValueWithLabel)
                {
                    cmdDirs[7 - k] = (byte)(((Settings_ValueWithLabel)control).GetValue());
                    k++;
                }
            }
            // The whole array reference is replaced, not copied into the old array.
            device.Settings_61850.spec.dir_keys_cmd = cmdDirs;

            // Items 1 to 8 map to bits 0 to 7; for example, checking item 3 sets bit 2. The
            // select-all item itself is not stored.
            for (int i = 1; i < clb_rx_cmdDirKeys.Items.Count; i++)
            {
                if (clb_rx_cmdDirKeys.GetItemCheckState(i) == CheckState.Checked)
                    device.Settings_61850.spec.dir_keys = (byte)(BitsExtension.SetBitByNum(device.Settings_61850.spec.dir_keys, (i - 1)));
                else
                    device.Settings_61850.spec.dir_keys = (byte)(BitsExtension.ClearBitByNum(device.Settings_61850.spec.dir_keys, (i - 1)));
            }

            return true;
        }
        /// <summary>
        /// Отображение текущей структуры настроек
        /// </summary>
        public void UpdateSpecSettingsOnForm()
        {
            // Assigning a NumericUpDown Value outside its Minimum/Maximum throws, so stored counts
            // must fit the control ranges.
            nud_spec_ERM_quantity.Value = (decimal)device.Settings_61850.spec.erm_count;
            nud_spec_MM_quantity.Value = (decimal)device.Settings_61850.spec.mm_count;

            // If bit 0 is set, the box is unchecked, which is the reverse of
            // FillSpecSettingsFromForm.
            if ((device.Settings_61850.spec.status & (UInt32)0b00000001) == 1)
                cb_spec_mm_in_comm_mx.Checked = false;
            else
                cb_spec_mm_in_comm_mx.Checked = true;

            // The box state is saved here because it decides the mm key display range further
            // down.
            bool mmInCommMx = cb_spec_mm_in_comm_mx.Checked;

            // All four options are cleared first, then exactly one is chosen. Bit 5 wins over bit
            // 3, and if neither is set the mm option is shown. The virtual option is never chosen
            // from stored status, because Fill stores virtual and mm the same way.
            rb_keysType_dinputs.Checked = false;
            rb_keysType_bkd485.Checked = false;
            rb_keysType_mm.Checked = false;
            rb_keysType_virtual.Checked = false;
            if (BitsExtension.CheckBits(device.Settings_61850.spec.status, (UInt32)0b100000))
            {
                rb_keysType_dinputs.Checked = true;
            }
            else if (BitsExtension.CheckBits(device.Settings_61850.spec.status, (UInt32)0b00001000))
            {
                rb_keysType_bkd485.Checked = true;
            }
            else
            {
                rb_keysType_mm.Checked = true;
            }

            rb_mmKeysType_dinputs.Checked = false;
            rb_mmKeysType_bkd485.Checked = false;
            rb_mmKeysType_mm.Checked = false;
            rb_mmKeysType_virtual.Checked = false;
            // The same precedence applies to mm key source: bit 7 wins over bit 6, and mm is the
            // fallback.
            if (BitsExtension.CheckBits(device.Settings_61850.spec.status, ((UInt32)0b00001 << 7)))
            {
                rb_mmKeysType_dinputs.Checked = true;
            }
            else if (BitsExtension.CheckBits(device.Settings_61850.spec.status, ((UInt32)0b00001 << 6)))
            {
                rb_mmKeysType_bkd485.Checked = true;
            }
            else
            {
                rb_mmKeysType_mm.Checked = true;
            }

            rb_cmdDirModType_mdv.Checked = false;
            rb_cmdDirModType_bkd.Checked = false;
            rb_cmdDirModType_mm.Checked = false;
            rb_cmdDirModType_virt.Checked = false;
            // For the command direction module, bit 9 wins over bit 8, and mm is the fallback.
            if (BitsExtension.CheckBits(device.Settings_61850.spec.status, (UInt32)((UInt32)0b00000001 << 9)))
            {
                rb_cmdDirModType_mdv.Checked = true;
            }
            else if (BitsExtension.CheckBits(device.Settings_61850.spec.status, ((UInt32)0b00000001 << 8)))
            {
                rb_cmdDirModType_bkd.Checked = true;
            }
            else
            {
                rb_cmdDirModType_mm.Checked = true;
            }

            for (int i = 0; i < device.Settings_61850.spec.phy.Length; i++)
            {
                if (i < clb_phyChanelIsActive.Items.Count) // security: early days 13 elements
                {
                    // Each channel's item text may carry a ` | "LCCH<n>"` suffix. It is cut off
                    // before being added again, so repeated refreshes do not stack suffixes. For
                    // example, `Chan | "LCCH2"` becomes `Chan`, then `Chan | "LCCH5"` if model_num
                    // is now 5. A marker at index 0 is not cut.
                    const string boundaryMarkerForLCCH = " | \"LCCH";
                    string currPhyName = clb_phyChanelIsActive.Items[i].ToString();
                    int boundaryIndex = currPhyName.IndexOf(boundaryMarkerForLCCH);
                    if (boundaryIndex > 0)
                    {
                        currPhyName = currPhyName.Remove(boundaryIndex);
                    }

                    // Bit 2 of parameters is the active flag set by FillSpecSettingsFromForm. Only
                    // active channels show their LCCH number.
                    if ((device.Settings_61850.spec.phy[i].parameters & 0b00000100) != 0)
                    {
                        clb_phyChanelIsActive.SetItemCheckState(i, System.Windows.Forms.CheckState.Checked);

                        currPhyName = currPhyName + 
                            boundaryMarkerForLCCH + 
                            device.Settings_61850.spec.phy[i].model_num.ToString() + 
                            "\"";
                    }
                    else
                    {
                        clb_phyChanelIsActive.SetItemCheckState(i, System.Windows.Forms.CheckState.Unchecked);
                    }
                    // The text is written back for inactive channels too, so their old suffix
                    // disappears.
                    clb_phyChanelIsActive.Items[i] = currPhyName;
                }
            }

            // mm_boundary is the first item whose check box shows an mm key bit. It equals the
            // outputs count only when the box above is checked and that count is positive;
            // otherwise it is 0.
            int mm_boundary = 0;
            if (mmInCommMx && 0 < device.Setting_61850_Get_OutputsCount())
            {
                // Отсечка выделения входов-выходов
                mm_boundary = device.Setting_61850_Get_OutputsCount();
            }
            for (int i = 0; i < (clb_mm_keys.Items.Count); i++)
            {
                // If mm_keys is null, every item keeps its current check state.
                if (device.Settings_61850.spec.mm_keys is not null)
                {
                    // Items outside [mm_boundary, mm_boundary + mm_count*8) are set to
                    // Indeterminate. For example, with 16 outputs and mm_count 2, only items 16 to
                    // 31 show real bits. The next save treats Indeterminate as unchecked.
                    if (i < mm_boundary ||
                        i >= mm_boundary + device.Settings_61850.spec.mm_count * 8)
                    {
                        clb_mm_keys.SetItemCheckState(i, System.Windows.Forms.CheckState.Indeterminate);
                    }
                    else
                    {
                        // Item i is read from bit i%32 of word i/32; for example, item 40 is word
                        // 1, bit 8. This is the same layout that FillSpecSettingsFromForm writes.
                        if (BitsExtension.CheckBitByNum(device.Settings_61850.spec.mm_keys[i / 32], (i) % 32))
                        {
                            clb_mm_keys.SetItemChecked(i, true);
                        }
                        else
                        {
                            clb_mm_keys.SetItemChecked(i, false);
                        }
                    }
                }

            }

            // Selectors are walked in the same Controls order as in Fill and Create, so the k-th
            // one shows dir_keys_cmd[7-k]. This needs at least eight entries in that array.
            Control[] controlsToMove = gb_CmdDir_selector.Controls.Cast<Control>().ToArray();

            int j = 0;
            foreach (Control control in controlsToMove)
            {
                if (control is Settings_ValueWithLabel)
                {
                    ((Settings_ValueWithLabel)control).SetValue(device.Settings_61850.spec.dir_keys_cmd[7 - j]);
                    j++;
                }
            }

            // Bits 0 to 7 of dir_keys go back to items 1 to 8. The select-all item is not touched.
            for (int i = 1; i < clb_rx_cmdDirKeys.Items.Count; i++)
            {
                if (BitsExtension.CheckBitByNum(device.Settings_61850.spec.dir_keys, (i - 1)))
                    clb_rx_cmdDirKeys.SetItemChecked(i, true);
                else
                    clb_rx_cmdDirKeys.SetItemChecked(i, false);
            }
        }
        /// <summary>
        /// Очистка структуры настроек
        /// </summary>
        private void ClearSpecSettingsOnForm()
        {
            // Only the controls are reset, not the device settings. The resulting state is what
            // UpdateSpecSettingsOnForm would show for an all-zero status: box checked and all
            // three mm options selected.
            nud_spec_ERM_quantity.Value = 0;
            nud_spec_MM_quantity.Value = 0;
            cb_spec_mm_in_comm_mx.Checked = true;

            rb_keysType_dinputs.Checked = false;
            rb_keysType_bkd485.Checked = false;
            rb_keysType_mm.Checked = true; // is default
            rb_keysType_virtual.Checked = false;

            rb_mmKeysType_dinputs.Checked = false;
            rb_mmKeysType_bkd485.Checked = false;
            rb_mmKeysType_mm.Checked = true; // is default
            rb_mmKeysType_virtual.Checked = false;

            rb_cmdDirModType_mdv.Checked = false;
            rb_cmdDirModType_bkd.Checked = false;
            rb_cmdDirModType_mm.Checked = true; // is default
            rb_cmdDirModType_virt.Checked = false;

            for (int i = 0; i < clb_phyChanelIsActive.Items.Count; i++) // early days 13 elements
            {
                clb_phyChanelIsActive.SetItemCheckState(i, System.Windows.Forms.CheckState.Unchecked);
            }

            for (int i = 0; i < (clb_mm_keys.Items.Count); i++)
            {
                clb_mm_keys.SetItemCheckState(i, System.Windows.Forms.CheckState.Unchecked);
            }

            Control[] controlsToMove = gb_CmdDir_selector.Controls.Cast<Control>().ToArray();

            foreach (Control control in controlsToMove)
            {
                if (control is Settings_ValueWithLabel)
                {
                    ((Settings_ValueWithLabel)control).SetValue(0);
                }
            }

            // This loop starts at 0, unlike the fill and update loops, so the select-all entry is
            // cleared too.
            for (int i = 0; i < clb_rx_cmdDirKeys.Items.Count; i++)
            {
                    clb_rx_cmdDirKeys.SetItemCheckState(i, System.Windows.Forms.CheckState.Unchecked);
            }
        }
        #endregion //Settings 61850 ('Spec Settings')

        #region SubsChecker&PubsChecker
        /// <summary>
        /// Builds a subscription snapshot from the current device and writes it as XML to the
        /// chosen path. Cancelling writes nothing.
        /// </summary>
        private void b_saveSubSnapshot_Click(object sender, EventArgs e)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "XML File(*.xml)|*.xml";
            fileDialog.Title = "Select XML file";
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                new IEC61850App.SubsSnapshot.XML_Exporter().Export(
                    fileDialog.FileName,
                    IEC61850App.SubsSnapshot.Builder.BuildSnapshot(device)
                    );
            }
        }
        #endregion

        #region Report Controller
        private void InitReportOnForm()
        {
            InitReportsOnDataGridView();
        }

        private void UpdateReportOnForm(Device_t device, Device_t.t_one_rcb_settings _setting, int rcb_num, bool isDSsettingsEnable)
        {
            UpdateReportOnDataGridView(device, _setting, rcb_num, isDSsettingsEnable);
        }

        private void InitReportsOnDataGridView()
        {
        }
        private void UpdateReportOnDataGridView(Device_t device, Device_t.t_one_rcb_settings _setting, int rcb_num, bool isDSsettingsEnable)
        {
        }
        #endregion
       
        #region DataSets Settings

        /// <summary>
        /// The only work done is making every dataset name array exactly 32 bytes. Array.Resize
        /// pads a shorter name with zero bytes and cuts a longer one; for example, a 14-byte name
        /// gets 18 zero bytes. Always returns true.
        /// </summary>
        public bool FillDataSetsSettingsFromForm()
        {
            for(int i = 0; i < device.Settings_61850.server61850_ds.ds_list.Length; i++)
            {
                Array.Resize(ref device.Settings_61850.server61850_ds.ds_list[i].name, 32);
            }
            return true;
        }
        public void UpdateDataSetsSettingsOnForm()
        {
            // Rebuilds the dataset list from ds_list, updates the free-slot label, notifies the
            // listener and sets which menu items are visible.
            lv_dataset_list.Items.Clear();

            int counter = 0;
            // An entry is shown only if it has an ld_num above 0 or a non-empty name. counter
            // counts the rows shown.
            foreach (Device_t.t_one_DS_settings ds_item in device.Settings_61850.server61850_ds.ds_list)
            {
                // security: if ds empty do not appear
                if (ds_item.ld_num > 0 || !string.Equals(ds_item.GetDataSetName(),""))
                {
                    // The name is decoded as ASCII, and the trailing zero padding of the fixed
                    // buffer is trimmed. The second column is the LogicalDeviceTypes member name
                    // for ld_num, and the third is the summed element size.
                    lv_dataset_list.Items.Add(System.Text.Encoding.ASCII.GetString(ds_item.name).TrimEnd('\0'));
                    lv_dataset_list.Items[lv_dataset_list.Items.Count - 1].SubItems.Add(Enum.GetName(typeof(Controller_61850_Constants.LogicalDeviceTypes), ds_item.ld_num));
                    lv_dataset_list.Items[lv_dataset_list.Items.Count - 1].SubItems.Add(GetDataSize(ds_item).ToString());
                    counter++;
                }
            }
            // Selecting the first row raises SelectedIndexChanged, which fills the element list
            // for that dataset.
            if (lv_dataset_list.Items.Count > 0)
                lv_dataset_list.Items[0].Selected = true;

            // Capacity is a fixed 16, so 5 shown datasets give "11/16".
            label_ds_count.Text = "Доступно DataSet: " + (16 - counter).ToString() + "/16";

            // The listener is told after each rebuild, and a null delegate is skipped.
            if (device.update_DS_delegate != null)
                device.update_DS_delegate(device);

            // Add, edit and delete are shown only if the firmware reports dynamic dataset support.
            // This overrides whatever UpdateContextMenu set before.
            if (device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())
            {
                toolStripMenuItem_delete.Visible = true;
                toolStripMenuItem_edit.Visible = true;
                toolStripMenuItem_add.Visible = true;
            }
            else
            {
                toolStripMenuItem_delete.Visible = false;
                toolStripMenuItem_edit.Visible = false;
                toolStripMenuItem_add.Visible = false;
            }
        }

        public void DefaultDataSetsSettingsOnForm()
        {
            // Replaces the whole dataset settings object with the defaults from
            // Device_t.CreateDefDataSets and then redraws the list.
            device.Settings_61850.server61850_ds = new Controller_61850_DataSets_Settings(Device_t.CreateDefDataSets());
            UpdateDataSetsSettingsOnForm();
        }

        private void ClearDataSetsSettingsOnForm()
        {
            // Only the view is emptied, and the label shows 16 of 16 free. ds_list is left
            // unchanged, but the listener is still told.
            lv_dataset_list.Items.Clear();

            int counter = 0;
            label_ds_count.Text = "Доступно DataSet: " + (16 - counter).ToString() + "/16";
            if (device.update_DS_delegate != null)
                device.update_DS_delegate(device);
        }

        /// <summary>
        /// Shows or hides only edit and delete; the add item is left as it is.
        /// </summary>
        private void UpdateContextMenu(bool dsIsSelected)
        {
            if (dsIsSelected)
            {
                toolStripMenuItem_delete.Visible = true;
                toolStripMenuItem_edit.Visible = true;
            }
            else
            {
                toolStripMenuItem_delete.Visible = false;
                toolStripMenuItem_edit.Visible = false;
            }
        }

        /// <summary>
        /// Counts non-empty entries anywhere in ds_list. Callers use the count as the index of the
        /// first free slot, which is correct while filled entries are packed at the start, as
        /// deleting keeps them. For example, three filled slots give 3.
        /// </summary>
        private int GetDSIndex_Last()
        {
            int lastDSIndex = 0;
            for (int i = 0; i < device.Settings_61850.server61850_ds.ds_list.Length; ++i)
            {
                Device_t.t_one_DS_settings ds_item = device.Settings_61850.server61850_ds.ds_list[i];
                if (ds_item.ld_num > 0 || !string.Equals(ds_item.GetDataSetName(), ""))
                    lastDSIndex++;
            }
            return lastDSIndex;
        }
        /// <summary>
        /// Returns a 1-based index, with 0 meaning nothing is selected. This matches ds_list only
        /// while list rows follow ds_list order with no gaps.
        /// </summary>
        private int GetDSIndex_Selected()
        {
            int selectedDSIndex = 0;
            if (0 < lv_dataset_list.SelectedItems.Count)
            {
                selectedDSIndex = lv_dataset_list.SelectedItems[0].Index + 1;
            }
            return selectedDSIndex;
        }
        /// <summary>
        /// Moves entries with a non-zero ld_num to the front in their original order and returns
        /// how many there are. An entry with ld_num 0 is dropped even if it has a name. For
        /// example, [A(ld 1), B(ld 0), C(ld 2)] becomes [A, C, empty], and the method returns 2.
        /// </summary>
        private int DeleteDataSetswithZeroLD()
        {
            int j = 0;
            for (int i = 0; i < device.Settings_61850.server61850_ds.ds_list.Length; ++i)
            {
                if (device.Settings_61850.server61850_ds.ds_list[i].ld_num != 0)
                {
                    device.Settings_61850.server61850_ds.ds_list[j] = (Device_t.t_one_DS_settings)device.Settings_61850.server61850_ds.ds_list[i].DeepCopy();
                    j++;
                }
            }
            // Every slot after the kept ones gets NONE element groups, zero element indices, a new
            // 32-byte zero name and a NONE logical device.
            for (int i = j; i < device.Settings_61850.server61850_ds.ds_list.Length; ++i)
            {
                for (int k = 0; k < device.Settings_61850.server61850_ds.ds_list[i].element_list.Length; ++k)
                {
                    device.Settings_61850.server61850_ds.ds_list[i].element_list[k].elmt_group = (byte)Controller_61850_Constants.DataSetElementTypes.NONE;
                    device.Settings_61850.server61850_ds.ds_list[i].element_list[k].elmt_index = 0;
                }
                device.Settings_61850.server61850_ds.ds_list[i].name = new byte[32];
                device.Settings_61850.server61850_ds.ds_list[i].ld_num = (int)Controller_61850_Constants.LogicalDeviceTypes.NONE;
            }
            return j;
        }

        /// <summary>
        /// Adds GetElementSize over every element slot, including slots whose group is 0.
        /// </summary>
        private int GetDataSize(Device_t.t_one_DS_settings ds)
        {
            int dsSize = 0;
            foreach (Device_t.t_DS_element_settings elm in ds.element_list)
            {                
                    dsSize += Device_t.DataSet_Settings.GetElementSize(elm);
            }
            return dsSize;
        }
        #endregion

        #region DataSets Settings Functions

        /// <summary>
        /// Starts from ds_list at the selected row's position, then scans all entries and switches
        /// to the last one whose name equals the row text. A name match therefore wins over
        /// position.
        /// </summary>
        private void lv_dataset_list_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView lv = (ListView)sender;
            
            if (lv.SelectedItems.Count > 0)
            {
                // The loop stops at whichever is shorter, ds_list or the row count, and breaks
                // after the first selected row.
                for (int i = 0; i < device.Settings_61850.server61850_ds.ds_list.Length; ++i)
                {
                    if (lv.Items.Count > i)
                    {
                        if (lv.Items[i].Selected)
                        {
                            Device_t.t_one_DS_settings ds_current_settings = device.Settings_61850.server61850_ds.ds_list[i];
                            foreach(var ds_item in device.Settings_61850.server61850_ds.ds_list)
                            {
                                if (String.Equals(lv.Items[i].Text, ds_item.GetDataSetName()))
                                    ds_current_settings = ds_item;
                            }
                            lv_selectedDS_elements.Items.Clear();
                            foreach (Device_t.t_DS_element_settings elm in ds_current_settings.element_list)
                            {
                                // A slot with group 0 is empty and skipped. Row numbers count only
                                // shown elements, so filled slots 0 and 4 become rows 1 and 2.
                                if (elm.elmt_group != 0)
                                {
                                    lv_selectedDS_elements.Items.Add((lv_selectedDS_elements.Items.Count + 1).ToString());
                                    // GetFullName is called once for each column, and its first
                                    // two entries fill the two columns.
                                    lv_selectedDS_elements.Items[lv_selectedDS_elements.Items.Count - 1].SubItems.Add(Device_t.DataSet_Settings.GetFullName(device.Settings_61850, elm)[0]);
                                    lv_selectedDS_elements.Items[lv_selectedDS_elements.Items.Count - 1].SubItems.Add(Device_t.DataSet_Settings.GetFullName(device.Settings_61850, elm)[1]);
                                }
                            }
                            break;
                        }
                    }
                }
                // The edit and delete items follow whether any row is selected.
                UpdateContextMenu(true);
            }
            else
            {
                UpdateContextMenu(false);
            }
        }

        /// <summary>
        /// Adds a dataset only if a free slot exists; with all 16 slots filled, nothing happens.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            int lastIndexDS = GetDSIndex_Last();

            if (lastIndexDS < device.Settings_61850.server61850_ds.ds_list.Length)
            {
                // The template starts from the struct default, with the name "DataSetDefault" and
                // 96 empty element slots.
                Device_t.t_one_DS_settings def_ds_settings = default(Device_t.t_one_DS_settings);
                def_ds_settings.name = System.Text.Encoding.ASCII.GetBytes("DataSetDefault");
                def_ds_settings.element_list = new Device_t.t_DS_element_settings[96];
                DataSetMenu dataSetMenuForm = new DataSetMenu(device, def_ds_settings);

                dataSetMenuForm.ShowDialog(); //add new dataset logic
                // The dialog result is stored in the first free slot only on OK, but the list is
                // redrawn either way.
                if (dataSetMenuForm.FormResult == DialogResult.OK)
                {
                    if (device.Settings_61850.server61850_ds.ds_list.Length > lastIndexDS)
                    {
                        device.Settings_61850.server61850_ds.ds_list[lastIndexDS] = dataSetMenuForm.actualDS_settings;
                    }
                }
                UpdateDataSetsSettingsOnForm();
            }
        }

        /// <summary>
        /// Edits the selected dataset. The dialog gets the GetCopy result instead of the stored
        /// entry. On OK the stored slot is replaced by actualDS_settings, the name listener gets
        /// the 0-based index, and the list is redrawn.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            int selectedIndexDS = GetDSIndex_Selected();
            if (selectedIndexDS > 0 && device.Settings_61850.server61850_ds.ds_list.Length >= selectedIndexDS)
            {
                Device_t.t_one_DS_settings currDS = device.Settings_61850.server61850_ds.ds_list[selectedIndexDS - 1].GetCopy();
                DataSetMenu dataSetMenuForm = new DataSetMenu(device, currDS);

                dataSetMenuForm.ShowDialog(); //edit dataset logic
                if (dataSetMenuForm.FormResult == DialogResult.OK)
                {
                    device.Settings_61850.server61850_ds.ds_list[selectedIndexDS - 1] = dataSetMenuForm.actualDS_settings;
                    if (device.nameUpdate_DS_delegate != null)
                        device.nameUpdate_DS_delegate(device, (selectedIndexDS - 1));
                    UpdateDataSetsSettingsOnForm();
                }
            }
        }

        /// <summary>
        /// Deletes the selected dataset by moving every later entry down one slot and clearing the
        /// last slot. For example, with 16 slots, deleting selection 3 makes slots 2 to 14 take 3
        /// to 15, and slot 15 is cleared.
        /// </summary>
        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            int selectedIndexDS = GetDSIndex_Selected();

            if (selectedIndexDS > 0 && device.Settings_61850.server61850_ds.ds_list.Length >= selectedIndexDS)
            {
                for (int i = selectedIndexDS - 1; i < device.Settings_61850.server61850_ds.ds_list.Length; ++i)
                {
                    if (i < device.Settings_61850.server61850_ds.ds_list.Length - 1)
                    {
                        device.Settings_61850.server61850_ds.ds_list[i] = (Device_t.t_one_DS_settings)device.Settings_61850.server61850_ds.ds_list[i + 1].DeepCopy();
                    }
                    else
                    {
                        device.Settings_61850.server61850_ds.ds_list[i].ld_num = (int)Controller_61850_Constants.LogicalDeviceTypes.NONE;
                        // The name becomes an empty array, and the resize then makes it 32 zero
                        // bytes.
                        device.Settings_61850.server61850_ds.ds_list[i].name = System.Text.Encoding.ASCII.GetBytes("");
                        Array.Resize(ref device.Settings_61850.server61850_ds.ds_list[i].name, 32);
                        for (int j = 0; j < device.Settings_61850.server61850_ds.ds_list[i].element_list.Length; ++j)
                        {                            
                            device.Settings_61850.server61850_ds.ds_list[i].element_list[j].elmt_group = (byte)Controller_61850_Constants.DataSetElementTypes.NONE;
                        }
                    }
                }


                // The delete listener gets the 0-based index of the removed slot, after the shift.
                if (device.delete_DS_delegate != null)
                    device.delete_DS_delegate(device, selectedIndexDS - 1);
                UpdateDataSetsSettingsOnForm();
            }
        }
        #endregion

        #region Files DataSets Menu
        /// <summary>
        /// Loads dataset settings from an XML file the user chooses. The whole dataset object is
        /// replaced only when one of the two serializers can read the file.
        /// </summary>
        private void toolStripMenuItem_load_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Filter = "XML (*.xml)|*.xml";
                fileDialog.DefaultExt = "xml";

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // One serializer expects the root element "server61850_ds", and the other
                    // expects the default root named after the type. The default-root one is tried
                    // first, at the start of the document.
                    System.Xml.Serialization.XmlSerializer serializer =
                        new System.Xml.Serialization.XmlSerializer(typeof(Device_t.t_server61850_DS_settings), new System.Xml.Serialization.XmlRootAttribute("server61850_ds"));
                    System.Xml.Serialization.XmlSerializer serializer_mono =
                        new System.Xml.Serialization.XmlSerializer(typeof(Device_t.t_server61850_DS_settings));
                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(fileDialog.FileName))
                    {
                        if (serializer_mono.CanDeserialize(reader)) //mono-settings case
                        {
                            Device_t.t_server61850_DS_settings ds_set = (Device_t.t_server61850_DS_settings)serializer_mono.Deserialize(reader);
                            device.Settings_61850.server61850_ds = new Controller_61850_DataSets_Settings(ds_set);
                        }
                        else
                        {
                            // If that fails, the reader jumps to the first later element named
                            // server61850_ds, for example one nested inside a larger settings
                            // file. If no such element exists, CanDeserialize fails and the
                            // settings stay unchanged.
                            reader.ReadToFollowing("server61850_ds");
                            if (serializer.CanDeserialize(reader))
                            {
                                Device_t.t_server61850_DS_settings ds_set = (Device_t.t_server61850_DS_settings)serializer.Deserialize(reader);
                                device.Settings_61850.server61850_ds = new Controller_61850_DataSets_Settings(ds_set);
                            }
                        }

                        // Runs once the file is open, whether or not anything was loaded.
                        UpdateSettings();
                    }//end using reader
                }
            }
        }//end function

        #endregion
    }//end class FormSCL
}//end namespace
