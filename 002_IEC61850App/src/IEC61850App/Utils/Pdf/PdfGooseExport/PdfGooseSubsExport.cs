/*
 * Exports GOOSE subscriptions to a landscape A4 PDF at a path chosen in a save dialog. ExportSubs
 * draws a title page at fixed coordinates through AddMainPage. For each valid subscription it then
 * adds a header table page and a data table page, both built by PdfTableBuilder.
 * subscribedNodeList is passed along so the data table can pick the nodes bound to that
 * subscription. Only IOException is caught and shown to the user.
 */
using static IEC61850App.UI.SubscriptionControlManual;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IEC61850App.Utils.Pdf.PdfGooseExport
{
    class PdfGooseSubsExporter : PdfExporter
    {
        public PdfGooseSubsExporter() : base() { }

        public void ExportSubs(List<GooseDeviceSub> subscriptions, List<SubscriptionInfo_t> subscribedNodeList)
        {
            // An empty list only shows an information message and never opens the save dialog.
            if (subscriptions.Count > 0)
            {
                Document document = new Document(PageSize.A4.Rotate());

                using (SaveFileDialog saveFile = new SaveFileDialog())
                {
                    saveFile.Filter = "PDF (*.pdf)|*.pdf";
                    saveFile.DefaultExt = "pdf";
                    // Cancelling the dialog leaves the method without creating a file.
                    if (saveFile.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // The writer must be attached with GetInstance before Open, and Open
                            // must come before anything is drawn or added.
                            PdfWriter pdfWriter = PdfWriter.GetInstance(document, new System.IO.FileStream(saveFile.FileName, System.IO.FileMode.Create));
                            document.Open();
                            AddMainPage(pdfWriter);
                            document.NewPage();

                            foreach (GooseDeviceSub sub in subscriptions)
                            {
                                // Subscriptions failing IsValid get no pages, but the title page
                                // is still written even if none pass.
                                if (sub.IsValid())
                                {
                                    document.Add(PdfTableBuilder.GooseHeaderToTable(sub, String.Format("{0} {1}", "Заголовок", sub.Name)));
                                    document.NewPage();
                                    document.Add(PdfTableBuilder.GooseStructureToTable(sub, subscribedNodeList, String.Format("{0} {1}", "Данные", sub.Name)));
                                    document.NewPage();
                                }
                            }
                            document.Close();
                            MessageBox.Show("Goose-подписки успешно сохранены", "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        catch (System.IO.IOException ex)
                        {
                            MessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("GOOSE-подписки отсутствуют", "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }           
        }

        /// <summary>
        /// Draws straight onto the current page at absolute coordinates in points; on landscape A4,
        /// about 842 points wide, x = 420 centres the footer line. In the dd/MM/yyyy pattern, '/'
        /// is replaced by the current culture's date separator.
        /// </summary>
        private void AddMainPage(PdfWriter pdfWr)
        {
            PdfContentByte cb = pdfWr.DirectContent;
            cb.BeginText();
            cb.SetFontAndSize(baseFont, 24);
            cb.ShowTextAligned(Element.ALIGN_LEFT, String.Format("{0} 61850Conf", "Бланк GOOSE-подписок ПО"), 150, 380, 0);
            cb.SetFontAndSize(baseFont, 14);
            cb.ShowTextAligned(Element.ALIGN_LEFT, String.Format("{0}: {1}", "Дата", DateTime.Today.ToString("dd/MM/yyyy")), 50, 270, 0);
            cb.ShowTextAligned(Element.ALIGN_LEFT, String.Format("{0}: {1}", "Версия прошивки модуля", device.mainInfo61850.fw_version), 50, 250, 0);
            cb.EndText();
            cb.BeginText();
            cb.SetFontAndSize(baseFont, 12);
            cb.ShowTextAligned(Element.ALIGN_CENTER, "Sample Systems Ltd.", 420, 20, 0);
            cb.EndText();
        }
    }
}
