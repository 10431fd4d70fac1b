// The example of the library calls: the function blocks behind an MMI file's channels.
// Reads the MMI file with ObjectTypeWizardREX.MMIParser.ReadParameters, the channel map file with
// MMI2ChannelMap.ProcessChannelMapFile, and prints the block names of each channel.
// Usage: mono MMIExample.exe MMIFILE CHANNELMAPFILE [IED [VERSION]]  (IED REX521, VERSION G by default)
using System;
using System.IO;
using ObjectTypeWizardREX;

namespace MMIExample
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: MMIExample MMIFILE CHANNELMAPFILE [IED [VERSION]]");
                return 2;
            }
            string ied = args.Length > 2 ? args[2] : "REX521";
            string version = args.Length > 3 ? args[3] : "G";

            ushort[] channels;
            MMI2ChannelMap channelMap = new MMI2ChannelMap();
            try
            {
                MMIParser.ReadParameters(File.ReadAllText(args[0]), out channels);
                channelMap.ProcessChannelMapFile(args[1], ied, version);
            }
            catch (Exception e)
            {
                // A short MMI file, a piece not starting with three digits or a bad map file.
                Console.Error.WriteLine("error: " + e.Message);
                return 1;
            }

            Console.WriteLine("{0} version {1}: {2} channels", ied, version, channels.Length);
            foreach (ushort channel in channels)
            {
                string[] blocks;
                channelMap.GetChannelBlockMapping(channel, out blocks);
                if (blocks == null)
                    Console.WriteLine("channel {0}: no blocks", channel);
                else
                    Console.WriteLine("channel {0}: {1}", channel, string.Join(" ", blocks));
            }
            return 0;
        }
    }
}
