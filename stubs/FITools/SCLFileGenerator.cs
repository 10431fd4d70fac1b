// Stand-in for the host's SCL file generator. Not the generator.
using System;
using System.Xml;

namespace SCLFileGenerator
{
    public class SCLFileGenerator
    {
        public XmlDocument CreateSCLFile(string[] functionBlockFiles, string[] parameterFiles, string headerId, string iedName, string iedType, string manufacturer, string configVersion, string objectTypeName, bool includeDataTypes, bool includeCommunication, MIMIC.MIMICDecoder decoder, string sclVersion, string schemaVersion)
        {
            throw new NotImplementedException();
        }

        public XmlDocument CreateSCLFile(string[] functionBlockFiles, string[] parameterFiles, string headerId, string iedName, string iedType, string manufacturer, string configVersion, string objectTypeName, bool includeDataTypes, bool includeCommunication, string sclVersion, string schemaVersion)
        {
            return CreateSCLFile(functionBlockFiles, parameterFiles, headerId, iedName, iedType, manufacturer, configVersion, objectTypeName, includeDataTypes, includeCommunication, null, sclVersion, schemaVersion);
        }
    }
}
