/*
 * Loads a channel map XML file with ProcessXML, then ReadChannelMappings fills the caller's table,
 * for one IED and version, from channel number to the block names listed under that channel.
 * ProcessXML must run first, since it sets the navigator that reading uses.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;

namespace ObjectTypeWizardREX
{
	/// <summary>
	/// Reads the channel map file: for each IED and version, the function blocks behind each
	/// A/D channel, as
	/// &lt;IED ID="REX521" Version="G"&gt;&lt;Channel Number="29"&gt;&lt;Block&gt;NOC3LOW&lt;/Block&gt;&lt;/Channel&gt;&lt;/IED&gt;.
	/// </summary>
	public class ChannelXMLParser
	{
		private XmlDocument m_XMLDoc;
		private XPathNavigator m_XMLNavigator;

		public ChannelXMLParser()
		{
		}

		public void ProcessXML(string xmlPath)
		{
			m_XMLDoc = new XmlDocument();
			m_XMLDoc.XmlResolver = null;
			m_XMLDoc.Load(xmlPath);
			m_XMLNavigator = m_XMLDoc.CreateNavigator();
		}

		public void ReadChannelMappings(string sIED, string sVersion, ref Hashtable channels)
		{
			string xpath = "//IED[@ID='" + sIED + "' and @Version='" + sVersion + "']/Channel";
			XPathNodeIterator channelItr = m_XMLNavigator.Select(xpath);
			while (channelItr.MoveNext())
			{
				ushort channel = Convert.ToUInt16(channelItr.Current.GetAttribute("Number", ""));
				ArrayList blocks = new ArrayList();
				XPathNodeIterator blockItr = channelItr.Current.Select("Block");
				while (blockItr.MoveNext())
					blocks.Add(blockItr.Current.Value);
				// Keys are boxed ushorts, so lookups must use ushort; a repeated channel number
				// overwrites the earlier entry, and a channel without blocks gets an empty array.
				channels[channel] = (string[])blocks.ToArray(typeof(string));
			}
		}
	}
}
