/*
 * Writes a memory stream's contents as one password-protected entry in a new zip file, and reads
 * the first entry of such a file back into a memory stream. Both directions use the same
 * class-wide password, so Decompress can only read archives written with it. Compress reads from
 * the input stream's current position onward, so callers wanting the whole stream should rewind it
 * first.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace CommClassLib.Compression
{
    public class ICSharpZipWrapper
    {
        /// <summary>
        /// Shared by Compress and Decompress; an archive protected with any other password will
        /// fail to decrypt in Decompress.
        /// </summary>
        private const string DEFZIPPASS = "<ZIP_PASSWORD>";

        public static void Compress(MemoryStream memStreamIn, string _filename, string _zipEntryName)
        {
            using (ZipOutputStream zipFs = new ZipOutputStream(File.Create(_filename)))
            {
                zipFs.Password = DEFZIPPASS;

                byte[] buffer = new byte[4096];

                ZipEntry entry = new ZipEntry(_zipEntryName);
                zipFs.PutNextEntry(entry);

                int sourceBytes;
                // Copies in 4096-byte chunks until Read returns 0; for 10000 bytes the writes are
                // 4096, 4096, 1808, then a harmless zero-length write.
                do
                {
                    sourceBytes = memStreamIn.Read(buffer, 0, buffer.Length);
                    zipFs.Write(buffer, 0, sourceBytes);
                } while (sourceBytes > 0);

                // Finish completes the archive, including its central directory, before the stream
                // is closed.
                zipFs.Finish();
                zipFs.Close();
            }
        }

        public static MemoryStream Decompress(string _filename)
        {
            MemoryStream memStreamOut = new MemoryStream();
            using (ZipInputStream zipFs = new ZipInputStream(File.OpenRead(_filename)))
                try
                {
                    zipFs.Password = DEFZIPPASS;
                    
                    byte[] buffer = new byte[4096];

                    // Moves to the first entry only; any later entries in the archive are never
                    // read.
                    zipFs.GetNextEntry();

                    int sourceBytes;
                    do
                    {
                        sourceBytes = zipFs.Read(buffer, 0, buffer.Length);
                        memStreamOut.Write(buffer, 0, sourceBytes);
                    } while (sourceBytes > 0);

                    zipFs.Close();
                }
                catch (Exception)
                {
                    // Any failure after the file is opened, such as a wrong password or corrupt
                    // data, returns null. File.OpenRead runs outside this try, so a missing file
                    // throws instead.
                    return null;
                }

            // Rewinds so the caller reads the decompressed data from the start.
            memStreamOut.Position = 0;
            return memStreamOut;
        }
    }
}
