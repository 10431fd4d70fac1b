// Stand-in for the host tool's communication API (DRAVEVIO.PCM.PCMInterfaces.Communication and
// DRAVEVIO.PCM.Communication), with a relay simulated by a name=value file. Not the host itself.
using System;
using System.Collections;
using System.IO;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.PCMInterfaces.Communication
{
    public enum FileTransferType { Normal, BufferOverflow }
    public enum ParameterAccessType { Normal, AccessParameterSpecificGroup }
    public enum ParameterJobStatus { InProgress, Success, Failed }
    public enum ParameterJobControl { Normal, Silent }

    public delegate void PCMParameterJobReadyEventHandler(ParameterJobStatus status, PCMParameterDescription[] description);
    public delegate void PCMParameterJobStatusEventHandler(ParameterJobStatus status, PCMParameterDescription[] description, int count, int totalCount);

    /// <summary>
    /// A protocol the type supports; the host reads its name only.
    /// </summary>
    public class PCMProtocolDefinition
    {
        private string name;

        public PCMProtocolDefinition(string name, int maxPacket, string version, FileTransferType fileTransfer, ParameterAccessType parameterAccess)
        {
            this.name = name;
        }

        public string Name { get { return name; } }
    }

    public interface IPCMCommunicationMode
    {
        PCMProtocolDefinition[] SupportedProtocols { get; }
    }

    public class PCMParameterDescription
    {
        private string name;
        private object value;

        public PCMParameterDescription(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }
        public object Value { get { return value; } set { this.value = value; } }
    }
}

namespace DRAVEVIO.PCM.ProjectDataServer
{
    public enum FileJobStatus { InProgress, Success, Failed }

    public class PCMFileDescription
    {
    }
}

namespace DRAVEVIO.PCM.Communication
{
    using DRAVEVIO.PCM.PCMInterfaces.Communication;

    /// <summary>
    /// Reads parameters from the relay. The relay is simulated by DeviceFile: each line
    /// name=value is a parameter it answers with.
    /// </summary>
    public class PCMCommunicationWrapper
    {
        /// <summary>
        /// The simulated relay: a name=value file, set by the host program.
        /// </summary>
        public static string DeviceFile = "";

        public PCMParameterJobReadyEventHandler PCMParameterJobReadyEventHandler;
        public PCMParameterJobStatusEventHandler PCMParameterJobStatusEventHandler;

        public int RetryCount { get; set; }
        public int RetryDelay { get; set; }

        public void BeginSession(IPCMNavigatorStructureObject nso, string address, string client, string password)
        {
        }

        /// <summary>
        /// Fills each description's value from the relay and reports the job ready: Success when
        /// the relay has every name, Failed when it lacks one. A relay that does not answer (no
        /// file, or one that cannot be read) leaves the job in progress, reported by the status event.
        /// </summary>
        public void StartParameterReadJob(PCMParameterDescription[] descriptions, ParameterJobControl control)
        {
            Hashtable relay = new Hashtable();
            try
            {
                foreach (string line in File.ReadAllLines(DeviceFile))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0)
                        relay[line.Substring(0, equals).Trim()] = line.Substring(equals + 1);
                }
            }
            catch (Exception)
            {
                if (PCMParameterJobStatusEventHandler != null)
                    PCMParameterJobStatusEventHandler(ParameterJobStatus.InProgress, descriptions, 0, descriptions.Length);
                return;
            }
            ParameterJobStatus status = ParameterJobStatus.Success;
            foreach (PCMParameterDescription description in descriptions)
            {
                if (relay.ContainsKey(description.Name))
                    description.Value = relay[description.Name];
                else
                    status = ParameterJobStatus.Failed;
            }
            if (PCMParameterJobReadyEventHandler != null)
                PCMParameterJobReadyEventHandler(status, descriptions);
        }

        public void EndSession()
        {
        }
    }
}
