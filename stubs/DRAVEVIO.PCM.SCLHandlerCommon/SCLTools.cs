// Stand-in for the host's SCL import and SCL handler tools. Not the tools.
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.SCLHandlerCommon
{
    public enum enumImportType { Update }
    public enum enumObjectTypeHandling { DontImportUnknown }
    public enum enumTechKeyDesignation { UseSCLNames }

    public class SCLImportOptions
    {
        public SCLImportOptions(enumImportType importType, enumTechKeyDesignation techKeyDesignation, enumObjectTypeHandling objectTypeHandling, Dictionary<string, string> versionInfo, bool useDesignUpgrade, bool importDataSource)
        {
        }
    }

    /// <summary>
    /// The host's "SCLImport" tool.
    /// </summary>
    public class SCLImport : ISCLImport
    {
        public void Import(string sclFileName, string iedName, IPCMNavigatorStructureObject nso)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The host's "SCLHandler" tool.
    /// </summary>
    public class SCLHandler : IPCMSCLHandler
    {
        public void ImportSCL(IPCMNavigatorStructureObject nso, string sclFileName)
        {
            throw new NotImplementedException();
        }

        public void ExportSCL(IPCMNavigatorStructureObject nso)
        {
            throw new NotImplementedException();
        }
    }
}
