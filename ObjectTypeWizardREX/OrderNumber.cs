/*
 * Builds an order number by joining the code picked from each of several code lists, and maps a
 * typed order number back to list indices. SetIdentityStrings fills the lists and the properties
 * store one chosen index per field. Get and the Get... methods then index the lists, so the lists
 * must be filled first or those calls throw. The built string puts codes in a fixed order, which
 * GetComboSelectFromString reads back by character position. The IED type is kept as a selection
 * but is not part of the built string, and CheckFieldValidity tests whether a text is new to a
 * field's list.
 */
using System.Collections;

namespace ObjectTypeWizardREX
{
	/// <summary>
	/// Summary description for OrderNumber.
	/// </summary>
	public class OrderNumber
	{
		public enum FieldType : int
		{
			IED = 0,
			Revision = 1,
			TypeOfHardware = 2,
			PowerSupply = 3,
			OpticalConnector = 4,
			ConfigurationName = 5,
			RearCommunication = 6,
			DisplayLanguage = 7,
			ConfigurationRevision = 8
		};

		private string orderNumber;
		/// <summary>
		/// Each of these is an index into the matching list below, not a code, and each starts at
		/// 0.
		/// </summary>
		private int revision;
		private int typeOfHardware;
		private int powerSupply;
		private int opticalConnector;
		private int rearCommunication;
		private int configurationNames;
		private int iedType;
		private int displayLanguage;
		private int configurationRevision;

		/// <summary>
		/// Code lists, one per field. The position of a code in its list is the index the
		/// selections refer to.
		/// </summary>
		private ArrayList asPowerSupplies = new ArrayList();
		private ArrayList asRevisions = new ArrayList();
		private ArrayList asOpticalConnectors = new ArrayList();
		private ArrayList asTypeOfHarwares = new ArrayList();
		private ArrayList asIEDTypes = new ArrayList();
		private ArrayList asConfigurationNames = new ArrayList();
		private ArrayList asRearCommunications = new ArrayList();
		private ArrayList asDisplayLanguages = new ArrayList();
		private ArrayList asConfigurationRevisions = new ArrayList();

		public OrderNumber()
		{
			orderNumber = "";
			revision = 0;
			typeOfHardware = 0;
			opticalConnector = 0;
			rearCommunication = 0;
			configurationNames = 0;
			iedType = 0;
			powerSupply = 0;
			displayLanguage = 0;
			configurationRevision = 0;
		}

		/// <summary>
		/// The string is rebuilt from the current selections on each call, so a changed property
		/// shows up at the next Get.
		/// </summary>
		public string Get()
		{
			orderNumber = parse();
			return orderNumber;
		}

		public void GetComboSelectFromString(string typedString, out int[] comboSelect)
		{
			// Slots 0-7 hold revision, hardware, power supply, optical connector, rear
			// communication, configuration name, configuration revision and display language. The
			// IED type has no slot.
			comboSelect = new int[8]; //8 Combo Boxes : Revision, type of hardware, Power Supply, Optical Connector
			for (int i = 0; i < 8; i ++)
				comboSelect[i] = 0;
			// Characters map by position: 0 revision, 1 hardware, 2 power supply, 3 optical
			// connector, 4 rear communication, 5-7 configuration name, 8 configuration revision,
			// 9-10 display language. This matches parse output only when the codes have those
			// lengths.
			if (typedString.Length >= 1)
			{
				for (int rev = 0; rev < asRevisions.Count; rev ++)
				{
					// The loop does not stop at a match, so if two entries are equal the later
					// index wins. No match leaves 0, which is indistinguishable from picking the
					// first entry.
					if (typedString.Substring(0,1) == asRevisions[rev].ToString())
						comboSelect[0] = rev;
				}
			}

			if(typedString.Length >= 2)
			{
				for (int type = 0; type < asTypeOfHarwares.Count ; type ++)
				{
					if (typedString.Substring(1,1) == asTypeOfHarwares[type].ToString())
						comboSelect[1] = type;
				}
			}

			if(typedString.Length >= 3)
			{
				for (int supply = 0 ; supply < asPowerSupplies.Count ; supply++)
				{
					if (typedString.Substring(2,1) == asPowerSupplies[supply].ToString())
						comboSelect[2] = supply;
				}
			}

			if(typedString.Length >= 4)
			{
				for (int optcode = 0; optcode < asOpticalConnectors.Count; optcode ++)
				{
					if (typedString.Substring(3,1) == asOpticalConnectors[optcode].ToString())
						comboSelect[3] = optcode;
				}
			}

			if(typedString.Length >= 5)
			{
				for (int rear = 0; rear < asRearCommunications.Count; rear ++)
				{
					if (typedString.Substring(4,1) == asRearCommunications[rear].ToString())
						comboSelect[4] = rear;
				}
			}

			// The configuration name is read only once all three of its characters are present, so
			// a typed string of length 6 or 7 leaves slot 5 at 0.
			if(typedString.Length >= 8)
			{
				for (int conf = 0; conf < asConfigurationNames.Count; conf ++)
				{
					if (typedString.Substring(5,3) == asConfigurationNames[conf].ToString())
						comboSelect[5] = conf;
				}
			}

			if(typedString.Length >= 9)
			{
				for (int confrev = 0; confrev < asConfigurationRevisions.Count; confrev ++)
				{
					if (typedString.Substring(8,1) == asConfigurationRevisions[confrev].ToString())
						comboSelect[6] = confrev;
				}
			}

			// Example: with languages {"EN","DE"} and an 11-character string ending in "DE", slot
			// 7 becomes 1. A 10-character string leaves it at 0.
			if(typedString.Length >= 11)
			{
				for (int lang = 0; lang < asDisplayLanguages.Count; lang ++)
				{
					if (typedString.Substring(9,2) == asDisplayLanguages[lang].ToString())
						comboSelect[7] = lang;
				}
			}
		}

		/// <summary>
		/// Codes are appended as revision, hardware, power supply, optical connector, rear
		/// communication, configuration name, configuration revision, display language. Example:
		/// picks "A","1","H","N","0","CFG","1","EN" give "A1HN0CFG1EN".
		/// </summary>
		private string parse()
		{
			string ordernum = "";
			ordernum += asRevisions[revision];
			ordernum += asTypeOfHarwares[typeOfHardware];
			ordernum += asPowerSupplies[powerSupply];
			ordernum += asOpticalConnectors[opticalConnector];
			ordernum += asRearCommunications[rearCommunication];
			ordernum += asConfigurationNames[configurationNames];
			ordernum += asConfigurationRevisions[configurationRevision];
			ordernum += asDisplayLanguages[displayLanguage];
			return ordernum;
		}

		#region Accessors
		/// <summary>
		/// Setters store any int unchecked. An index past its list throws only later, in parse or
		/// the matching Get... method.
		/// </summary>
		public int Revision
		{
			get {return revision; }
			set { revision = value; }
		}

		public int TypeOfHardware
		{
			get {return typeOfHardware;}
			set { typeOfHardware = value;}
		}

		public int PowerSupply
		{
			get {return powerSupply;}
			set { powerSupply = value;}
		}

		public int OpticalConnector
		{
			get {return opticalConnector;}
			set { opticalConnector = value;}
		}

		public int RearCommunication
		{
			get {return rearCommunication;}
			set { rearCommunication = value;}
		}

		public int ConfigurationNames
		{
			get {return configurationNames;}
			set { configurationNames = value;}
		}

		public int IEDType
		{
			get {return iedType;}
			set { iedType = value;}
		}

		public int DisplayLanguage
		{
			get {return displayLanguage;}
			set { displayLanguage = value;}
		}

		public int ConfigurationRevision
		{
			get {return configurationRevision;}
			set { configurationRevision = value;}
		}

		#endregion

		/// <summary>
		/// All lists are cleared before any is refilled, and existing selection indices are kept,
		/// so they may now point at different codes or past the end. A null array makes AddRange
		/// throw, leaving that list and the ones after it empty. Arguments are positional and in a
		/// different order from GetIdentityStrings: power supplies come before revisions here.
		/// </summary>
		public void SetIdentityStrings(string[] _asIEDTypes, 
			string[] _asPowerSupplies,
			string[] _asRevisions, 
			string[] _asOpticalConnectors,
			string[] _asTypeOfHarwares,
			string[] _asConfigurationNames,
			string[] _asRearCommunications,
			string[] _asDisplayLanguages,
			string[] _asConfigurationRevisions)
		{
			asIEDTypes.Clear();
			asOpticalConnectors.Clear();
			asTypeOfHarwares.Clear();
			asRevisions.Clear();
			asPowerSupplies.Clear();
			asConfigurationNames.Clear();
			asRearCommunications.Clear();
			asDisplayLanguages.Clear();
			asConfigurationRevisions.Clear();

			asIEDTypes.AddRange(_asIEDTypes);
			asOpticalConnectors.AddRange(_asOpticalConnectors);
			asTypeOfHarwares.AddRange(_asTypeOfHarwares);
			asRevisions.AddRange(_asRevisions);
			asPowerSupplies.AddRange(_asPowerSupplies);
			asConfigurationNames.AddRange(_asConfigurationNames);
			asRearCommunications.AddRange(_asRearCommunications);
			asDisplayLanguages.AddRange(_asDisplayLanguages);
			asConfigurationRevisions.AddRange(_asConfigurationRevisions);

		}

		/// <summary>
		/// Each Get... method returns the code at the stored index. ArrayList throws
		/// ArgumentOutOfRangeException when the index is past the list, for example before
		/// SetIdentityStrings has run.
		/// </summary>
		public string GetRevision()
		{
			return asRevisions[revision].ToString();
		}
		
		public string GetTypeOfHardware()
		{
			return asTypeOfHarwares[typeOfHardware].ToString();
		}

		public string GetPowerSupply()
		{
			return asPowerSupplies[powerSupply].ToString();
		}
		
		public string GetOpticalConnector()
		{
			return asOpticalConnectors[opticalConnector].ToString();
		}
		
		public string GetIEDType()
		{
			return asIEDTypes[iedType].ToString();
		}

		public string GetConfigurationName()
		{
			return asConfigurationNames[configurationNames].ToString();
		}

		public string GetrearCommunication()
		{
			return asRearCommunications[rearCommunication].ToString();
		}

		public string GetDisplayLanguage()
		{
			return asDisplayLanguages[DisplayLanguage].ToString();
		}

		public string GetConfigurationRevision()
		{
			return asConfigurationRevisions[ConfigurationRevision].ToString();
		}

		/// <summary>
		/// Returns false as soon as text equals an existing code of the field, so true means the
		/// text is new for that field. The comparison is exact and case-sensitive. Example:
		/// revisions {"A","B"} give false for "B" and true for "C".
		/// </summary>
		public bool CheckFieldValidity(FieldType ftype, string text)
		{
			switch(ftype)
			{
				case FieldType.IED:
					for (int ii = 0; ii < asIEDTypes.Count; ii ++)
					{
						if (text == asIEDTypes[ii].ToString())
							return false;
					}
					break;
				case FieldType.Revision:
					for (int ii = 0; ii < asRevisions.Count; ii ++)
					{
						if (text == asRevisions[ii].ToString())
							return false;
					}
					break;
				case FieldType.PowerSupply:
					for (int ii = 0; ii < asPowerSupplies.Count; ii ++)
					{
						if (text == asPowerSupplies[ii].ToString())
							return false;
					}
					break;
				case FieldType.OpticalConnector:
					for (int ii = 0; ii < asOpticalConnectors.Count; ii ++)
					{
						if (text == asOpticalConnectors[ii].ToString())
							return false;
					}
					break;
				case FieldType.TypeOfHardware:
					for (int ii = 0; ii < asTypeOfHarwares.Count; ii ++)
					{
						if (text == asTypeOfHarwares[ii].ToString())
							return false;
					}
					break;
				case FieldType.ConfigurationName:
					for(int ii = 0; ii < asConfigurationNames.Count; ii ++)
					{
						if (text == asConfigurationNames[ii].ToString())
							return false;
					}
					break;
				case FieldType.RearCommunication:
					for (int ii = 0; ii < asRearCommunications.Count; ii ++)
					{
						if (text == asRearCommunications[ii].ToString())
							return false;
					}
					break;
				case FieldType.DisplayLanguage:
					for (int ii = 0; ii < asDisplayLanguages.Count; ii ++)
					{
						if (text == asDisplayLanguages[ii].ToString())
							return false;
					}
					break;
				case FieldType.ConfigurationRevision:
					for (int ii = 0; ii < asConfigurationRevisions.Count; ii ++)
					{
						if (text == asConfigurationRevisions[ii].ToString())
							return false;
					}
					break;
			}
			// A field with an empty list, or a FieldType value no case handles, also ends here and
			// gives true.
			return true;
		}

		#region Legacy
		/// <summary>
		/// Resets the selections listed below to 0 and copies each list into a new string array.
		/// The out parameters share the fields' names, so "this." is needed to reach the lists.
		/// </summary>
		private void GetIdentityStrings(out string[] asIEDTypes, 
			out string[] asRevisions, 
			out string[] asPowerSupplies,
			out string[] asOpticalConnectors, 
			out string[] asTypeOfHarwares,
			out string[] asConfigurationNames,
			out string[] asRearCommunications,
			out string[] asDisplayLanguages,
			out string[] asConfigurationRevisions)
		{
			revision = 0;
			typeOfHardware = 0;
			powerSupply = 0;
			opticalConnector = 0;
			rearCommunication = 0;
			configurationNames = 0;
			iedType = 0;
			displayLanguage = 0;

			asIEDTypes = (string[])this.asIEDTypes.ToArray(typeof(string));
			asRevisions = (string[])this.asRevisions.ToArray(typeof(string));
			asPowerSupplies = (string[])this.asPowerSupplies.ToArray(typeof(string));
			asOpticalConnectors = (string[])this.asOpticalConnectors.ToArray(typeof(string));
			asTypeOfHarwares = (string[])this.asTypeOfHarwares.ToArray(typeof(string));
			asConfigurationNames = (string[])this.asConfigurationNames.ToArray(typeof(string));
			asRearCommunications = (string[])this.asRearCommunications.ToArray(typeof(string));
			asDisplayLanguages = (string[])this.asDisplayLanguages.ToArray(typeof(string));
			asConfigurationRevisions = (string[])this.asConfigurationRevisions.ToArray(typeof(string));
		}
		#endregion

	}
}
