// Stand-in for the host's SCL import and SCL handler tools. Not the tools: import reads one IED
// of a .cid file and makes its LDevices (and their LNs) the IED object's children through the
// host kernel; export writes the IED object and its children back to a .cid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.Host;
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
            SCLFile.Import(nso, sclFileName, iedName);
        }
    }

    /// <summary>
    /// The host's "SCLHandler" tool.
    /// </summary>
    public class SCLHandler : IPCMSCLHandler
    {
        /// <summary>
        /// Imports the file's IED named as the object, or its first IED.
        /// </summary>
        public void ImportSCL(IPCMNavigatorStructureObject nso, string sclFileName)
        {
            SCLFile.Import(nso, sclFileName, null);
        }

        public void ImportSCL(IPCMNavigatorStructureObject nso, string sclFileName, SCLImportOptions options)
        {
            SCLFile.Import(nso, sclFileName, null);
        }

        /// <summary>
        /// Writes the object and its children to &lt;data location&gt;/&lt;caption&gt;.cid.
        /// </summary>
        public void ExportSCL(IPCMNavigatorStructureObject nso)
        {
            string fileName = Path.Combine(nso.Kernel.PCMDataLocation, nso.Caption + ".cid");
            Directory.CreateDirectory(nso.Kernel.PCMDataLocation);
            SCLFile.Export((PCMNavigatorStructureObject)nso).Save(fileName);
            PCMOutputWindow.Current.OutputText("SCL exported: " + fileName);
        }
    }

    internal static class SCLFile
    {
        private const string SCL_NAMESPACE = "http://www.iec.ch/61850/2003/SCL";
        private const string PARAMETER_TABLE = "DRAVEVIOParameterDataPropertyTable";
        private const string SCL_TABLE = "SCL";

        /// <summary>
        /// Replaces the object's children by the LDevices, each with its LNs, of the IED named
        /// (without a name: named as the object, else the first), and sets the object's
        /// SCLIedType to the IED's type. A device named NOC3LOW_D and its nodes get FunctionID
        /// NOC3LOW and FunctionRevision D in their General and DRAVEVIOParameterDataPropertyTable
        /// tables; a node keeps its SCL attributes in its SCL table.
        /// </summary>
        public static void Import(IPCMNavigatorStructureObject nso, string sclFileName, string iedName)
        {
            XmlDocument scl = new XmlDocument();
            scl.XmlResolver = null;
            scl.Load(sclFileName);
            string name = iedName == null ? nso.Caption : iedName;
            XmlNodeList ieds = scl.GetElementsByTagName("IED", SCL_NAMESPACE);
            XmlElement ied = iedName == null && ieds.Count > 0 ? (XmlElement)ieds[0] : null;
            foreach (XmlElement element in ieds)
                if (element.GetAttribute("name") == name)
                    ied = element;
            if (ied == null)
                throw new Exception("No IED " + name + " in " + sclFileName);

            PCMKernel kernel = (PCMKernel)nso.Kernel;
            PCMNavigatorStructureObject parent = (PCMNavigatorStructureObject)nso;
            RemoveChildren(kernel, parent);
            foreach (XmlElement device in ied.GetElementsByTagName("LDevice", SCL_NAMESPACE))
            {
                PCMNavigatorStructureObject deviceNso = kernel.CreateObject(parent, DataStructureObjectType.LogicalDevice, null, device.GetAttribute("inst"));
                SetFunction(deviceNso, device.GetAttribute("inst"));
                foreach (XmlElement node in device.GetElementsByTagName("LN", SCL_NAMESPACE))
                {
                    PCMNavigatorStructureObject nodeNso = kernel.CreateObject(deviceNso, DataStructureObjectType.LogicalNode, null, node.GetAttribute("prefix") + node.GetAttribute("lnClass") + node.GetAttribute("inst"));
                    SetFunction(nodeNso, device.GetAttribute("inst"));
                    foreach (XmlAttribute attribute in node.Attributes)
                        SetProperty(nodeNso.Dso, attribute.Name, SCL_TABLE, attribute.Value);
                }
            }
            SetProperty(nso.Dso, "SCLIedType", DataStructureObject.GeneralTable, ied.GetAttribute("type"));
        }

        public static XmlDocument Export(PCMNavigatorStructureObject nso)
        {
            XmlDocument scl = new XmlDocument();
            scl.AppendChild(scl.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = (XmlElement)scl.AppendChild(scl.CreateElement("SCL", SCL_NAMESPACE));
            AddElement(root, "Header", "id", nso.Caption);
            XmlElement ied = AddElement(root, "IED", "name", nso.Caption);
            ied.SetAttribute("type", nso.Dso.HasProperty("SCLIedType") ? (string)nso.Dso.GetPropertyValue("SCLIedType") : "");
            XmlElement server = AddElement(AddElement(ied, "AccessPoint", "name", "AP1"), "Server", null, null);
            foreach (PCMNavigatorStructureObject deviceNso in nso.GetChildren())
            {
                XmlElement device = AddElement(server, "LDevice", "inst", deviceNso.Caption);
                AddElement(device, "LN0", "lnClass", "LLN0").SetAttribute("inst", "");
                foreach (PCMNavigatorStructureObject nodeNso in deviceNso.GetChildren())
                {
                    XmlElement node = AddElement(device, "LN", null, null);
                    foreach (PropertySpec ps in nodeNso.Dso.GetPropertyTable(SCL_TABLE).Properties)
                        node.SetAttribute(ps.Name, (string)nodeNso.Dso.GetPropertyValue(ps.Name, SCL_TABLE));
                }
            }
            return scl;
        }

        private static void SetFunction(PCMNavigatorStructureObject nso, string name)
        {
            int separator = name.LastIndexOf('_');
            foreach (string table in new string[] { DataStructureObject.GeneralTable, PARAMETER_TABLE })
            {
                SetProperty(nso.Dso, "FunctionID", table, separator < 0 ? name : name.Substring(0, separator));
                SetProperty(nso.Dso, "FunctionRevision", table, separator < 0 ? "" : name.Substring(separator + 1));
            }
        }

        private static void SetProperty(IDataStructureObject dso, string name, string table, string value)
        {
            if (dso.HasProperty(name, table))
                dso.SetPropertyValue(name, table, value);
            else
                dso.CreatePropertySpec(new PropertySpec(name, typeof(string)), table, value);
        }

        /// <summary>
        /// Takes the object's descendants out of every structure.
        /// </summary>
        private static void RemoveChildren(PCMKernel kernel, PCMNavigatorStructureObject nso)
        {
            foreach (PCMNavigatorStructureObject child in nso.GetChildren())
            {
                RemoveChildren(kernel, child);
                foreach (PCMNavigatorStructure structure in kernel.Navigator.GetStructures())
                    if (structure.Find(child.Dso) != null)
                        structure.Remove(structure.Find(child.Dso));
            }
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
