/*
 * Turns one GOOSE subscription into PDF tables. GooseHeaderToTable lists seven header fields as
 * parameter/value rows through CreateTable. GooseStructureToTable emits an eight-cell row for each
 * subscribed node that belongs to the subscription, and CreateGooseDataTable lays those rows out.
 * Both pair value i with caption i + 1 from a Map dictionary, so values must be added in caption
 * key order. All text uses one shared Identity-H font.
 */
using static IEC61850App.UI.SubscriptionControlManual;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static IEC61850App.Utils.Pdf.PdfGooseExport.Map;

namespace IEC61850App.Utils.Pdf.PdfGooseExport
{
    static class PdfTableBuilder
    {
        /// <summary>
        /// IDENTITY_H encoding lets the font cover Unicode text such as the Cyrillic captions; the
        /// font file location comes from PdfExporter.FontPath.
        /// </summary>
        private static BaseFont baseFont = BaseFont.CreateFont(PdfExporter.FontPath, BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
        private static Font font = new Font(baseFont, 12, Font.NORMAL);
        private static Font boldFont = new Font(baseFont, 14, Font.BOLD);
        private static Dictionary<GooseNodeType, string> GooseNodeNames = new Dictionary<GooseNodeType, string>
        {
            {GooseNodeType.node_bitstring, "BitString"},
            {GooseNodeType.node_boolean, "Bool"},
            {GooseNodeType.node_int, "Int"},
            {GooseNodeType.node_none, "None"},
            {GooseNodeType.node_timestamp, "Timestamp"},
            {GooseNodeType.node_structure, "Struct"},
        };

        /// <summary>
        /// Values are added in the same order as the Map.Header keys 1 to 7, and the flags byte is
        /// turned into readable text by GetSignalsByFlags.
        /// </summary>
        public static PdfPTable GooseHeaderToTable(GooseDeviceSub sub, string name)
        {
            List<string> values = new List<string>();
            TableInfo t = new TableInfo(name, values, Map.Header);

            values.Add(sub.APPID.ToString());
            values.Add(sub.ConfRev.ToString());
            values.Add(sub.GOID.ToString());
            values.Add(sub.DataSet.ToString());
            values.Add(sub.GoCBRef.ToString());
            values.Add(sub.MACAddr.ToString());
            values.Add(GetSignalsByFlags(sub.flags));

            return CreateTable(t);
        }

        public static PdfPTable GooseStructureToTable(GooseDeviceSub sub, List<SubscriptionInfo_t> subscribedNodeList, string name)
        {
            List<string> values = new List<string>();
            TableInfo t = new TableInfo(name, values, GooseData);

            // Every node whose DeviceSub equals sub adds exactly eight values, one per GooseData
            // caption. A subscription with no matching nodes yields a table with captions only.
            foreach (SubscriptionInfo_t node in subscribedNodeList)
            {
                if (node.DeviceSub == sub)
                {
                    values.Add(sub.Name);
                    values.Add(sub.GOID);
                    values.Add(sub.GoCBRef);
                    // APPID is shown in decimal and hex, e.g. 4097 becomes "4097 (0x1001)".
                    values.Add($"{sub.APPID.ToString("d")} (0x{sub.APPID.ToString("x")})");
                    values.Add(sub.ConfRev.ToString());
                    // A failed node lookup becomes "-" so the row still has eight cells and the
                    // later values stay in their columns.
                    try
                    {
                        values.Add(node.DeviceSub.GetSpecificNode(node.Command.valuePath.levelNum, node.Command.valuePath.activLvlCount).FullPath);
                    }
                    catch (Exception)
                    {
                        values.Add("-");
                    }

                    try
                    {
                        values.Add(node.DeviceSub.GetSpecificNode(node.Command.qualityPath.levelNum, node.Command.qualityPath.activLvlCount).FullPath);
                    }
                    catch (Exception)
                    {
                        values.Add("-");
                    }

                    values.Add(node.Command.numTX.ToString());
                }
            }
            return CreateGooseDataTable(t);
        }

        /// <summary>
        /// Tallies nodes per type into an array indexed by the enum's integer value, so enum values
        /// must run from 0 to the member count minus one. A null collection returns 1 rather than
        /// 0.
        /// </summary>
        private static int GetElmntNum(List<GooseDataNode> collection, GooseNodeType type)
        {
            if (collection == null) return 1;
            int[] result = new int[Enum.GetValues(typeof(GooseNodeType)).Length];
            foreach (var item in collection)
            {
                result[Convert.ToInt32(item.NodeType)]++;
            }
            return result[Convert.ToInt32(type)];
        }

        private static PdfPTable CreateGooseDataTable(TableInfo t)
        {
            PdfPTable datatable = new PdfPTable(8)
            {
                HorizontalAlignment = 3,
                WidthPercentage = 105
            };
            // Eight relative widths, one per GooseData column; the two 100f columns hold GOID and
            // GoCBRef.
            datatable.SetWidths(new float[] { 35f, 100f, 100f, 35f, 20f, 40f, 40f, 20f });
            PdfPCell HeaderCell = null;
            HeaderCell = new PdfPCell(new Phrase(t.Name, font))
            {
                Border = 0,
                PaddingBottom = 5f,
                PaddingTop = 10f,
                Colspan = 8,
                HorizontalAlignment = 1
            };
            datatable.AddCell(HeaderCell);
            // Captions are read by key i + 1, so the map needs keys 1 to Count without gaps or the
            // lookup throws KeyNotFoundException.
            for (int i = 0; i < t.IndexToName.Count; i++)
            {
                HeaderCell = new PdfPCell(new Phrase(new Phrase(t.IndexToName[i + 1], font)))
                {
                    BackgroundColor = BaseColor.LightGray,
                    HorizontalAlignment = 1
                };
                datatable.AddCell(HeaderCell);
            }

            // Cells fill the table left to right, so each run of eight values forms one row.
            for (int i = 0; i < t.Values.Count; i++)
            {
                HeaderCell = new PdfPCell(new Phrase(t.Values[i], font))
                {
                    PaddingBottom = 5f,
                    Rotation = -90
                };
                datatable.AddCell(new Phrase(t.Values[i], font));
            }

            return datatable;
        }

        private static PdfPTable CreateTable(TableInfo t)
        {
            PdfPTable datatable = new PdfPTable(2);

            PdfPCell HeaderCell = new PdfPCell(new Phrase(t.Name, font))
            {
                Border = 0,
                PaddingBottom = 5f,
                PaddingTop = 10f,
                Colspan = 2,
                HorizontalAlignment = 1
            };
            datatable.AddCell(HeaderCell);
            HeaderCell = new PdfPCell(new Phrase(new Phrase("Параметр", font)))
            {
                BackgroundColor = BaseColor.LightGray,
                HorizontalAlignment = 1
            };
            datatable.AddCell(HeaderCell);
            HeaderCell = new PdfPCell(new Phrase(new Phrase("Значение", font)))
            {
                BackgroundColor = BaseColor.LightGray,
                HorizontalAlignment = 1
            };
            datatable.AddCell(HeaderCell);

            // The loop runs over values, not captions: value i gets caption i + 1. With the
            // null-conditional, a null map such as Map.None gives null caption text instead of
            // throwing.
            for (int i = 0; i < t.Values.Count; i++)
            {
                HeaderCell = new PdfPCell(new Phrase(t.IndexToName?[i + 1], font))
                {
                    PaddingBottom = 5f
                };
                datatable.AddCell(HeaderCell);
                HeaderCell = new PdfPCell(new Phrase(t.Values[i], font))
                {
                    PaddingBottom = 5f
                };
                datatable.AddCell(new Phrase(t.Values[i], font));
            }

            return datatable;
        }

        /// <summary>
        /// Mask 8 adds the first text and mask 16 a second line. For example, 24 gives both texts
        /// separated by a newline, 8 gives only the first, and 0 gives "-".
        /// </summary>
        private static string GetSignalsByFlags(byte flags)
        {
            StringBuilder sb = new StringBuilder();
            if ((flags & 8) != 0)
            {
                sb.Append("Неисправность при потере");
            }
            if ((flags & 16) != 0)
            {
                sb.Append("\n");
                sb.Append("Предупреждение при потере");
            }
            if (!String.IsNullOrEmpty(sb.ToString()))
            {
                return sb.ToString();
            }
            return "-";
        }
    }
}
