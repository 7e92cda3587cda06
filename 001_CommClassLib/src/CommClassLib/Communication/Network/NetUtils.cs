/*
 * Runs the system arp tool with "-d *" to delete ARP cache entries, hidden and without a shell.
 * The call returns once the process starts; it neither waits for the process to finish nor checks
 * its result.
 */
using System.Diagnostics;


namespace CommClassLib.Communication.Network
{
    public static class NetUtils
    {
        /// <summary>
        /// Удалить запись из arp кэша на компе для переподключения к мипу
        /// </summary>
        public static void SendARPCacheClear()
        {
            SendCmd("arp", "-d *");
        }

        private static void SendCmd(string filename, string arguments)
        {
            ProcessStartInfo startinfo = new ProcessStartInfo();

            Process myprocess = new Process();

            startinfo.FileName = filename;
            startinfo.RedirectStandardInput = false;
            startinfo.CreateNoWindow = true;
            startinfo.WindowStyle = ProcessWindowStyle.Hidden;
            startinfo.RedirectStandardOutput = false;
            startinfo.Arguments = arguments;
            startinfo.UseShellExecute = false;

            myprocess = Process.Start(startinfo);
        }
    }
}
