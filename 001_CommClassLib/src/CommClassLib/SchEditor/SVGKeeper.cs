/*
 * Writes five SVG images, held as SchRes byte arrays, into a Res folder under the application base
 * directory and records each written path in SVGFilePathList so other code can load them from
 * disk. Delete removes the whole folder. Both Dispose and the finalizer call Delete, so the files
 * last only as long as the keeper.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CommClassLib.SchEditor
{    
    public class SVGKeeper:IDisposable
    {
        public List<string> SVGFilePathList;

        /// <summary>
        /// The same path for every SVGKeeper instance, so one instance's Delete removes files
        /// another instance has written.
        /// </summary>
        string root_path=Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Res");

        public SVGKeeper() 
        {
            SVGFilePathList = new List<string>(); 
        }


        /// <summary>
        /// Creates the folder if it is missing, ignoring errors, and writes only if the folder then
        /// exists. Each call appends the paths again, so calling Save twice lists each file twice.
        /// </summary>
        public void Save()
        {
            bool FolderReady=false;

            try
            {
                DirectoryInfo di = Directory.CreateDirectory(root_path);
            }
            catch (Exception) { }

            if (Directory.Exists(root_path))
            {
                FolderReady = true;
            }

            if (FolderReady)
            {               
                bool status=true;
                string fname;

                fname = Path.Combine(root_path, "key.svg");

                try
                {
                    File.WriteAllBytes(fname, SchRes.key);
                }
                catch (Exception){status = false; }

                if (status)
                {
                    SVGFilePathList.Add(fname);
                }

                fname = Path.Combine(root_path, "cmdport.svg");
                try
                {
                    File.WriteAllBytes(fname, SchRes.cmdport);
                }
                catch (Exception) { status = false; }

                if (status)
                {
                    SVGFilePathList.Add(fname);
                }

                fname = Path.Combine(root_path, "clemma.svg");
                try
                {
                    File.WriteAllBytes(fname, SchRes.clemma);
                }
                catch (Exception) { status = false; }

                if (status)
                {
                    SVGFilePathList.Add(fname);
                }

                fname = Path.Combine(root_path, "relaycoil.svg");
                try
                {
                    File.WriteAllBytes(fname, SchRes.RelayCoil);
                }
                catch (Exception) { status = false; }

                if (status)
                {
                    SVGFilePathList.Add(fname);
                }

                fname = Path.Combine(root_path, "relaycontact.svg");
                try
                {
                    File.WriteAllBytes(fname, SchRes.relaycontact);
                }
                catch (Exception) { status = false; }

                if (status)
                {
                    SVGFilePathList.Add(fname);
                }
            }
        }

        public void Delete()
        {
            try
            {
                // Deletes the folder and everything in it, including files Save did not write;
                // errors such as files in use are ignored.
                Directory.Delete(root_path, true);
            }
            catch (Exception) { }
        }

        #region --- IDisposable ---

        public void Dispose()
        {
            Delete();
            // The folder has already been deleted, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        ~SVGKeeper()
        {
            Delete();
        }

        #endregion        
    }
}
