// Stand-in for the host's single line diagram (MIMIC) decoder. Not the decoder: it holds the
// objects, busbars and symbols it is given and writes them as an SCL Substation section.
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace MIMIC
{
    public enum Direction { UP, DOWN, LEFT, RIGHT }

    public class MIMICDecoder
    {
        private const string SCL_NAMESPACE = "http://www.iec.ch/61850/2003/SCL";
        private const string COORDINATES_NAMESPACE = "http://www.iec.ch/61850/2003/SCLcoordinates";

        private ArrayList objects = new ArrayList();
        private ArrayList busbars = new ArrayList();
        private ArrayList symbols = new ArrayList();

        /// <summary>
        /// The diagram the decoder starts from. The stand-in knows only the empty diagram
        /// (Empty.BIN, no bytes); a binary diagram with content is beyond it.
        /// </summary>
        public void SetData(Stream data)
        {
            if (data.ReadByte() != -1)
                throw new NotSupportedException("The decoder stand-in reads only an empty diagram.");
        }

        public void AddObject(ushort id, byte type, Hashtable attributes, ushort x, ushort y, ArrayList connectivityNodes)
        {
            objects.Add(new object[] { id, type, new Hashtable(attributes), x, y, new ArrayList(connectivityNodes) });
        }

        public void AddBusbar(string name, ArrayList connectivityNodes)
        {
            busbars.Add(new object[] { name, new ArrayList(connectivityNodes) });
        }

        public void SetTriangleSymbol(ushort x, ushort y, string connectivityNode, Direction direction)
        {
            symbols.Add(new object[] { "Triangle", x, y, connectivityNode, direction });
        }

        public void SetGroundSymbols(ushort x, ushort y, string connectivityNode, Direction direction)
        {
            symbols.Add(new object[] { "Ground", x, y, connectivityNode, direction });
        }

        /// <summary>
        /// Writes what the decoder holds as a Substation with one voltage level: one bay of the
        /// objects (conducting equipment with the decoder's type number and coordinates, one
        /// terminal per connectivity node), one bay per busbar, and the triangle and ground
        /// symbols as private elements.
        /// </summary>
        public XmlElement CreateSubstation(XmlDocument doc, string name)
        {
            XmlElement substation = doc.CreateElement("Substation", SCL_NAMESPACE);
            substation.SetAttribute("name", name);
            XmlElement voltageLevel = AddElement(substation, "VoltageLevel", "name", "VL1");
            XmlElement bay = AddElement(voltageLevel, "Bay", "name", "Bay1");
            ArrayList nodes = new ArrayList();

            foreach (object[] o in objects)
            {
                Hashtable attributes = (Hashtable)o[2];
                XmlElement equipment = AddElement(bay, "ConductingEquipment", "name", attributes.ContainsKey("name") ? (string)attributes["name"] : "E" + o[0]);
                equipment.SetAttribute("type", "MIMIC" + o[1]);
                foreach (DictionaryEntry attribute in attributes)
                    if ((string)attribute.Key != "name")
                        equipment.SetAttribute((string)attribute.Key, (string)attribute.Value);
                SetCoordinates(equipment, o[3], o[4]);
                foreach (string node in (ArrayList)o[5])
                {
                    AddElement(equipment, "Terminal", "cNodeName", node).SetAttribute("connectivityNode", name + "/VL1/Bay1/" + node);
                    if (!nodes.Contains(node))
                        nodes.Add(node);
                }
            }
            foreach (string node in nodes)
                AddElement(bay, "ConnectivityNode", "name", node).SetAttribute("pathName", name + "/VL1/Bay1/" + node);

            foreach (object[] b in busbars)
            {
                XmlElement busbar = AddElement(voltageLevel, "Bay", "name", (string)b[0]);
                foreach (string node in (ArrayList)b[1])
                    AddElement(busbar, "ConnectivityNode", "name", node).SetAttribute("pathName", name + "/VL1/" + b[0] + "/" + node);
            }

            foreach (object[] s in symbols)
            {
                XmlElement symbol = AddElement(bay, "Private", "type", "MIMIC-" + s[0]);
                SetCoordinates(symbol, s[1], s[2]);
                symbol.SetAttribute("cNodeName", (string)s[3]);
                symbol.SetAttribute("direction", s[4].ToString());
            }
            return substation;
        }

        private static void SetCoordinates(XmlElement element, object x, object y)
        {
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("sxy", "x", COORDINATES_NAMESPACE)).Value = x.ToString();
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("sxy", "y", COORDINATES_NAMESPACE)).Value = y.ToString();
        }

        private static XmlElement AddElement(XmlElement parent, string name, string attribute, string value)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name, SCL_NAMESPACE);
            element.SetAttribute(attribute, value);
            parent.AppendChild(element);
            return element;
        }
    }
}
