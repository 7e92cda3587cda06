/*
 * Builds a DXF text file from a template. The template is read into a list of lines, and the
 * group-code lines of each entity are spliced in right after the line "ENTITIES". The result is
 * then written out line by line. Call SetEntitiesLst before lazy_dxf_save. Read and write errors
 * are shown in a message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Policy;
using System.Windows.Forms;

namespace CommClassLib.dxf_export
{
    public class lazy_dxf_export
    {
        List<string> DocForImport;
        List<string> Blocks;
        List<string> Entities;

        private List<string> OutDoc;        // Данные из файла шаблона

        private List<string> TableBlockRecord;

        private string block_lst_filename = "blocks_lst.txt";
        private string block_record_lst_filename = "block_record_lst.txt";
        private string entities_lst_filename = "entities_lst.txt";
        private string template_filename;

        private List<DXF_entity> export_entities_lst;


        public lazy_dxf_export(string filename)
        {
            OutDoc = ReadDoc(filename);
            template_filename = filename;
            export_entities_lst = new List<DXF_entity>();

        }

        public void SetEntitiesLst(List<DXF_entity> lst)
        {
            export_entities_lst = lst;
        }


        public void lazy_dxf_save(string filename)
        {
            int outdoc_index = 0;

            // The template is read again on every save, so entities inserted by an earlier save do
            // not pile up in OutDoc.
            OutDoc = ReadDoc(template_filename);
            //  Вставка примитивов в раздел ENTITIES


            outdoc_index = OutDoc.FindIndex(x => x == "ENTITIES")+1;
            // The insert index is the line after "ENTITIES"; if the template has no such line,
            // FindIndex gives -1 and insertion starts at index 0. Advancing the index by each
            // entity's line count keeps the entities in list order.
            foreach (DXF_entity entity in export_entities_lst) {
                var gr_code = entity.GetGrpCodes();
                OutDoc.InsertRange(outdoc_index, gr_code);
                outdoc_index += gr_code.Count;
            }


            //  Запись в файл <DXF>
            WriteDoc(filename);
        }


        public List<string> ReadDoc(string filename)
        {
            string Line;
            List<string> lstDoc = new List<string>();
            try
            {
                using (StreamReader sr = new StreamReader(filename))
                {
                    do
                    {
                        Line = null;
                        // The null that ReadLine returns at end of file is also added, so the list
                        // always ends with a null entry; WriteLine writes that entry as an empty
                        // line.
                        Line = sr.ReadLine();
                        lstDoc.Add(Line);
                    } while (Line != null);
                }
            }
            catch (Exception e)
            {
                // After an error, the lines read so far are returned, which may be an empty list.
                MessageBox.Show("The file could not be read:" + e.Message);
            }

            return lstDoc;
        }

        public void WriteDoc(string filename)
        {
            try
            {
                using (StreamWriter sr = new StreamWriter(filename))
                {
                    for (int i = 0; i < OutDoc.Count; i++)
                    {
                        sr.WriteLine(OutDoc[i]);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("The file could not be write:" + e.Message);
            }
        }

    }
}
