/*
 * Loads an XML file into a document and answers XPath queries scoped to one IED element, returning
 * the text of matched nodes as string arrays or single strings. ProcessXML must run before any
 * query, because it creates the navigator that every read uses. Description lookups first read ID
 * values under the IED, then look each ID up under a Descriptions element by its ID attribute.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;

namespace ObjectTypeWizardREX
{
	/// <summary>
	/// Summary description for WizardXML.
	/// </summary>
	public class WizardXML
	{
		private XmlDocument m_XMLDoc;
		private XPathNavigator m_XMLNavigator;
		
		public WizardXML()
		{
		}

		public void ProcessXML(string xmlPath)
		{
			m_XMLDoc = new XmlDocument();
			// With a null resolver, external resources referenced by the file are not fetched
			// during Load.
			m_XMLDoc.XmlResolver = null;
			m_XMLNavigator = m_XMLDoc.CreateNavigator();
			try
			{
				// On malformed XML or a missing file the error is shown and the document stays
				// empty, so later queries return empty results instead of throwing.
				m_XMLDoc.Load(xmlPath);
			}
			catch (System.Xml.XmlException ex) 
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
			catch (System.IO.FileNotFoundException ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}
		
		public void ReadValues(string sIED, string sColumnID, out string[] asValues)
		{
			// Example: sIED "A" and sColumnID "Mode" give //IED[@ID='A']//Mode/Value, which
			// matches Value children of Mode at any depth under that IED.
			string xpath = "//IED[@ID='" + sIED +"']//" + sColumnID + "/Value";
			MakeXPathQuery(xpath, out asValues);
		}

		public void ReadField(string sIED, string sColumnID, string sFieldID, out string[] asValues)
		{
			string xpath = "//IED[@ID='" + sIED +"']//" + sColumnID + "/" + sFieldID;
			MakeXPathQuery(xpath, out asValues);
		}

		public void MakeXPathQuery(string sXPath, out string[] asStrings)
		{
			XPathNodeIterator nodeItr = m_XMLNavigator.Select(sXPath);
			if (nodeItr.Count != 0)
			{
				asStrings = new string[nodeItr.Count];
				while(nodeItr.MoveNext())
				{
					// CurrentPosition is 1-based, so subtracting one fills the array from index 0
					// in document order.
					asStrings[nodeItr.CurrentPosition - 1] = nodeItr.Current.Value;
				}
			}
			else
			{
				asStrings = new string[0];
			}
		}

		public void MakeXPathQuery(string sXPath, out string sString)
		{
			XPathNodeIterator nodeItr = m_XMLNavigator.Select(sXPath);
			if (nodeItr.Count != 0)
			{
				sString = "";
				// Only the first match is kept, and an element with no text gives an empty string.
				if (nodeItr.MoveNext())
				{
					sString = nodeItr.Current.Value;
				}
			}
			else
			{
				sString = "";
			}
		}
		
		public void ReadDescriptions(string sIED, string sColumnID, out string[] asDescriptions)
		{
			string[] IDs;
			// The ID element's name is the column name plus "ID", for example Mode/ModeID.
			string xpath = "//IED[@ID='" + sIED +"']//" + sColumnID + "/" + sColumnID + "ID";
			MakeXPathQuery(xpath,out IDs);
			// Each description keeps the index of its ID. An ID with no description gives an empty
			// string.
			asDescriptions = new string[IDs.Length];
			for (int ii = 0; ii < IDs.Length; ii ++)
			{
				xpath = "//Descriptions//" + sColumnID + "[@ID='" + IDs[ii] + "']";
				MakeXPathQuery(xpath,out asDescriptions[ii]);
			}
		}

		public void ReadDescriptionsForField(string sIED, string sColumnID, string sField, out string[] asDescriptions)
		{
			string[] IDs;
			string xpath = "//IED[@ID='" + sIED +"']//" + sColumnID + "/" + sField;
			MakeXPathQuery(xpath,out IDs);
			asDescriptions = new string[IDs.Length];
			for (int ii = 0; ii < IDs.Length; ii ++)
			{
				// Only the "ID" suffix is removed: "ModeID" becomes "Mode" and "GridID" becomes "Grid".
				xpath = "//Descriptions//" + (sField.EndsWith("ID") ? sField.Substring(0, sField.Length - 2) : sField) + "[@ID='" + IDs[ii] + "']";
				MakeXPathQuery(xpath,out asDescriptions[ii]);
			}
		}
		public void ReadParameter(string sIED, out string[] parameters)
		{
			// Selects each child element of a Parameters element directly under the IED and
			// returns their texts.
			string xpath = "//IED[@ID='" + sIED +"']/Parameters/*";
			MakeXPathQuery(xpath,out parameters);
		}

	}
}
