// Stand-in for the parameter setting tool's (PST) parameter and menu readers. Not the tool.
using System;
using System.Resources;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;

namespace PST
{
    public class ParameterData : IParameterTypeData
    {
        private string name = "";

        public ParameterData(string cases, string innerXml, ResourceManager resources)
        {
        }

        public ParameterData(string cases, string innerXml, ResourceManager resources, IPCMNavigatorStructureObject nso)
            : this(cases, innerXml, resources)
        {
        }

        public string Name { get { return name; } }
    }

    public class ParameterMenu : IParameterMenu
    {
        private string caption = "";

        public string Caption { get { return caption; } set { caption = value; } }
    }

    public class MenuBuilder
    {
        public IParameterMenu GetMenu(XmlDocument document, ResourceManager resources)
        {
            return new ParameterMenu();
        }
    }
}
