// Stand-in for the host's SCL file generator. Not the generator: it writes the header, the
// decoder's Substation and one IED with one LDevice per function block file name, taking the
// LN elements that the files hold.
using System.Collections;
using System.IO;
using System.Xml;

namespace SCLFileGenerator
{
    public class SCLFileGenerator
    {
        private const string SCL_NAMESPACE = "http://www.iec.ch/61850/2003/SCL";

        /// <summary>
        /// Files of one name (a communication and a parameter description of one block) make one
        /// LDevice, in the order the names first come.
        /// </summary>
        public XmlDocument CreateSCLFile(string[] functionBlockFiles, string[] parameterFiles, string headerId, string iedName, string iedType, string manufacturer, string configVersion, string objectTypeName, bool includeDataTypes, bool includeCommunication, MIMIC.MIMICDecoder decoder, string sclVersion, string schemaVersion)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement scl = doc.CreateElement("SCL", SCL_NAMESPACE);
            doc.AppendChild(scl);

            XmlElement header = AddElement(scl, "Header", "id", headerId);
            header.SetAttribute("version", sclVersion);

            if (decoder != null)
                scl.AppendChild(decoder.CreateSubstation(doc, iedName));

            XmlElement ied = AddElement(scl, "IED", "name", iedName);
            ied.SetAttribute("type", iedType);
            ied.SetAttribute("manufacturer", manufacturer);
            ied.SetAttribute("configVersion", configVersion);
            XmlElement server = AddElement(AddElement(ied, "AccessPoint", "name", "AP1"), "Server", null, null);

            Hashtable devices = new Hashtable();
            ArrayList files = new ArrayList(functionBlockFiles);
            files.AddRange(parameterFiles);
            foreach (string file in files)
            {
                string name = Path.GetFileNameWithoutExtension(file);
                XmlElement device = (XmlElement)devices[name];
                if (device == null)
                {
                    device = AddElement(server, "LDevice", "inst", name);
                    AddElement(device, "LN0", "lnClass", "LLN0").SetAttribute("inst", "");
                    devices[name] = device;
                }

                XmlDocument description = new XmlDocument();
                description.XmlResolver = null;
                description.Load(file);
                foreach (XmlNode ln in description.SelectNodes("//*[local-name()='LN']"))
                {
                    XmlElement copy = AddElement(device, "LN", null, null);
                    foreach (XmlAttribute attribute in ln.Attributes)
                        copy.SetAttribute(attribute.Name, attribute.Value);
                }
            }
            return doc;
        }

        public XmlDocument CreateSCLFile(string[] functionBlockFiles, string[] parameterFiles, string headerId, string iedName, string iedType, string manufacturer, string configVersion, string objectTypeName, bool includeDataTypes, bool includeCommunication, string sclVersion, string schemaVersion)
        {
            return CreateSCLFile(functionBlockFiles, parameterFiles, headerId, iedName, iedType, manufacturer, configVersion, objectTypeName, includeDataTypes, includeCommunication, null, sclVersion, schemaVersion);
        }

        private static XmlElement AddElement(XmlElement parent, string name, string attribute, string value)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name, SCL_NAMESPACE);
            if (attribute != null)
                element.SetAttribute(attribute, value);
            parent.AppendChild(element);
            return element;
        }
    }
}
