/*
 * Host example: plays the port monitor's part (the native spooler plug-in, not here) for one print
 * job and no more. It drives OmpSrvcCtrlWrapper through the job of the file named on its command
 * line, in the order a port monitor calls it, and prints each result. Start it as
 *   mono PrintJobHost.exe <file> [<client machine> <port>]
 * With a client machine, the result is announced to it (see stubs/ResultReceiver); without one,
 * the example prints what GetLastResult holds.
 */
using System;
using System.IO;
using ompTalralinWrapper;

namespace PrintJobHost
{
    class Program
    {
        const int CHUNK_SIZE = 200 * 1024;

        static int Main(string[] args)
        {
            if (args.Length != 1 && args.Length != 3)
            {
                Console.Error.WriteLine("usage: mono PrintJobHost.exe <file> [<client machine> <port>]");
                return 2;
            }
            byte[] data = File.ReadAllBytes(args[0]);
            OmpSrvcCtrlWrapper wrapper = new OmpSrvcCtrlWrapper();

            string result = wrapper.PortInitialize(Environment.MachineName, 0);
            Console.WriteLine("PortInitialize: " + result);
            if (!IsTrue(result))
            {
                return 1;
            }
            wrapper.SetJobNo(1);
            if (args.Length == 3)
            {
                wrapper.SetAnnounceMachineInfo(args[1], int.Parse(args[2]));
            }
            int mode;
            Console.WriteLine("Opm_ReqPortLogin: " + wrapper.Opm_ReqPortLogin(Environment.UserName, string.Empty, "en", 0, out mode));

            string documentName = Path.GetFileName(args[0]);
            if (!wrapper.IsValidDocumentName(documentName))
            {
                documentName = wrapper.ConvertValidDocumentName(documentName);
            }
            Console.WriteLine("Document name: " + documentName);

            result = wrapper.Opm_ReqSendJobStart(documentName);
            Console.WriteLine("Opm_ReqSendJobStart: " + result);
            for (int offset = 0, index = 0; IsTrue(result) && offset < data.Length; offset += CHUNK_SIZE, index++)
            {
                byte[] chunk = new byte[Math.Min(CHUNK_SIZE, data.Length - offset)];
                Array.Copy(data, offset, chunk, 0, chunk.Length);
                result = wrapper.Opm_ReqSendJobData(index, chunk, chunk.Length);
                Console.WriteLine("Opm_ReqSendJobData({0}, {1} bytes): {2}", index, chunk.Length, result);
            }
            if (IsTrue(result))
            {
                Console.WriteLine("Opm_ReqSendJobEnd: " + wrapper.Opm_ReqSendJobEnd(documentName, 1));
            }
            else
            {
                Console.WriteLine("Opm_ReqSendJobCancel: " + wrapper.Opm_ReqSendJobCancel());
            }

            ompServiceCtrl.OpmSpoolResultNotifierInfo last = wrapper.GetLastResult();
            if (last != null)
            {
                Console.WriteLine("Last result: {0}, {1}, job {2}: {3}", last.Result, last.MessageType, last.JobID, last.GetMessage("en"));
            }
            Console.WriteLine("IsErrorJobDelete: " + wrapper.IsErrorJobDelete());
            Console.WriteLine("Opm_ReqPortLogout: " + wrapper.Opm_ReqPortLogout());
            return 0;
        }

        static bool IsTrue(string result)
        {
            return result.StartsWith(OmpSrvcCtrlWrapper.STR_RETURNVALUE_TRUE, StringComparison.OrdinalIgnoreCase);
        }
    }
}
