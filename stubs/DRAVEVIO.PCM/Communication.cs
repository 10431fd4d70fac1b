// Stand-in for the host tool's communication API (DRAVEVIO.PCM.PCMInterfaces.Communication and
// DRAVEVIO.PCM.Communication). Not the host itself.
using System;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.PCMInterfaces.Communication
{
    public enum FileTransferType { Normal, BufferOverflow }
    public enum ParameterAccessType { Normal, AccessParameterSpecificGroup }
    public enum ParameterJobStatus { InProgress, Success, Failed }
    public enum ParameterJobControl { Normal, Silent }

    public delegate void PCMParameterJobReadyEventHandler(ParameterJobStatus status, PCMParameterDescription[] description);
    public delegate void PCMParameterJobStatusEventHandler(ParameterJobStatus status, PCMParameterDescription[] description, int count, int totalCount);

    public class PCMProtocolDefinition
    {
        private string name;
        private int maxPacket;
        private string version;
        private FileTransferType fileTransfer;
        private ParameterAccessType parameterAccess;

        public PCMProtocolDefinition(string name, int maxPacket, string version, FileTransferType fileTransfer, ParameterAccessType parameterAccess)
        {
            this.name = name;
            this.maxPacket = maxPacket;
            this.version = version;
            this.fileTransfer = fileTransfer;
            this.parameterAccess = parameterAccess;
        }

        public string Name { get { return name; } }
        public int MaxPacket { get { return maxPacket; } }
        public string Version { get { return version; } }
        public FileTransferType FileTransfer { get { return fileTransfer; } }
        public ParameterAccessType ParameterAccess { get { return parameterAccess; } }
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
