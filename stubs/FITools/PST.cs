// Stand-in for the parameter setting tool's (PST) parameter and menu readers. Not the tool: a
// parameter is the Name element inside a commonSA:Parameter element of a parameter description
// file, named through the resource manager given (the key itself without one).
using System.Collections;
using System.Resources;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;

namespace PST
{
    public class ParameterData : IParameterTypeData
    {
        private string name;

        public ParameterData(string cases, string innerXml, ResourceManager resources)
        {
            XmlDocument parameter = new XmlDocument();
            parameter.LoadXml("<Parameter>" + innerXml + "</Parameter>");
            XmlNode keyNode = parameter.DocumentElement.SelectSingleNode("*[local-name()='Name']");
            string key = keyNode == null ? "" : keyNode.InnerText;
            name = resources == null ? key : resources.GetString(key);
        }

        public ParameterData(string cases, string innerXml, ResourceManager resources, IPCMNavigatorStructureObject nso)
            : this(cases, innerXml, resources)
        {
        }

        /// <summary>
        /// The parameter's text from the resources; null when they lack its key.
        /// </summary>
        public string Name { get { return name; } }
    }

    public class ParameterMenu : IParameterMenu
    {
        private string caption = "";
        private ArrayList parameters = new ArrayList();

        public string Caption { get { return caption; } set { caption = value; } }

        public ArrayList Parameters { get { return parameters; } }
    }

    public class MenuBuilder
    {
        /// <summary>
        /// One menu of the document's parameters. Its caption is the text of the root element's
        /// caption key, "" when the document has none.
        /// </summary>
        public IParameterMenu GetMenu(XmlDocument document, ResourceManager resources)
        {
            ParameterMenu menu = new ParameterMenu();
            if (document.DocumentElement == null)
                return menu;

            string caption = document.DocumentElement.GetAttribute("caption");
            if (caption != "")
                menu.Caption = resources == null ? caption : resources.GetString(caption);
            foreach (XmlElement parameter in document.SelectNodes("//*[local-name()='Parameter']"))
                menu.Parameters.Add(new ParameterData(parameter.GetAttribute("cases"), parameter.InnerXml, resources));
            return menu;
        }
    }
}
