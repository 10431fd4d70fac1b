/*
 * Describes one IED object type to the host framework: its caption, icon, allowed parents and
 * children, verbs, documents and protocols, plus the brokers that hand out parameter, DR and
 * signal-monitoring dispatchers and the configuration wizard. PropertyChange keeps the editable
 * hardware and software properties in step with a 17-character order number. Changing a property
 * rewrites one token of the number through buildOrderNumber. Typing a whole number instead runs
 * ValidateOrderNumber and then splitOrderNumber, and the tokens are written back as property
 * values. Parameter lists and menus are read from a description XML file and a file-based resource
 * set chosen by function ID, revision, user language and the fixed IEC standard, falling back to
 * EN and IEC. The kernel reference captured in Initialize or ObjectCreate and the depracated flag
 * are instance state that later calls depend on.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using System.Resources;
using System.Reflection;
using System.Xml;
using System.Globalization;
using System.Drawing;

namespace DRAVEVIO.PCM.ObjectTypes.FI
{
    /// <summary>
    /// Class that contains descriptors for objecttype, properties etc. 
    /// </summary>
    public class REX521 :
        GlobalizedObject, IPCMObjectType, IPCMStructureHooks, IPCMParameterTypeDataBroker,
        IPCMParameterTypeDataInterfaceVersionBroker, IPCMParameterDispatcherBroker, IPCMConfigurationWizardBroker,
        IPCMCommunicationMode, IPCMDRDispatcherBroker, IPCMDocumentViewer, IDisposable, IPCMSignalMonitoringDispatcherBroker,
        IPCMParameterForCommunicationBroker, IPCMLanguageMappingBroker, IPCMMenuForCommunicationBroker, IPCMGetLanguageMappedParameterDataBroker
    {

        /// <summary>
        /// Shared by every instance and passed to the GlobalizedObject base. It supplies
        /// Description, Group, verb captions and message texts, and LocalizableCategoryAttribute
        /// reads category names from it. The base name must match an embedded resource of this
        /// assembly, otherwise each GetString call throws MissingManifestResourceException.
        /// </summary>
        private static ResourceManager resourceManager = new ResourceManager("REX521.Dyn_REX521", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Replaced by a new wizard object on each GetConfigurationWizard call and set to null in
        /// Dispose, so it only ever refers to the latest wizard handed out.
        /// </summary>
        ObjectTypeWizardREX.ObjectTypeWizardMain otw;
        /// <summary>
        /// Holds the dialog opened by StartWizard. ShowDialog blocks, so this is always the most
        /// recently shown wizard, kept after it closes until Dispose.
        /// </summary>
        PCMConfigurationWizard.PCMConfigurationWizard configWizard;
        /// <summary>
        /// Current IED type, defaulting to REX521_Basic_B01 (value 1), which matches the B01 token
        /// at positions 11 to 13 of the default order number. PropertyChange uses it to pick which
        /// revision field to store a new revision in and which Revision property name to write to.
        /// </summary>
        private REXType rexType = REXType.REX521_Basic_B01;
        /// <summary>
        /// One revision field per IED type, each starting at G (7). Because each type keeps its own
        /// field, switching IEDType and back restores that type's last revision. When a typed order
        /// number arrives, PropertyChange compares its revision letter with the field of the
        /// matching type to decide whether the hardware changed.
        /// </summary>
        private REX521_Basic_B01Revision revisionREX521Basic_B01 = REX521_Basic_B01Revision.G;
        private REX521_Basic_B02Revision revisionREX521Basic_B02 = REX521_Basic_B02Revision.G;
        private REX521_Medium_M01Revision revisionREX521Medium_M01 = REX521_Medium_M01Revision.G;
        private REX521_Medium_M02Revision revisionREX521Medium_M02 = REX521_Medium_M02Revision.G;
        private REX521_High_Sensor_H01Revision revisionREX521HighSensor_H01 = REX521_High_Sensor_H01Revision.G;
        private REX521_High_Sensor_H02Revision revisionREX521HighSensor_H02 = REX521_High_Sensor_H02Revision.G;
        private REX521_High_Sensor_H03Revision revisionREX521HighSensor_H03 = REX521_High_Sensor_H03Revision.G;
        private REX521_High_Sensor_H04Revision revisionREX521HighSensor_H04 = REX521_High_Sensor_H04Revision.G;
        private REX521_High_Sensor_H05Revision revisionREX521HighSensor_H05 = REX521_High_Sensor_H05Revision.G;
        private REX521_High_Sensor_H06Revision revisionREX521HighSensor_H06 = REX521_High_Sensor_H06Revision.G;
        private REX521_High_Sensor_H07Revision revisionREX521HighSensor_H07 = REX521_High_Sensor_H07Revision.G;
        private REX521_High_H02Revision revisionREX521High_H02 = REX521_High_H02Revision.G;
        private REX521_High_H03Revision revisionREX521High_H03 = REX521_High_H03Revision.G;
        private REX521_High_H04Revision revisionREX521High_H04 = REX521_High_H04Revision.G;
        private REX521_High_H05Revision revisionREX521High_H05 = REX521_High_H05Revision.G;
        private REX521_High_H06Revision revisionREX521High_H06 = REX521_High_H06Revision.G;
        private REX521_High_H07Revision revisionREX521High_H07 = REX521_High_H07Revision.G;
        private REX521_High_H08Revision revisionREX521High_H08 = REX521_High_H08Revision.G;
        private REX521_High_H09Revision revisionREX521High_H09 = REX521_High_H09Revision.G;
        private REX521_High_H50Revision revisionREX521High_H50 = REX521_High_H50Revision.G;
        private REX521_High_H51Revision revisionREX521High_H51 = REX521_High_H51Revision.G;

        /// <summary>
        /// Null until Initialize runs or ObjectCreate sees the before phase. While it is null,
        /// ObjectTools returns null, and GetLanguage falls back to EN because the tool lookup
        /// throws inside its try block.
        /// </summary>
        IPCMKernel kernel = null;

        /// <summary>
        /// Serves the generate, export and hidden wizard-import verbs through import_Click,
        /// export_Click and wizard_Import. Dispose sets it to null.
        /// </summary>
        REX.Import import = new REX.Import();

        /// <summary>
        /// Starts true. Initialize clears it for the two product IDs it tests, and
        /// InitializePropertyAttributes clears it unconditionally. While it stays true, an IEDType
        /// change in PropertyChange switches the visibility of the Revision properties itself, and
        /// only for the two other product IDs tested there.
        /// </summary>
        private bool depracated = true; // PCM600 doesn't use depracated properties

        public REX521()
            : base(resourceManager)
        {
        }

        /// <summary>
        /// Stores the kernel for ObjectTools, GetLanguage and the product-ID test in
        /// PropertyChange. For the two product IDs tested here the flag is cleared, which turns off
        /// the Revision visibility switching that PropertyChange does on IEDType changes. Every
        /// other host keeps the flag set.
        /// </summary>
        public void Initialize(IPCMKernel ker)
        {
            kernel = ker;

            if (ker.ProductID == "PCM600" || ker.ProductID == "PCMFRAME")
                depracated = false;
        }

        /// <summary>
        /// Data Servers: Return the names of the data servers of this object type 
        /// </summary>
        [Browsable(false)]
        public string[] DataServers
        {
            // No data servers are named. Callers receive null rather than an empty array and must
            // test for it.
            get { return null; }
        }

        /// <summary>
        /// Description of the object type 
        /// </summary>
        [LocalizableCategory("Appearance")]
        public string Description
        {
            // Looked up on every read, so the text follows the UI culture current at that moment
            // rather than the culture at construction.
            get { return resourceManager.GetString("description"); }
        }

        [Browsable(false)]
        public bool Visible
        {
            get { return true; }
        }

        /// <summary>
        /// Caption of the object type 
        /// </summary>
        [LocalizableCategory("Appearance")]
        public string Caption
        {
            // Fixed text, not taken from resources, so the caption is the same in every language,
            // unlike Description and Group.
            get { return ("REX 521"); }
        }

        /// <summary>
        /// Method to be used in IED Configuration Assistant. 
        /// This method must return a dynamic PropertyDescriptorCollection if the Object type supports dynamic properties.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(IPCMNavigatorStructureObject nso)
        {
            //store the properties so they can be accessed from the delegate
            properties = base.GetProperties();
            // return dynamic PropertyDescriptorCollection if dynamic object type
            return properties;
        }

        /// <summary>
        /// Holds the collection last returned by GetProperties. It starts null and is overwritten
        /// on every call, so it reflects only the latest request.
        /// </summary>
        private PropertyDescriptorCollection properties = null;

        /// <summary>
        /// Method to be used in IED Configuration Assistant. Gets a collection of verbs for the object
        /// </summary>
        public PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso)
        {
            // Under PCM600 and PCMFRAME the generate verb is hidden, and the wizard verb plus a
            // hidden import verb are added. Other hosts get the generate verb. Every host gets the export verb.
            PCMVerbCollection verbList = new PCMVerbCollection();

            // The generate verb runs the full preconfiguration import through import_Click, with
            // both flags true. It is always created, even where it ends up hidden or removed.
            PCMVerb generateVerb = new PCMVerb(resourceManager.GetString("generateConfiguration"));
            generateVerb.Click += new PCMVerbEventHandler(import_Click);

            if (nso.Kernel.ProductID == "PCM600" || nso.Kernel.ProductID == "PCMFRAME")
                generateVerb.Visible = false; // REX Wizard not available in PCM600 environment

            // Added before the host test below so that, in the logical structure, the later Remove
            // call can take it out again. In other structures under those hosts it stays in the
            // list as a hidden entry.
            verbList.Add(generateVerb);
            // The export verb is added for every host and every structure and calls ExportFile on
            // the clicked object.
            PCMVerb exportVerb = new PCMVerb(resourceManager.GetString("exportConfiguration"));
            exportVerb.Click += new PCMVerbEventHandler(export_Click);
            verbList.Add(exportVerb);

            if (nso.Kernel.ProductID == "PCM600" || nso.Kernel.ProductID == "PCMFRAME") // REX Wizard not available in PCM600 environment
            {
                // Caption comes from resources. Clicking it opens the modal configuration wizard
                // through wizard_Click and StartWizard.
                PCMVerb wizardVerb = new PCMVerb(resourceManager.GetString("wizardname"));
                // Its caption is a fixed string, not a resource, and it is hidden from the menu.
                // Clicking it calls ImportPreConfiguration with both flags false, whereas
                // import_Click passes true for both.
                PCMVerb wizardImportVerb = new PCMVerb("WizardImportVerb");
                wizardImportVerb.Visible = false;

                wizardVerb.Click += new PCMVerbEventHandler(wizard_Click);
                wizardImportVerb.Click += new PCMVerbEventHandler(wizard_Import);

                verbList.Add(wizardVerb);
                verbList.Add(wizardImportVerb);

                // In the logical structure the generate verb, already hidden above, is removed
                // from the list. Other structures keep it as a hidden entry.
                if (nso.StructureType == DataStructureType.LogicalStructure)
                    verbList.Remove(generateVerb);
            }

            return verbList;
        }

        /// <summary>
        /// Name of the object type 
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            // Fixed identifier. Unlike Description and Group it is not looked up from resources,
            // so it does not change with language.
            get { return "REX521"; }
        }

        /// <summary>
        /// Object tools are the names of the objecttypes which can be created under this object type
        /// </summary>
        [Browsable(false)]
        [PCMPropertyAppendContent(true)]
        //Required
        public string[] ObjectTools
        {
            get
            {
                // The answer depends on the kernel's currently active structure, not on where this
                // object sits. The same object can therefore report different child tools as the
                // user switches structures, and null for any structure other than the two tested.
                if (kernel != null)
                {
                    // different support for different environments
                    if (kernel.Navigator.ActiveStructure.StructureType == DataStructureType.LogicalStructure)
                        return new string[] { "LNWizard" };
                    else if (kernel.Navigator.ActiveStructure.StructureType == DataStructureType.PhysicalCommunicationStructure)
                        return new string[] { "PST", "DRHToolPCM600", "Signal Monitoring" };
                    else
                        return null;
                }
                else
                    return null;
            }
        }


        /// <summary>
        /// Object type of this descriptor
        /// </summary>
        [Browsable(false)]
        public DataStructureObjectType Type
        {
            get { return DataStructureObjectType.IED; }
        }

        /// <summary>
        /// Method to be used in Configuration Validation. Determines the allowed ObjectType strings
        /// </summary>
        public string GetMemberObjectType(IPCMNavigatorStructureObject nso)
        {
            // The same value comes back for every nso; the argument is not read.
            return "IED"; // no subordinates, return IED
        }

        /// <summary>
        /// This object type accepts other object types as it's children by type. 
        /// </summary>
        [Browsable(false)]
        //Required
        public bool ParentControlByTypeEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// This object type accepts other object types as children by MMS logical node types 
        /// </summary>
        [Browsable(false)]
        //Required
        public bool ParentControlByNameEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Groups the different kind of objecttypes together.
        /// This feature is used in configtool.
        /// </summary>
        [Browsable(false)]
        public string Group
        {
            // Resource lookup on every read, like Description.
            get { return resourceManager.GetString("group"); }
        }

        /// <summary>
        /// Returns the icon of the object type. Image data type. 
        /// </summary>
        [Browsable(false)]
        public Image Icon
        {
            get
            {
                // Reads REX521.ico from the folder of this assembly on every get, so each call
                // returns a new Image instance. A missing file makes Image.FromFile throw
                // FileNotFoundException to the caller.
                return (Image.FromFile(Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), "REX521.ico")));
            }
        }

        /// <summary>
        /// Responds with the object types that are accepted as parent
        /// </summary>
        public DataStructureObjectType[] GetAcceptedParentsByType(DataStructureType dst)
        {
            // Only the logical structure and the physical communication structure accept this type
            // as a child. Any other structure type gets null rather than an empty array.
            if (dst.Equals(DataStructureType.LogicalStructure))
            {
                return new DataStructureObjectType[] {
					DataStructureObjectType.AuxiliaryStructure,
					DataStructureObjectType.SubstationAutomationSystem,
					DataStructureObjectType.IED
				};
            }
            else if (dst.Equals(DataStructureType.PhysicalCommunicationStructure))
            {
                return new DataStructureObjectType[] {
					DataStructureObjectType.SerialSupportCard
				};
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Responds with the object names that are accepted as parent 
        /// </summary>
        public string[] GetAcceptedParentsByName(DataStructureType dst)
        {
            // The same five names are returned for every structure type; dst is not read.
            return new string[] { "LON Subnetwork", "SPA Subnetwork", "IEC61850 Dongle", "IEC61850 IED GW", "Bay" };
        }

        /// <summary>
        /// Informer method
        /// </summary>
        public void ObjectCaptionChange(IPCMNavigatorStructureObject selectedNso,
            string currentCaption, string newCaption)
        {
            // no implementation here. method implement for interface support
        }

        /// <summary>
        /// Informer method
        /// </summary>
        public void PropertyChange(
            string tableName, string propertyName, object oldPropertyValue, object newPropertyValue,
            IPCMNavigatorStructureObject selectedNso)
        {
            // Exact, case-sensitive match here. The order-number section further down compares
            // case-insensitively, so an IEDType change passes through both sections.
            if (propertyName == "IEDType")
            {
                // If parameter og type string must be converted to an enum
                if (newPropertyValue.GetType() != typeof(REXType))
                {
                    // A value that is not a REXType, such as a string typed by the user, is
                    // matched against the REXType names ignoring case. Example: "rex521_high_h03"
                    // finds REX521_High_H03 (value 6), and the enum is written back to the Dso in
                    // place of the text.
                    object newEnum = null;
                    bool isValidEnum = false;
                    foreach (string Item in Enum.GetNames(typeof(REXType)))
                    {
                        if (Item.ToUpper().Equals(newPropertyValue.ToString().ToUpper()))
                        {
                            newEnum = Enum.Parse(typeof(REXType), Item, true);
                            isValidEnum = true;
                            break;
                        }
                    }
                    if (isValidEnum)
                    {
                        // After the write, execution continues into the order-number update below
                        // with the original non-enum value. Its ToString still gives the type
                        // name, so the order number is rebuilt the same way as for an enum value.
                        selectedNso.Dso.SetPropertyValue(propertyName, tableName, newEnum);
                    }
                    else
                    {
                        // The exception object is only constructed, not thrown, so the method goes
                        // on to reset the property to its spec default.
                        new PCMToolException(newPropertyValue.ToString() + resourceManager.GetString("isNotValidPropertyFor") + resourceManager.GetString("IEDType"), Category.Fatal);
                        try
                        {
                            // Errors from the reset are swallowed, so an unknown type never stops
                            // the rest of the method, which still runs the order-number section
                            // with the bad text.
                            selectedNso.Dso.SetPropertyValue(propertyName, tableName,
                                selectedNso.Dso.GetPropertySpec(propertyName).DefaultValue);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // Only while the flag is still set does this method switch Revision visibility
                    // itself. Otherwise InitializePropertyAttributes has applied the same name
                    // matching.
                    if (depracated)
                    {
                        if (kernel.ProductID == "COM_610" || kernel.ProductID == "CET_SPAZC40X")
                        {
                            // Enable or disable hardware revision properties                        
                            foreach (PropertySpec ps in ((PropertyBag)selectedNso.Dso.GetPropertyTable()).Properties)
                            {
                                // The length test keeps Substring(0, 8) from throwing on shorter
                                // names. Names are compared in upper case, and the part after the
                                // eight-character prefix must equal the new type name. Example:
                                // type REX521_High_H03 makes RevisionREX521_High_H03 browsable and
                                // every other Revision property hidden.
                                if (ps.Name.Length > 7 && ps.Name.ToUpper().Substring(0, 8) == "REVISION")
                                {
                                    if (newPropertyValue.ToString().ToUpper() == ps.Name.ToUpper().Substring(8))
                                    {
                                        SetBrowsableAttribute(ps, true);
                                    }
                                    else
                                    {
                                        SetBrowsableAttribute(ps, false);
                                    }
                                }
                            }
                        }
                    }

                    // Update schema type
                    if (selectedNso.Dso.HasProperty("SCLIedType"))
                    {
                        // Keeps the SCLIedType property equal to the enum name, but only when the
                        // Dso has that property.
                        selectedNso.Dso.SetPropertyValue("SCLIedType", newPropertyValue.ToString());
                    }
                }
            }

            // Local copy of this instance's OrderNumber. Each branch below edits the copy and
            // writes it to the Dso. Only the ORDERNUMBER branch also sets the instance field.
            string orderNumber = OrderNumber;
            if (propertyName.ToUpper().Equals("IEDTYPE"))
            {
                string newTypeName = newPropertyValue.ToString();
                string typeToken = "";
                bool sensorType = false;
                string productToken = "";

                // The type name is split on underscores. The last part is the application token,
                // the first part is the product, and the part before the last marks sensor types.
                // Example: REX521_High_Sensor_H03 gives H03, REX521 and sensor; REX521_Basic_B01
                // gives B01, REX521 and no sensor. A name without underscores leaves both tokens
                // empty, so nothing is rewritten.
                string[] productAndTypeSplit = newTypeName.Split(new Char[] { '_' });
                if (productAndTypeSplit.Length > 1)
                {
                    typeToken = productAndTypeSplit[productAndTypeSplit.Length - 1];
                    productToken = productAndTypeSplit[0];
                    if (productAndTypeSplit[productAndTypeSplit.Length - 2].Equals("Sensor"))
                        sensorType = true;
                }
                // Only a three-character token is used. Position 7 gets the family letter (S for
                // sensor types, otherwise the token's first letter), and positions 11 to 13 get
                // the token. Example: from REX521GBHPSB01EFI, the type REX521_High_H02 gives
                // REX521GHHPSH02EFI.
                if (typeToken.Length == 3)
                {
                    if (sensorType)
                        orderNumber = replaceOrderNumber(orderNumber, "S", 7);
                    else
                        orderNumber = replaceOrderNumber(orderNumber, typeToken.Substring(0, 1), 7);
                    orderNumber = replaceOrderNumber(orderNumber, typeToken, 11);
                }
                // Rewrites the first six characters. On a 17-character number that already starts
                // with the same product token nothing changes.
                if (productToken == "REX521")
                    orderNumber = replaceOrderNumber(orderNumber, "REX521", 0);
                // replaceOrderNumber returns an empty string when the number is shorter than
                // position plus token length. In that case the type name itself becomes the
                // number, cut to its first five characters when it is longer than six. Example:
                // REX521_Basic_B01 becomes REX52.
                if (orderNumber.Equals(""))
                {
                    orderNumber = newPropertyValue.ToString();
                    if (orderNumber.Length > 6)
                    {
                        orderNumber = orderNumber.Substring(0, 5);
                    }
                }

                // Keeps the instance's IEDType in step, so later Revision changes are stored in
                // the right revision field. Parsing ignores case, and a name that does not parse
                // leaves the old type in place.
                try
                {
                    // set IEDType to new value
                    IEDType = (REXType)Enum.Parse(typeof(REXType), newPropertyValue.ToString(), true);
                }
                catch
                {
                }

                // Pushes the rebuilt number to the Dso. The instance's own OrderNumber field is
                // not changed in this branch.
                selectedNso.Dso.SetPropertyValue("OrderNumber", orderNumber);
            }
            else if (propertyName.ToUpper().Equals("ORDERNUMBER"))
            {
                // The instance field takes the new text before validation. splitOrderNumber below
                // reads from it, and later property branches start from it, even when the number
                // turns out to be invalid.
                OrderNumber = (string)newPropertyValue;

                // An unchanged number skips validation and all token parsing.
                if (!newPropertyValue.ToString().Equals(oldPropertyValue.ToString()))
                {
                    if (!ValidateOrderNumber(OrderNumber))
                    {
                        // The message object is only constructed. No property is changed for an
                        // invalid number, but the field set above already holds it.
                        new PCMToolMessage(resourceManager.GetString("invalidOrderNumber"), Category.ParameterError);
                    }
                    else
                    {
                        // Walks the nine tokens in order 0 to 8. tokenValue lives outside the
                        // loop, so a cut that throws would leave the previous token in place.
                        // ValidateOrderNumber has accepted the number at this point, and it
                        // rejects numbers shorter than 17 characters.
                        string tokenValue = "";
                        for (int i = 0; i < 9; i++)
                        {
                            int ValueIndex = 1;
                            try
                            {
                                tokenValue = splitOrderNumber(OrderNumber, i);
                            }
                            catch (Exception)
                            {
                            }
                            switch (i)
                            {

                                // A wrong product prefix sets the property named X to the text X
                                // where the Dso has one. Every failed token below uses the same
                                // marker write.
                                case 0: // general info token
                                    {
                                        if (!tokenValue.Equals("REX521"))
                                        {
                                            if (selectedNso.Dso.HasProperty("X"))
                                                selectedNso.Dso.SetPropertyValue("X", "X");
                                        }
                                        break;
                                    }
                                case 1: // IED type token
                                    {
                                        // The single letter at position 6 becomes its alphabet
                                        // position: C 3, D 4, E 5, F 6, G 7, the same numbers the
                                        // revision enums use.
                                        ValueIndex = getAlphabetEnumIndex(tokenValue);
                                        bool changedHardware = true;
                                        if (ValueIndex > 0)
                                        {
                                            int IEDTypeTokenIndex = -1;
                                            bool sensorType = false;
                                            // Reads the family letter and the application token to
                                            // find the IED type first, because the allowed
                                            // revision letters differ per type. This split is not
                                            // inside the try block below.
                                            string IEDTypeToken = splitOrderNumber(OrderNumber, 6);
                                            try
                                            {
                                                if (splitOrderNumber(OrderNumber, 2) == "S")
                                                    sensorType = true;
                                                // Maps the token to a REXType value. B0n gives n,
                                                // M0n gives n + 2, a non-sensor Hnn gives nn + 3
                                                // with 40 subtracted above 40, and a sensor Hnn
                                                // below 08 gives its last digit + 14. Examples: M02
                                                // gives 4, H07 gives 10, H50 gives 53 - 40 = 13,
                                                // sensor H03 gives 17.
                                                if (IEDTypeToken.Length == 3)
                                                    if (IEDTypeToken.StartsWith("B0"))
                                                        IEDTypeTokenIndex = int.Parse(IEDTypeToken.Substring(2, 1));
                                                    else if (IEDTypeToken.StartsWith("M0"))
                                                        IEDTypeTokenIndex = int.Parse(IEDTypeToken.Substring(2, 1)) + 2;
                                                    else if (!sensorType && IEDTypeToken.StartsWith("H"))
                                                    {
                                                        IEDTypeTokenIndex = int.Parse(IEDTypeToken.Substring(1, 2)) + 2 + 2 - 1;
                                                        if (IEDTypeTokenIndex > 40)
                                                            IEDTypeTokenIndex = IEDTypeTokenIndex - 40;
                                                    }
                                                    else if (sensorType && IEDTypeToken.StartsWith("H"))
                                                    {
                                                        // For sensor types a token of H08 or above leaves
                                                        // the index at -1, so the type name falls back to
                                                        // the instance's current IEDType below.
                                                        if (int.Parse(IEDTypeToken.Substring(1, 2)) < 8)
                                                            IEDTypeTokenIndex = int.Parse(IEDTypeToken.Substring(2, 1)) + 2 + 2 + 10;
                                                        if (IEDTypeTokenIndex > 40)
                                                            IEDTypeTokenIndex = IEDTypeTokenIndex - 40;
                                                    }
                                            }
                                            catch
                                            {
                                            }
                                            string IEDTypeTokenName = "";
                                            // A mapped type is written to the Dso, and its enum
                                            // name drives the revision checks below. If the write
                                            // or cast throws, or no type was mapped, the
                                            // instance's current IEDType name is used instead.
                                            if (IEDTypeTokenIndex > 0)
                                            {
                                                try
                                                {
                                                    selectedNso.Dso.SetPropertyValue("IEDType", (REXType)IEDTypeTokenIndex);
                                                    IEDTypeTokenName = ((REXType)IEDTypeTokenIndex).ToString();
                                                }
                                                catch
                                                {
                                                    IEDTypeTokenName = IEDType.ToString();
                                                }
                                            }
                                            else
                                                IEDTypeTokenName = IEDType.ToString();

                                            // Each branch below does the same for one type. A
                                            // letter equal to the stored revision means no
                                            // hardware change. A letter that is not one of the
                                            // type's revisions is replaced by the stored one.
                                            // Example for B01 with stored G (7): E (5) keeps 5 and
                                            // marks a change; D (4) becomes 7 and is written back
                                            // unchanged.
                                            if (IEDTypeTokenName.Equals("REX521_Basic_B01"))
                                            {
                                                if ((int)RevisionREX521_Basic_B01 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_Basic_B01Revision.E:
                                                        break;
                                                    case (int)REX521_Basic_B01Revision.G:
                                                        break;
                                                    case (int)REX521_Basic_B01Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_Basic_B01;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_Basic_B02"))
                                            {
                                                if ((int)RevisionREX521_Basic_B02 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_Basic_B02Revision.E:
                                                        break;
                                                    case (int)REX521_Basic_B02Revision.G:
                                                        break;
                                                    case (int)REX521_Basic_B02Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_Basic_B02;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H01"))
                                            {
                                                if ((int)RevisionREX521_High_Sensor_H01 == ValueIndex)
                                                    changedHardware = false;

                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_Sensor_H01Revision.E:
                                                        break;
                                                    case (int)REX521_High_Sensor_H01Revision.G:
                                                        break;
                                                    case (int)REX521_High_Sensor_H01Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_Sensor_H01;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H02"))
                                            {
                                                if ((int)RevisionREX521_High_Sensor_H02 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_Sensor_H02Revision.E:
                                                        break;
                                                    case (int)REX521_High_Sensor_H02Revision.G:
                                                        break;
                                                    case (int)REX521_High_Sensor_H02Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_Sensor_H02;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_H02"))
                                            {
                                                if ((int)RevisionREX521_High_H02 == ValueIndex)
                                                    changedHardware = false;

                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_H02Revision.E:
                                                        break;
                                                    case (int)REX521_High_H02Revision.G:
                                                        break;
                                                    case (int)REX521_High_H02Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_H02;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H03"))
                                            {
                                                if ((int)RevisionREX521_High_Sensor_H03 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_Sensor_H03Revision.E:
                                                        break;
                                                    case (int)REX521_High_Sensor_H03Revision.G:
                                                        break;
                                                    case (int)REX521_High_Sensor_H03Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_Sensor_H03;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_H03"))
                                            {
                                                if ((int)RevisionREX521_High_H03 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_H03Revision.E:
                                                        break;
                                                    case (int)REX521_High_H03Revision.G:
                                                        break;
                                                    case (int)REX521_High_H03Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_H03;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H04"))
                                            {
                                                if ((int)RevisionREX521_High_Sensor_H04 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_Sensor_H04Revision.E:
                                                        break;
                                                    case (int)REX521_High_Sensor_H04Revision.G:
                                                        break;
                                                    case (int)REX521_High_Sensor_H04Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_Sensor_H04;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_H04"))
                                            {
                                                if ((int)RevisionREX521_High_H04 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_H04Revision.E:
                                                        break;
                                                    case (int)REX521_High_H04Revision.G:
                                                        break;
                                                    case (int)REX521_High_H04Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_H04;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H05"))
                                            {
                                                if ((int)RevisionREX521_High_Sensor_H05 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_Sensor_H05Revision.E:
                                                        break;
                                                    case (int)REX521_High_Sensor_H05Revision.G:
                                                        break;
                                                    case (int)REX521_High_Sensor_H05Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_Sensor_H05;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_H05"))
                                            {
                                                if ((int)RevisionREX521_High_H05 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_H05Revision.E:
                                                        break;
                                                    case (int)REX521_High_H05Revision.G:
                                                        break;
                                                    case (int)REX521_High_H05Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_H05;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H06"))
                                            {
                                                if ((int)RevisionREX521_High_Sensor_H06 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_Sensor_H06Revision.E:
                                                        break;
                                                    case (int)REX521_High_Sensor_H06Revision.G:
                                                        break;
                                                    case (int)REX521_High_Sensor_H06Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_Sensor_H06;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_H06"))
                                            {
                                                if ((int)RevisionREX521_High_H06 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_H06Revision.E:
                                                        break;
                                                    case (int)REX521_High_H06Revision.G:
                                                        break;
                                                    case (int)REX521_High_H06Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_H06;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H07"))
                                            {
                                                if ((int)RevisionREX521_High_Sensor_H07 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_Sensor_H07Revision.E:
                                                        break;
                                                    case (int)REX521_High_Sensor_H07Revision.G:
                                                        break;
                                                    case (int)REX521_High_Sensor_H07Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_Sensor_H07;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_H07"))
                                            {
                                                if ((int)RevisionREX521_High_H07 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_H07Revision.E:
                                                        break;
                                                    case (int)REX521_High_H07Revision.G:
                                                        break;
                                                    case (int)REX521_High_H07Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_H07;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_H08"))
                                            {
                                                // H08 and H09 accept only E and G, so a C in the
                                                // order number falls back to the stored revision.
                                                if ((int)RevisionREX521_High_H08 == ValueIndex)
                                                    changedHardware = false;

                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_H08Revision.E:
                                                        break;
                                                    case (int)REX521_High_H08Revision.G:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_H08;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_H09"))
                                            {
                                                if ((int)RevisionREX521_High_H09 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_H09Revision.E:
                                                        break;
                                                    case (int)REX521_High_H09Revision.G:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_H09;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_H50"))
                                            {
                                                // H50 and H51 accept only F and G, so C, D and E
                                                // fall back to the stored revision.
                                                if ((int)RevisionREX521_High_H50 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_H50Revision.F:
                                                        break;
                                                    case (int)REX521_High_H50Revision.G:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_H50;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_High_H51"))
                                            {
                                                if ((int)RevisionREX521_High_H51 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_High_H51Revision.F:
                                                        break;
                                                    case (int)REX521_High_H51Revision.G:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_High_H51;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_Medium_M01"))
                                            {
                                                if ((int)RevisionREX521_Medium_M01 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_Medium_M01Revision.E:
                                                        break;
                                                    case (int)REX521_Medium_M01Revision.G:
                                                        break;
                                                    case (int)REX521_Medium_M01Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_Medium_M01;
                                                        break;
                                                }
                                            }
                                            else if (IEDTypeTokenName.Equals("REX521_Medium_M02"))
                                            {
                                                if ((int)RevisionREX521_Medium_M02 == ValueIndex)
                                                    changedHardware = false;
                                                switch (ValueIndex)
                                                {
                                                    case (int)REX521_Medium_M02Revision.E:
                                                        break;
                                                    case (int)REX521_Medium_M02Revision.G:
                                                        break;
                                                    case (int)REX521_Medium_M02Revision.C:
                                                        break;
                                                    default:
                                                        ValueIndex = (int)RevisionREX521_Medium_M02;
                                                        break;
                                                }
                                            }
                                            // Writes only when the letter differed from the stored
                                            // revision. The property name is built from the
                                            // instance's IEDType field, while the enum cast is
                                            // chosen by IEDTypeTokenName.
                                            if (changedHardware)
                                            {
                                                if (IEDTypeTokenName.Equals("REX521_Basic_B01"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_Basic_B01Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_Basic_B02"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_Basic_B02Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H01"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_Sensor_H01Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H02"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_Sensor_H02Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_H02"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_H02Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H03"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_Sensor_H03Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_H03"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_H03Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H04"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_Sensor_H04Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_H04"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_H04Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H05"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_Sensor_H05Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_H05"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_H05Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H06"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_Sensor_H06Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_H06"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_H06Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_Sensor_H07"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_Sensor_H07Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_H07"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_H07Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_H08"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_H08Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_H09"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_H09Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_H50"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_H50Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_High_H51"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_High_H51Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_Medium_M01"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_Medium_M01Revision)ValueIndex);
                                                else if (IEDTypeTokenName.Equals("REX521_Medium_M02"))
                                                    selectedNso.Dso.SetPropertyValue("Revision" + IEDType,
                                                        (REX521_Medium_M02Revision)ValueIndex);
                                            }
                                        }
                                        else
                                        {
                                            if (selectedNso.Dso.HasProperty("X"))
                                                selectedNso.Dso.SetPropertyValue("X", "X");
                                        }
                                        break;
                                    }
                                // The family letter at position 7 is used wherever the type is
                                // mapped, through a separate split, so nothing is set from it in
                                // this step.
                                case 2: // token not in use
                                    {
                                        break;
                                    }
                                case 3:  // Power Supply token
                                    {
                                        // A one-letter token maps to the enum by alphabet position
                                        // (H 8, L 12). X is a placeholder that leaves the property
                                        // alone. A token equal to the current value's name skips a
                                        // write that would change nothing.
                                        ValueIndex = getAlphabetEnumIndex(tokenValue);
                                        if ((ValueIndex < 0) && !tokenValue.Equals("X"))
                                        {
                                            if (selectedNso.Dso.HasProperty("X"))
                                                selectedNso.Dso.SetPropertyValue("X", "X");
                                        }
                                        else
                                            if (!tokenValue.Equals(PowerSupply.ToString()) && !tokenValue.Equals("X"))
                                                selectedNso.Dso.SetPropertyValue("PowerSupply", (PowerSupplyEnum)ValueIndex);

                                        break;
                                    }
                                case 4:  // Optical connectors token
                                    {
                                        // Same pattern for the optical connector at position 9: P
                                        // is 16 and G is 7.
                                        ValueIndex = getAlphabetEnumIndex(tokenValue);
                                        if ((ValueIndex < 0) && !tokenValue.Equals("X"))
                                        {
                                            if (selectedNso.Dso.HasProperty("X"))
                                                selectedNso.Dso.SetPropertyValue("X", "X");
                                        }
                                        else if (!tokenValue.Equals(OpticalConnector.ToString()) && !tokenValue.Equals("X"))
                                            selectedNso.Dso.SetPropertyValue("OpticalConnector", (OpticalConnectorEnum)ValueIndex);
                                        break;
                                    }
                                case 5:  // Rear communication modules token
                                    {
                                        // Same pattern for rear communication at position 10: S is
                                        // 19 and L is 12.
                                        ValueIndex = getAlphabetEnumIndex(tokenValue);
                                        if ((ValueIndex < 0) && !tokenValue.Equals("X"))
                                        {
                                            if (selectedNso.Dso.HasProperty("X"))
                                                selectedNso.Dso.SetPropertyValue("X", "X");
                                        }
                                        else
                                            if (!tokenValue.Equals(RearCommunication.ToString()) && !tokenValue.Equals("X"))
                                                selectedNso.Dso.SetPropertyValue("RearCommunication", (RearCommunicationEnum)ValueIndex);
                                        break;
                                    }
                                case 6: // application type index - IEDType token
                                    {
                                        // Repeats the type mapping of the revision step for the
                                        // token at positions 11 to 13, so IEDType follows the
                                        // number even when the revision letter is unchanged. An
                                        // unmapped token sets the X marker instead.
                                        int IEDTypeTokenIndex = -1;
                                        bool sensorType = false;
                                        try
                                        {
                                            if (splitOrderNumber(OrderNumber, 2) == "S")
                                                sensorType = true;

                                            if (tokenValue.Length == 3)
                                                if (tokenValue.StartsWith("B0"))
                                                    IEDTypeTokenIndex = int.Parse(tokenValue.Substring(2, 1));
                                                else if (tokenValue.StartsWith("M0"))
                                                    IEDTypeTokenIndex = int.Parse(tokenValue.Substring(2, 1)) + 2;
                                                else
                                                    if (!sensorType && tokenValue.StartsWith("H"))
                                                    {
                                                        IEDTypeTokenIndex = int.Parse(tokenValue.Substring(1, 2)) + 2 + 2 - 1;
                                                        if (IEDTypeTokenIndex > 40)
                                                            IEDTypeTokenIndex = IEDTypeTokenIndex - 40;
                                                    }
                                                    else
                                                        if (sensorType && tokenValue.StartsWith("H"))
                                                        {
                                                            if (int.Parse(tokenValue.Substring(1, 2)) < 8)
                                                                IEDTypeTokenIndex = int.Parse(tokenValue.Substring(2, 1)) + 2 + 2 + 10;
                                                            if (IEDTypeTokenIndex > 40)
                                                                IEDTypeTokenIndex = IEDTypeTokenIndex - 40;
                                                        }
                                        }
                                        catch
                                        {
                                        }
                                        if (IEDTypeTokenIndex > 0)
                                            selectedNso.Dso.SetPropertyValue("IEDType", (REXType)IEDTypeTokenIndex);
                                        else
                                        {
                                            if (selectedNso.Dso.HasProperty("X"))
                                                selectedNso.Dso.SetPropertyValue("X", "X");
                                        }
                                        break;
                                    }
                                case 7: // hardware revision token
                                    {
                                        // Position 14 maps to ConfigurationRevision by alphabet
                                        // position, D 4 to G 7, with X as the placeholder.
                                        ValueIndex = getAlphabetEnumIndex(tokenValue);
                                        if ((ValueIndex < 0) && !tokenValue.Equals("X"))
                                        {
                                            if (selectedNso.Dso.HasProperty("X"))
                                                selectedNso.Dso.SetPropertyValue("X", "X");
                                        }
                                        else
                                            if (!tokenValue.Equals(ConfigurationRevision.ToString()) && !tokenValue.Equals("X"))
                                                selectedNso.Dso.SetPropertyValue("ConfigurationRevision", (ConfigurationRevisionEnum)ValueIndex);
                                        break;
                                    }
                                case 8: // display language token
                                    {
                                        // Positions 15 and 16 use their own lookup, because
                                        // DisplayLanguageEnum values are a running count rather
                                        // than alphabet positions. XX is the placeholder here.
                                        ValueIndex = getDisplayLanguageEnumIndex(tokenValue);
                                        if ((ValueIndex < 0) && !tokenValue.Equals("XX"))
                                        {
                                            if (selectedNso.Dso.HasProperty("X"))
                                                selectedNso.Dso.SetPropertyValue("X", "X");
                                        }
                                        else
                                            if (!tokenValue.Equals(DisplayLanguage.ToString()) && !tokenValue.Equals("XX"))
                                                selectedNso.Dso.SetPropertyValue("DisplayLanguage", (DisplayLanguageEnum)ValueIndex);
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            else if (propertyName.Length > 7 && propertyName.ToUpper().Substring(0, 8).Equals("REVISION"))
            {
                // Handles any property whose upper-cased name starts with REVISION. The enum name
                // is one letter and is written at position 6. Example: G on REX521EBHPSB01EFI
                // gives REX521GBHPSB01EFI.
                string replace = newPropertyValue.ToString();
                orderNumber = buildOrderNumber(orderNumber, replace, 6);

                // The new value is stored in the revision field of the instance's current IEDType,
                // not of the type named in propertyName.
                if (IEDType.ToString().Equals("REX521_Basic_B01"))
                    RevisionREX521_Basic_B01 = (REX521_Basic_B01Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_Basic_B02"))
                    RevisionREX521_Basic_B02 = (REX521_Basic_B02Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_Sensor_H01"))
                    RevisionREX521_High_Sensor_H01 = (REX521_High_Sensor_H01Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_Sensor_H02"))
                    RevisionREX521_High_Sensor_H02 = (REX521_High_Sensor_H02Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_H02"))
                    RevisionREX521_High_H02 = (REX521_High_H02Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_Sensor_H03"))
                    RevisionREX521_High_Sensor_H03 = (REX521_High_Sensor_H03Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_H03"))
                    RevisionREX521_High_H03 = (REX521_High_H03Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_Sensor_H04"))
                    RevisionREX521_High_Sensor_H04 = (REX521_High_Sensor_H04Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_H04"))
                    RevisionREX521_High_H04 = (REX521_High_H04Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_Sensor_H05"))
                    RevisionREX521_High_Sensor_H05 = (REX521_High_Sensor_H05Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_H05"))
                    RevisionREX521_High_H05 = (REX521_High_H05Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_Sensor_H06"))
                    RevisionREX521_High_Sensor_H06 = (REX521_High_Sensor_H06Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_H06"))
                    RevisionREX521_High_H06 = (REX521_High_H06Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_Sensor_H07"))
                    RevisionREX521_High_Sensor_H07 = (REX521_High_Sensor_H07Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_H07"))
                    RevisionREX521_High_H07 = (REX521_High_H07Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_H08"))
                    RevisionREX521_High_H08 = (REX521_High_H08Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_H09"))
                    RevisionREX521_High_H09 = (REX521_High_H09Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_H50"))
                    RevisionREX521_High_H50 = (REX521_High_H50Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_High_H51"))
                    RevisionREX521_High_H51 = (REX521_High_H51Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_Medium_M01"))
                    RevisionREX521_Medium_M01 = (REX521_Medium_M01Revision)newPropertyValue;
                else if (IEDType.ToString().Equals("REX521_Medium_M02"))
                    RevisionREX521_Medium_M02 = (REX521_Medium_M02Revision)newPropertyValue;
                // The number written here is the copy built at the top of this branch, after the
                // field update.
                selectedNso.Dso.SetPropertyValue("OrderNumber", orderNumber);
            }

            else if (propertyName.ToUpper().Equals("POWERSUPPLY"))
            {
                // The power supply letter goes to position 8. Example: H on REX521GBLPSB01EFI
                // gives REX521GBHPSB01EFI.
                string replace = newPropertyValue.ToString();
                orderNumber = buildOrderNumber(orderNumber, replace, 8);
                PowerSupply = (PowerSupplyEnum)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", orderNumber);
            }
            else if (propertyName.ToUpper().Equals("OPTICALCONNECTOR"))
            {
                // The optical connector letter goes to position 9. Example: G on the default
                // REX521GBHPSB01EFI gives REX521GBHGSB01EFI.
                string replace = newPropertyValue.ToString();
                orderNumber = buildOrderNumber(orderNumber, replace, 9);
                OpticalConnector = (OpticalConnectorEnum)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", orderNumber);
            }
            else if (propertyName.ToUpper().Equals("REARCOMMUNICATION"))
            {
                // The rear communication letter goes to position 10. Example: L on the default
                // number gives REX521GBHPLB01EFI.
                string replace = newPropertyValue.ToString();
                orderNumber = buildOrderNumber(orderNumber, replace, 10);
                RearCommunication = (RearCommunicationEnum)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", orderNumber);
            }
            else if (propertyName.ToUpper().Equals("CONFIGURATIONREVISION"))
            {
                // The configuration revision letter goes to position 14. Example: G on the default
                // number gives REX521GBHPSB01GFI.
                string replace = newPropertyValue.ToString();
                orderNumber = buildOrderNumber(orderNumber, replace, 14);
                ConfigurationRevision = (ConfigurationRevisionEnum)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", orderNumber);
            }
            else if (propertyName.ToUpper().Equals("DISPLAYLANGUAGE"))
            {
                // The two language letters go to positions 15 and 16. Example: SE on the default
                // number gives REX521GBHPSB01ESE.
                string replace = newPropertyValue.ToString();
                orderNumber = buildOrderNumber(orderNumber, replace, 15);
                DisplayLanguage = (DisplayLanguageEnum)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", orderNumber);
            }
        }

        /// <summary>
        /// Informer method
        /// </summary>
        public void ObjectDelete(IPCMNavigatorStructureObject parentNso,
            IPCMNavigatorStructureObject sentencedToDeathNso, HookPhase phase)
        {
            // no implementation here. method implement for interface support
        }

        /// <summary>
        /// Informer method
        /// </summary>
        public void ObjectCreate(IPCMNavigatorStructureObject parentNso, IPCMNavigatorStructureObject newNso, HookPhase phase)
        {
            // Taking the kernel from the parent in the before phase makes it available to
            // ObjectTools and GetLanguage even if Initialize has not run on this instance. The
            // after phase leaves it untouched.
            if (phase == HookPhase.Before) kernel = parentNso.Kernel;    // To get kernel as early as possible
        }

        /// <summary>
        /// Informer method
        /// </summary>
        public void ObjectCopy(
            IPCMNavigatorStructureObject sourceNso,
            IPCMNavigatorStructureObject newParentNso,
            IPCMNavigatorStructureObject newNso, HookPhase phase)
        {
            // no implementation here. method implement for interface support
        }

        /// <summary>
        /// Informer method
        /// </summary>
        public void ObjectMove(IPCMNavigatorStructureObject toBeMovedNso,
            IPCMNavigatorStructureObject sourceParentNso,
            IPCMNavigatorStructureObject targetParentNso, HookPhase phase)
        {
            // no implementation here. method implement for interface support
        }

        /// <summary>
        /// Informer method
        /// </summary>
        public void ObjectInsert(IPCMNavigatorStructureObject toBeMovedNso,
            IPCMNavigatorStructureObject sourceParentNso,
            IPCMNavigatorStructureObject targetParentNso, HookPhase phase)
        {
            // no implementation here. method implement for interface support
        }

        /// <summary>
        /// Builds an order code in which only the token at pos comes from replace and every other
        /// position comes from current. Characters of current past the 17-character template are
        /// dropped. A shorter current leaves the tail as 'X'.
        /// Example: buildOrderNumber("REX521GBHPSB01EFI", "L", 8) starts from "XXXXXXXXLXXXXXXXX"
        /// and returns "REX521GBLPSB01EFI".
        /// </summary>
        private string buildOrderNumber(string current, string replace, int pos)
        {
            // The template is all X except the new token. If the token does not fit within 17
            // characters, replaceOrderNumber returns an empty string, the template is empty, and
            // the result is empty too.
            char[] template = fillOrderNumber(replace, pos).ToCharArray();
            int counter = 0;
            foreach (char c in current)
            {
                // Any template position still holding X takes the character of current at the same
                // index, including an X inside the new token itself. The counter test stops the
                // copy at the template's end.
                if (counter < template.Length && template[counter] == 'X')
                    template[counter] = c;
                counter = counter + 1;
            }

            // The result has the template's length: 17 characters, or 0 when the token did not
            // fit.
            return new String(template);
        }

        private string fillOrderNumber(string tokenValue, int pos)
        {
            // Seventeen characters, the length of the default order number and of the token layout
            // in splitOrderNumber.
            string orderNumber = new string('X', 17);
            orderNumber = replaceOrderNumber(orderNumber, tokenValue, pos);
            return orderNumber;
        }

        /// <summary>
        /// For a one-character string, returns the character's offset from '@', so upper-case A is
        /// 1, G is 7 and S is 19. These are the values the hardware enums below use. Any other
        /// length gives -1.
        /// </summary>
        private int getAlphabetEnumIndex(string searchItem)
        {
            int selected = -1;
            if (searchItem.Length == 1)
            {
                selected = searchItem[0] - 64;
            }
            return selected;
        }

        /// <summary>
        /// Maps a two-letter code to DisplayLanguageEnum by exact, case-sensitive comparison.
        /// Unknown codes and other lengths give -1.
        /// </summary>
        private int getDisplayLanguageEnumIndex(string searchItem)
        {
            int selected = -1;
            if (searchItem.Length == 2)
            {
                if (searchItem.Equals("FI"))
                    selected = (int)DisplayLanguageEnum.FI;
                else if (searchItem.Equals("SE"))
                    selected = (int)DisplayLanguageEnum.SE;
                else if (searchItem.Equals("DE"))
                    selected = (int)DisplayLanguageEnum.DE;
                else if (searchItem.Equals("ES"))
                    selected = (int)DisplayLanguageEnum.ES;
                else if (searchItem.Equals("FR"))
                    selected = (int)DisplayLanguageEnum.FR;
                else if (searchItem.Equals("PT"))
                    selected = (int)DisplayLanguageEnum.PT;
                else if (searchItem.Equals("PL"))
                    selected = (int)DisplayLanguageEnum.PL;
            }
            return selected;
        }

        /// <summary>
        /// Returns ordernumber with replace written over the same number of characters from pos
        /// onward, so the length is kept. Example: REX521GBHPSB01EFI, H03, 11 gives
        /// REX521GBHPSH03EFI. If replace would run past the end, count stays 0 and an empty string
        /// comes back.
        /// </summary>
        private string replaceOrderNumber(string ordernumber, string replace, int pos)
        {
            int count = 0;

            // Fixed 256-character buffer. Only the first count characters are turned into the
            // result.
            char[] complete = new char[256];
            complete[0] = '\0';

            int len = replace.Length + pos;
            if (ordernumber.Length >= len)
            {
                char[] origValue = ordernumber.ToCharArray();
                for (; count < ordernumber.Length; count++)
                {
                    // On reaching pos, the inner loop writes every character of replace and moves
                    // count past them. The decrement cancels the for loop's own increment, so the
                    // character right after the token is copied rather than skipped.
                    if (count == pos)
                    {
                        origValue = replace.ToCharArray();
                        for (int ii = 0; ii < replace.Length; ii++)
                        {
                            complete[count] = origValue[ii];
                            count++;
                        }
                        count--;
                        origValue = ordernumber.ToCharArray();
                    }
                    else
                    {
                        complete[count] = origValue[count];
                    }
                }
            }
            // After a full copy, count equals ordernumber.Length. It is 0 when the length test
            // failed.
            return new string(complete, 0, count);
        }

        private string splitOrderNumber(string ordernumber, int tokenIndex)
        {
            string tokenValue = "";
            // Strings shorter than 6 characters are padded with X to 17, so every token can be
            // cut. Lengths 6 to 16 are not padded, and cutting past the end throws
            // ArgumentOutOfRangeException; the token loops in PropertyChange and
            // ValidateOrderNumber catch it.
            if (ordernumber.Length < 6)
                ordernumber = ordernumber.PadRight(17, 'X');

            // Token layout by index: 0 is positions 0-5, 1 is 6, 2 is 7, 3 is 8, 4 is 9, 5 is 10,
            // 6 is 11-13, 7 is 14 and 8 is 15-16. An index outside 0 to 8 returns an empty string.
            switch (tokenIndex)
            {
                case 0:
                    // general info token
                    tokenValue = ordernumber.Substring(0, 6);
                    break;
                case 1:
                    // IED type token
                    tokenValue = ordernumber.Substring(6, 1);
                    break;
                case 2:
                    // token not in use
                    tokenValue = ordernumber.Substring(7, 1);
                    break;
                case 3:
                    // Power Supply token
                    tokenValue = ordernumber.Substring(8, 1);
                    break;
                case 4:
                    // Optical connectors token
                    tokenValue = ordernumber.Substring(9, 1);
                    break;
                case 5:
                    // Rear communication modules token
                    tokenValue = ordernumber.Substring(10, 1);
                    break;
                case 6:
                    // Application type index - IEDType token
                    tokenValue = ordernumber.Substring(11, 3);
                    break;
                case 7:
                    // Hardware revision token
                    tokenValue = ordernumber.Substring(14, 1);
                    break;
                case 8:
                    // Display language token
                    tokenValue = ordernumber.Substring(15, 2);
                    break;
            }
            return tokenValue;
        }

        /// <summary>
        /// Letters accepted at position 6 during validation, valued by alphabet position like the
        /// revision enums. D is in this list but in no revision enum, so it passes validation and
        /// then falls back to the stored revision in PropertyChange.
        /// </summary>
        private enum alphabetEnum { C = 3, D = 4, E = 5, F = 6, G = 7 }

        /// <summary>
        /// Checks the tokens in order and returns false at the first failure, then checks that the
        /// family letter agrees with the application token. A number shorter than 17 characters
        /// fails a check, since an uncuttable token leaves tokenValue holding the previous one.
        /// Example: 16 characters leaves the configuration letter to be parsed as a language.
        /// Characters past 17 are never read.
        /// </summary>
        private bool ValidateOrderNumber(string oNumber)
        {
            string tokenValue = "";
            for (int i = 0; i < 9; i++)
            {
                try
                {
                    tokenValue = splitOrderNumber(oNumber, i);
                }
                catch (Exception)
                {
                }
                switch (i)
                {
                    case 0: // general info token
                        {
                            // Case-sensitive, so a lower-case prefix is rejected.
                            if (!tokenValue.Equals("REX521"))
                                return false;
                            break;
                        }
                    case 1: // IED type token
                        {
                            try
                            {
                                // Case-sensitive parse against the alphabetEnum names C to G. A
                                // failed parse rejects the whole number.
                                Enum.Parse(typeof(alphabetEnum), tokenValue, false);
                            }
                            catch
                            {
                                return false;
                            }
                            break;
                        }
                    case 2: // token not in use
                        {
                            // Family letter: B, M, H or S. The S marker decides which mapping the
                            // type check below applies.
                            if (!tokenValue.Equals("B") && !tokenValue.Equals("M") && !tokenValue.Equals("H") && !tokenValue.Equals("S"))
                                return false;
                            break;
                        }
                    case 3:  // Power Supply token
                        {
                            try
                            {
                                // Parsed case-sensitively against the PowerSupplyEnum names H and
                                // L. A failed parse rejects the number.
                                Enum.Parse(typeof(PowerSupplyEnum), tokenValue, false);
                            }
                            catch
                            {
                                return false;
                            }
                            break;
                        }
                    case 4:  // Optical connectors token
                        {
                            try
                            {
                                // Parsed against the OpticalConnectorEnum names P and G.
                                Enum.Parse(typeof(OpticalConnectorEnum), tokenValue, false);
                            }
                            catch
                            {
                                return false;
                            }
                            break;
                        }
                    case 5:  // Rear communication modules token
                        {
                            try
                            {
                                // Parsed against the RearCommunicationEnum names S and L.
                                Enum.Parse(typeof(RearCommunicationEnum), tokenValue, false);
                            }
                            catch
                            {
                                return false;
                            }
                            break;
                        }
                    case 6: // application type index - IEDType token                        
                        {
                            // The application tokens are listed one by one. The family check after
                            // the loop then ties each token to the letter at position 7.
                            if (!tokenValue.Equals("B01") &&
                                !tokenValue.Equals("B02") &&
                                !tokenValue.Equals("M01") &&
                                !tokenValue.Equals("M02") &&
                                !tokenValue.Equals("H01") &&
                                !tokenValue.Equals("H02") &&
                                !tokenValue.Equals("H03") &&
                                !tokenValue.Equals("H04") &&
                                !tokenValue.Equals("H05") &&
                                !tokenValue.Equals("H06") &&
                                !tokenValue.Equals("H07") &&
                                !tokenValue.Equals("H08") &&
                                !tokenValue.Equals("H09") &&
                                !tokenValue.Equals("H50") &&
                                !tokenValue.Equals("H51"))
                                return false;
                            break;
                        }
                    case 7: // hardware revision token
                        {
                            try
                            {
                                // Position 14 is parsed against the ConfigurationRevisionEnum
                                // names D to G.
                                Enum.Parse(typeof(ConfigurationRevisionEnum), tokenValue, false);
                            }
                            catch
                            {
                                return false;
                            }
                            break;
                        }
                    case 8: // display language token
                        {
                            try
                            {
                                // The two-letter code is parsed against the DisplayLanguageEnum
                                // names.
                                Enum.Parse(typeof(DisplayLanguageEnum), tokenValue, false);
                            }
                            catch
                            {
                                return false;
                            }
                            break;
                        }
                    default:
                        return false;

                }
            }
            bool typeMismatch = false;
            string tokenTypeOfHardware = "";
            string tokenIEDType = "";
            int tokenIEDTypeIndex = -1;

            bool sensorType = false;
            try
            {
                tokenTypeOfHardware = splitOrderNumber(oNumber, 2);
            }
            catch (Exception)
            {
            }
            try
            {
                tokenIEDType = splitOrderNumber(oNumber, 6);

                // Same token-to-type mapping as in PropertyChange. Here too, a sensor token of H08
                // or above leaves the index at -1.
                if (tokenTypeOfHardware == "S")
                    sensorType = true;

                if (tokenIEDType.Length == 3)
                    if (tokenIEDType.StartsWith("B0"))
                        tokenIEDTypeIndex = int.Parse(tokenIEDType.Substring(2, 1));
                    else if (tokenIEDType.StartsWith("M0"))
                        tokenIEDTypeIndex = int.Parse(tokenIEDType.Substring(2, 1)) + 2;
                    else
                        if (!sensorType && tokenIEDType.StartsWith("H"))
                    {
                        tokenIEDTypeIndex = int.Parse(tokenIEDType.Substring(1, 2)) + 2 + 2 - 1;
                        if (tokenIEDTypeIndex > 40)
                            tokenIEDTypeIndex = tokenIEDTypeIndex - 40;
                    }
                    else
                            if (sensorType && tokenIEDType.StartsWith("H") && (int.Parse(tokenIEDType.Substring(1, 2)) < 8))
                        {
                            tokenIEDTypeIndex = int.Parse(tokenIEDType.Substring(2, 1)) + 2 + 2 + 10;
                            if (tokenIEDTypeIndex > 40)
                                tokenIEDTypeIndex = tokenIEDTypeIndex - 40;
                        }
            }
            catch
            {
            }
            if (tokenTypeOfHardware.Equals("B"))
            {
                // Family ranges in REXType are B 1-2, M 3-4, H 5-14 and S 15-21. Example: family H
                // with token H01 maps to 4, below 5, so it is a mismatch. Family S with token B01
                // maps to 1, outside the sensor range.
                if (tokenIEDTypeIndex > (int)REXType.REX521_Basic_B02 || tokenIEDTypeIndex < 0)
                    typeMismatch = true;
            }
            else if (tokenTypeOfHardware.Equals("M"))
            {
                if (tokenIEDTypeIndex != (int)REXType.REX521_Medium_M01 && tokenIEDTypeIndex != (int)REXType.REX521_Medium_M02)
                    typeMismatch = true;
            }
            else if (tokenTypeOfHardware.Equals("H"))
            {
                if (tokenIEDTypeIndex < (int)REXType.REX521_High_H02 || tokenIEDTypeIndex > (int)REXType.REX521_High_H51)
                    typeMismatch = true;
            }
            else if (tokenTypeOfHardware.Equals("S"))
            {
                if (tokenIEDTypeIndex < (int)REXType.REX521_High_Sensor_H01 || tokenIEDTypeIndex > (int)REXType.REX521_High_Sensor_H07)
                    typeMismatch = true;
            }
            if (typeMismatch)
            {
                // The mismatch message object is created here. PropertyChange then also creates
                // its invalidOrderNumber message for the same false result.
                new PCMToolMessage(resourceManager.GetString("orderNumberMismatch"), Category.Fatal);
                return false;
            }

            return true; // everthing ok           
        }

        /// <summary>
        /// Dynamic Property: IED type
        /// </summary>
        [Flags()]
        [Editor(typeof(REX.SingleChoiceEditor), typeof(REX.ListboxEditor))]
        public enum REXType
        {
            /// <summary>
            /// These values are the indexes computed from order-number tokens, and
            /// ValidateOrderNumber compares them as ranges per family. Their order and numbers have
            /// to stay as listed for both to agree.
            /// </summary>
            REX521_Basic_B01 = 1,
            REX521_Basic_B02 = 2,
            REX521_Medium_M01 = 3,
            REX521_Medium_M02 = 4,
            REX521_High_H02 = 5,
            REX521_High_H03 = 6,
            REX521_High_H04 = 7,
            REX521_High_H05 = 8,
            REX521_High_H06 = 9,
            REX521_High_H07 = 10,
            REX521_High_H08 = 11,
            REX521_High_H09 = 12,
            REX521_High_H50 = 13,
            REX521_High_H51 = 14,
            REX521_High_Sensor_H01 = 15,
            REX521_High_Sensor_H02 = 16,
            REX521_High_Sensor_H03 = 17,
            REX521_High_Sensor_H04 = 18,
            REX521_High_Sensor_H05 = 19,
            REX521_High_Sensor_H06 = 20,
            REX521_High_Sensor_H07 = 21,
        }

        /// <summary>
        /// Set through Enum.Parse in PropertyChange. There it picks the revision field for Revision
        /// changes and the name of the Revision property written after a typed order number.
        /// </summary>
        [LocalizableCategory("Hardware")]
        public REXType IEDType
        {
            get { return rexType; }
            set { rexType = value; }
        }

        /// <summary>
        /// Dynamic Property: BasicB01 Revision
        /// </summary>
        [Browsable(true)]
        [LocalizableCategory("Hardware")]
        public REX521_Basic_B01Revision RevisionREX521_Basic_B01
        {
            // The only revision property that starts browsable, because the default IEDType is
            // B01. The others become visible when the name matching in PropertyChange or
            // InitializePropertyAttributes selects them.
            get { return (revisionREX521Basic_B01); }
            set { revisionREX521Basic_B01 = value; }
        }

        /// <summary>
        /// Dynamic Property: BasicB02 Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_Basic_B02Revision RevisionREX521_Basic_B02
        {
            // Hidden until IEDType becomes REX521_Basic_B02 and the Revision name matching makes
            // it browsable.
            get { return (revisionREX521Basic_B02); }
            set { revisionREX521Basic_B02 = value; }
        }

        /// <summary>
        /// Dynamic Property: Medium Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_Medium_M01Revision RevisionREX521_Medium_M01
        {
            get { return (revisionREX521Medium_M01); }
            set { revisionREX521Medium_M01 = value; }
        }

        /// <summary>
        /// Dynamic Property: Medium Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_Medium_M02Revision RevisionREX521_Medium_M02
        {
            get { return (revisionREX521Medium_M02); }
            set { revisionREX521Medium_M02 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Sensor Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_Sensor_H01Revision RevisionREX521_High_Sensor_H01
        {
            get { return (revisionREX521HighSensor_H01); }
            set { revisionREX521HighSensor_H01 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Sensor Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_Sensor_H02Revision RevisionREX521_High_Sensor_H02
        {
            get { return (revisionREX521HighSensor_H02); }
            set { revisionREX521HighSensor_H02 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_H02Revision RevisionREX521_High_H02
        {
            get { return (revisionREX521High_H02); }
            set { revisionREX521High_H02 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Sensor Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_Sensor_H03Revision RevisionREX521_High_Sensor_H03
        {
            get { return (revisionREX521HighSensor_H03); }
            set { revisionREX521HighSensor_H03 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_H03Revision RevisionREX521_High_H03
        {
            get { return (revisionREX521High_H03); }
            set { revisionREX521High_H03 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Sensor Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_Sensor_H04Revision RevisionREX521_High_Sensor_H04
        {
            get { return (revisionREX521HighSensor_H04); }
            set { revisionREX521HighSensor_H04 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_H04Revision RevisionREX521_High_H04
        {
            get { return (revisionREX521High_H04); }
            set { revisionREX521High_H04 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Sensor Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_Sensor_H05Revision RevisionREX521_High_Sensor_H05
        {
            get { return (revisionREX521HighSensor_H05); }
            set { revisionREX521HighSensor_H05 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_H05Revision RevisionREX521_High_H05
        {
            get { return (revisionREX521High_H05); }
            set { revisionREX521High_H05 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Sensor Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_Sensor_H06Revision RevisionREX521_High_Sensor_H06
        {
            get { return (revisionREX521HighSensor_H06); }
            set { revisionREX521HighSensor_H06 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_H06Revision RevisionREX521_High_H06
        {
            get { return (revisionREX521High_H06); }
            set { revisionREX521High_H06 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Sensor Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_Sensor_H07Revision RevisionREX521_High_Sensor_H07
        {
            get { return (revisionREX521HighSensor_H07); }
            set { revisionREX521HighSensor_H07 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_H07Revision RevisionREX521_High_H07
        {
            get { return (revisionREX521High_H07); }
            set { revisionREX521High_H07 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_H08Revision RevisionREX521_High_H08
        {
            get { return (revisionREX521High_H08); }
            set { revisionREX521High_H08 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_H09Revision RevisionREX521_High_H09
        {
            get { return (revisionREX521High_H09); }
            set { revisionREX521High_H09 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_H50Revision RevisionREX521_High_H50
        {
            get { return (revisionREX521High_H50); }
            set { revisionREX521High_H50 = value; }
        }

        /// <summary>
        /// Dynamic Property: High Revision
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Hardware")]
        public REX521_High_H51Revision RevisionREX521_High_H51
        {
            get { return (revisionREX521High_H51); }
            set { revisionREX521High_H51 = value; }
        }

        /// <summary>
        /// Dynamic Property: powerSupply
        /// </summary>
        [LocalizableCategory("Hardware")]
        [GlobalizedProperty("powerSupply", Table = "Dyn_REX521.resx")]
        [Browsable(true)]
        public PowerSupplyEnum PowerSupply
        {
            // Written by PropertyChange after the order number is rebuilt. It is set through the
            // Dso when a typed number carries a different letter at position 8.
            get { return powerSupply; }
            set { powerSupply = value; }
        }
        /// <summary>
        /// H matches position 8 of the default order number.
        /// </summary>
        private PowerSupplyEnum powerSupply = PowerSupplyEnum.H;

        /// <summary>
        /// Dynamic Property: connectorType
        /// </summary>
        [LocalizableCategory("Hardware")]
        [GlobalizedProperty("connectorType", Table = "Dyn_REX521.resx")]
        [Browsable(true)]
        public OpticalConnectorEnum OpticalConnector
        {
            get { return opticalConnector; }
            set { opticalConnector = value; }
        }
        /// <summary>
        /// P matches position 9 of the default order number.
        /// </summary>
        private OpticalConnectorEnum opticalConnector = OpticalConnectorEnum.P;

        /// <summary>
        /// Dynamic Property: rearCommunication
        /// </summary>
        [LocalizableCategory("Hardware")]
        [GlobalizedProperty("rearCommunication", Table = "Dyn_REX521.resx")]
        [Browsable(true)]
        public RearCommunicationEnum RearCommunication
        {
            get { return rearCommunication; }
            set { rearCommunication = value; }
        }
        /// <summary>
        /// S matches position 10 of the default order number.
        /// </summary>
        private RearCommunicationEnum rearCommunication = RearCommunicationEnum.S;

        /// <summary>
        /// Dynamic Property: Orderid
        /// </summary>
        [Browsable(true)]
        [GlobalizedProperty("ordNumber", Table = "Dyn_REX521.resx")]
        [LocalizableCategory("orderNumber")]
        public string OrderNumber
        {
            get { return orderNumber; }
            set { orderNumber = value; }
        }
        /// <summary>
        /// Tokens of the default number: prefix, G revision at 6, B family at 7, H power at 8, P
        /// optical at 9, S rear at 10, B01 type at 11-13, E configuration revision at 14 and FI
        /// language at 15-16. These agree with the defaults of the other fields.
        /// </summary>
        private string orderNumber = "REX521GBHPSB01EFI";

        /// <summary>
        /// Dynamic Property: configurationRevision
        /// </summary>
        [GlobalizedProperty("configurationRevision", Table = "Dyn_REX521.resx")]
        [LocalizableCategory("Software"), Browsable(true)]
        public ConfigurationRevisionEnum ConfigurationRevision
        {
            get { return configurationRevision; }
            set { configurationRevision = value; }
        }
        /// <summary>
        /// E matches position 14 of the default order number.
        /// </summary>
        private ConfigurationRevisionEnum configurationRevision = ConfigurationRevisionEnum.E;

        /// <summary>
        /// Dynamic Property: displayLanguage
        /// </summary>
        [Browsable(true)]
        [LocalizableCategory("Software")]
        [GlobalizedProperty("displayLanguage", Table = "Dyn_REX521.resx")]
        public DisplayLanguageEnum DisplayLanguage
        {
            get { return displayLanguage; }
            set { displayLanguage = value; }
        }
        /// <summary>
        /// FI matches positions 15 and 16 of the default order number.
        /// </summary>
        private DisplayLanguageEnum displayLanguage = DisplayLanguageEnum.FI;

        /// <summary>
        /// Member values are the alphabet positions of their letters. A letter turned into a number
        /// by getAlphabetEnumIndex can therefore be cast straight to these enums, and the enum name
        /// written back as one letter.
        /// </summary>
        public enum REX521_Basic_B01Revision { C = 3, E = 5, G = 7 }
        public enum REX521_Basic_B02Revision { C = 3, E = 5, G = 7 }
        public enum REX521_Medium_M01Revision { C = 3, E = 5, G = 7 }
        public enum REX521_Medium_M02Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_Sensor_H01Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_Sensor_H02Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_Sensor_H03Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_Sensor_H04Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_Sensor_H05Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_Sensor_H06Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_Sensor_H07Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_H02Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_H03Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_H04Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_H05Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_H06Revision { C = 3, E = 5, G = 7 }
        public enum REX521_High_H07Revision { C = 3, E = 5, G = 7 }
        /// <summary>
        /// H08 and H09 have no C revision, which is why their checks in PropertyChange list only E
        /// and G.
        /// </summary>
        public enum REX521_High_H08Revision { E = 5, G = 7 }
        public enum REX521_High_H09Revision { E = 5, G = 7 }
        /// <summary>
        /// H50 and H51 use F and G instead of C, E and G.
        /// </summary>
        public enum REX521_High_H50Revision { F = 6, G = 7 }
        public enum REX521_High_H51Revision { F = 6, G = 7 }

        /// <summary>
        /// Dynamic Property: Type of power suply
        /// </summary>
        public enum PowerSupplyEnum
        {
            /// <summary>
            /// H and L equal their alphabet positions 8 and 12, so the letter at position 8 casts
            /// directly.
            /// </summary>
            H = 8,
            L = 12,
        }


        /// <summary>
        /// Dynamic Property: Type of optical connector
        /// </summary>
        public enum OpticalConnectorEnum
        {
            /// <summary>
            /// P is 16 and G is 7, the alphabet positions of the letters at position 9.
            /// </summary>
            P = 16,
            G = 7,
        }

        /// <summary>
        /// Dynamic Property: Type of rear communication
        /// </summary>
        public enum RearCommunicationEnum
        {
            /// <summary>
            /// S is 19 and L is 12, the alphabet positions of the letters at position 10.
            /// </summary>
            S = 19,
            L = 12,
        }

        public enum Revision { C = 3, E = 5, F = 6, G = 7 }

        public enum ConfigurationRevisionEnum
        {
            /// <summary>
            /// D to G are 4 to 7, their alphabet positions, matching the letter at position 14.
            /// </summary>
            D = 4,
            E = 5,
            F = 6,
            G = 7,
        }

        public enum DisplayLanguageEnum
        {
            /// <summary>
            /// A running count, not alphabet positions. getDisplayLanguageEnumIndex therefore maps
            /// the two-letter codes by name.
            /// </summary>
            FI = 1,
            SE = 2,
            DE = 3,
            ES = 4,
            FR = 5,
            PT = 6,
            PL = 7,
        }

        /// <summary>
        /// Category attribute whose name is looked up from the resources of this object type
        /// </summary>
        [AttributeUsage(AttributeTargets.Property)]
        internal class LocalizableCategoryAttribute : CategoryAttribute
        {
            public LocalizableCategoryAttribute(string name)
                : base(name)
            {
            }

            /// <summary>
            /// CategoryAttribute calls this to turn the category key into display text. The text is
            /// taken from this class's resource manager rather than the framework's own category
            /// names.
            /// </summary>
            protected override string GetLocalizedString(string val)
            {
                return REX521.resourceManager.GetString(val);
            }
        }

        #region dynamic property helpers methods

        /// <summary>
        /// Replaces the first BrowsableAttribute in the spec's array with the shared Yes or No
        /// instance and stops. A spec without one is left unchanged. The array element is swapped
        /// in place, and the spec object stays the same.
        /// </summary>
        private static void SetBrowsableAttribute(PropertySpec ps, bool yes)
        {
            for (int n = 0; n < ps.Attributes.Length; n++)
            {
                if (ps.Attributes[n].GetType() == typeof(BrowsableAttribute))
                {
                    ps.Attributes[n] = yes ? BrowsableAttribute.Yes : BrowsableAttribute.No;
                    break;
                }
            }
        }

        /// <summary>
        /// Be careful to use, the parameter xml must exists
        /// </summary>
        private string GetDescriptionFileDirectory(IPCMNavigatorStructureObject nso)
        {
            // Returns the Parameters folder beside the assembly that implements the parent IED's
            // object type. Any failure, including no IED ancestor, returns an empty string, and
            // paths combined from it are then relative to the current directory.
            string path = "";
            string parameterPath = "";
            try
            {
                // The descriptor is looked up by the parent IED's object type name, so its
                // assembly can differ from this one.
                path = nso.Kernel.GetObjectTypeDescriptorInstance(GetParentIEDNso(nso).PCMObjectType.Name).GetType().Assembly.Location;
                // Cuts the file name off at the last separator, leaving the assembly's folder.
                path = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar));

                parameterPath = Path.Combine(path, "Parameters");
            }
            catch
            {
            }
            return parameterPath;
        }

        private IPCMNavigatorStructureObject GetParentIEDNso(IPCMNavigatorStructureObject selectedNso)
        {
            IPCMNavigatorStructureObject nso = selectedNso;
            try
            {

                // Starts with the object itself and climbs until an IED or an IEDRedundantGw
                // object is found.
                while (nso.Dso.DataStructureObjectType != DataStructureObjectType.IED &&
                nso.Dso.DataStructureObjectType != DataStructureObjectType.IEDRedundantGw)
                {
                    nso = nso.GetParent();
                    // Reaching the top of the tree or a busbar structure ends the search with
                    // null.
                    if ((nso == null) || (nso.Dso.DataStructureObjectType == DataStructureObjectType.BusbarStructure))
                    {
                        nso = null;
                        break;
                    }
                }
            }
            catch
            {
                // Any exception during the walk also gives null, which the caller turns into an
                // empty path.
                nso = null;
            }
            return nso;
        }
        #endregion

        #region "Language and standard support methods"

        private string GetLanguage()
        {
            string language = "";
            try
            {
                // Asks the UMS tool for the current culture and keeps its first two letters, for
                // example fi from fi-FI. A null kernel or a missing tool ends in the catch.
                IPCMUserManagement uMSDescriptor = (IPCMUserManagement)kernel.GetToolDescriptorInstance("UMS");
                language = uMSDescriptor.GetCurrentCulture().Name.Substring(0, 2);
            }
            catch
            {
            }
            // The fallback is upper-case EN, while a culture name gives lower-case letters.
            if (language == "")
                return ("EN");
            else
                return (language);
        }

        private string GetStandard()
        {
            // Always IEC, so the fallbacks to an IEC folder elsewhere resolve to the folder
            // already tried.
            return ("IEC");
        }

        #endregion

        private string GetConPackRootDirectory()
        {
            // Starts at the assembly's own folder. When the folder above it has the name tested
            // here (ignoring case), the root moves one level higher. Example:
            // root/Frame/Types/x.dll with the tested name in place of Frame gives root.
            string psRootPath = Path.GetDirectoryName(this.GetType().Assembly.Location);
            if (string.Compare(Directory.GetParent(psRootPath).Name, "PCMFrame", true) == 0)
                psRootPath = Directory.GetParent(psRootPath).Parent.FullName;

            return psRootPath;
        }

        /// <summary>
        /// eventhandler for import
        /// </summary>			
        private void import_Click(object sender, PCMVerbEventArgs e)
        {
            import.ImportPreConfiguration(e.Nso, true, true);
        }

        /// <summary>
        /// eventhandler for export
        /// </summary>		
        private void export_Click(object sender, PCMVerbEventArgs e)
        {
            import.ExportFile(e.Nso);
        }

        #region IPCMParameterDispatcherBroker Members

        public IPCMParameterDispatcher GetParameterDispatcher()
        {
            // A new dispatcher on every call; nothing is cached.
            return new ParameterDispatcher.ParameterDispatcher();
        }

        #endregion

        #region IPCMParameterTypeDataBroker Members

        public IParameterTypeData[] GetParameters(IPCMNavigatorStructureObject nso)
        {
            // Only logical devices get parameters here. Logical nodes are served by
            // GetParametersForLNs, and every other type gets null.
            if (nso.PCMObjectType.Type == DataStructureObjectType.LogicalDevice)
            {
                XmlTextReader xmlReader = null;
                ResourceManager resMan = null;
                string functionID = "";
                string functionRevision = "";

                try
                {
                    // Missing properties leave ID and revision empty, so the file names become
                    // _.xml and _.resources. A read error creates an exception object and carries
                    // on with whatever was read.
                    if (nso.Dso.HasProperty("FunctionID"))
                        functionID = (string)nso.Dso.GetPropertyValue("FunctionID");
                    if (nso.Dso.HasProperty("FunctionRevision"))
                        functionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision");
                }
                catch
                {
                    new PCMToolException(resourceManager.GetString("invalidProperties"));
                }

                // File names are ID_revision. Example: ID F1 and revision A give F1_A.xml and
                // F1_A.resources.
                string parameterXMLPath = Path.Combine(GetDescriptionFileDirectory(nso), functionID + "_" + functionRevision + ".xml");
                string resourcePath = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());

                // This first test looks for the resources file directly in the language folder,
                // without the standard subfolder. When it is absent there, the EN folder is used.
                if (!File.Exists(Path.Combine(resourcePath, functionID + "_" + functionRevision + ".resources")))
                {
                    new PCMToolMessage(resourceManager.GetString("languageNotSupported") + ": " + GetLanguage() + ". " + resourceManager.GetString("defaulting"),
                        Category.ParameterError, "", nso.Caption);
                    resourcePath = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");
                }

                // The standard subfolder is appended only now. Example: language fi with the file
                // present becomes Language Support/fi/IEC.
                resourcePath = Path.Combine(resourcePath, GetStandard());

                // Checked again inside the standard subfolder. On failure the sibling IEC folder
                // is used, the same folder while GetStandard returns IEC.
                if (!File.Exists(Path.Combine(resourcePath, functionID + "_" + functionRevision + ".resources")))
                {
                    new PCMToolMessage(resourceManager.GetString("standardNotSupported") + ": " + GetLanguage() + ". " + resourceManager.GetString("defaulting"),
                        Category.ParameterError, "", nso.Caption);
                    resourcePath = Path.Combine(Path.GetDirectoryName(resourcePath), "IEC");
                }

                // Both the XML file and the resources file must exist in the resolved folders.
                // Otherwise an exception object is created and null is returned.
                if (File.Exists(parameterXMLPath) && File.Exists(Path.Combine(resourcePath, functionID + "_" + functionRevision + ".resources")))
                {
                    // Load the parameter description schema file using XmlTextReader.
                    try
                    {
                        xmlReader = new XmlTextReader(parameterXMLPath);
                        // With no resolver, external entities and DTDs referenced by the
                        // description file are not fetched.
                        xmlReader.XmlResolver = null;
                        // Opens ID_revision.resources from the chosen folder. The same manager is
                        // handed to every ParameterData created below.
                        resMan = ResourceManager.CreateFileBasedResourceManager(functionID + "_" + functionRevision, resourcePath, null);
                    }
                    catch (Exception ex)
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath") + ex.Message);
                    }

                    // Read in all parameters from the schema file.
                    ArrayList parameters = new ArrayList();

                    try
                    {
                        while (xmlReader.Read())
                        {
                            // Each start element commonSA:Parameter becomes one ParameterData
                            // built from its cases attribute and inner XML. ReadInnerXml moves the
                            // reader past the element before the next Read.
                            if (xmlReader.Prefix.Equals("commonSA") && xmlReader.LocalName.Equals("Parameter") && (xmlReader.NodeType != XmlNodeType.EndElement))
                            {
                                parameters.Add(new PST.ParameterData(
                                    xmlReader.GetAttribute("cases"),
                                    xmlReader.ReadInnerXml(), resMan));
                            }
                        }
                        resMan = null;
                    }
                    finally
                    {
                        // The reader is closed even if parsing throws, and the exception still
                        // reaches the caller.
                        xmlReader.Close();
                    }
                    // Parameters come out in document order. A file with no matching elements
                    // gives an empty array, not null.
                    return (IParameterTypeData[])parameters.ToArray(typeof(IParameterTypeData));
                }
                else
                {
                    new PCMToolException(resourceManager.GetString("invalidPath"));
                    return (null);
                }
            }
            else
                return (null); // nso type was other than LD
        }

        /// <summary>
        /// Provide parameter menu
        /// </summary>
        public IParameterMenu GetMenu(IPCMNavigatorStructureObject nso)
        {
            XmlDocument paraDoc = new XmlDocument();
            ResourceManager resMan = null;
            string functionID = "";
            string functionRevision = "";

            // Same file naming and language and standard fallback as GetParameters, but the whole
            // XML is loaded into an XmlDocument for the menu builder.
            if (nso.PCMObjectType.Type == DataStructureObjectType.LogicalDevice)
            {
                #region apply settings

                try
                {
                    if (nso.Dso.HasProperty("FunctionID"))
                        functionID = (string)nso.Dso.GetPropertyValue("FunctionID");
                    if (nso.Dso.HasProperty("FunctionRevision"))
                        functionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision");
                }
                catch
                {
                    new PCMToolException(resourceManager.GetString("invalidProperties"));
                }

                string parameterXMLPath = Path.Combine(GetDescriptionFileDirectory(nso), functionID + "_" + functionRevision + ".xml");
                string resourcePath = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());

                if (!File.Exists(Path.Combine(resourcePath, functionID + "_" + functionRevision + ".resources")))
                {
                    new PCMToolMessage(resourceManager.GetString("languageNotSupported") + ": " + GetLanguage() + ". " + resourceManager.GetString("defaulting"),
                        Category.ParameterError, "", nso.Caption);
                    resourcePath = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");
                }

                resourcePath = Path.Combine(resourcePath, GetStandard());

                if (!File.Exists(Path.Combine(resourcePath, functionID + "_" + functionRevision + ".resources")))
                {
                    new PCMToolMessage(resourceManager.GetString("standardNotSupported") + ": " + GetLanguage() + ". " + resourceManager.GetString("defaulting"),
                        Category.ParameterError, "", nso.Caption);
                    resourcePath = Path.Combine(Path.GetDirectoryName(resourcePath), "IEC");
                }

                if (File.Exists(parameterXMLPath) && File.Exists(Path.Combine(resourcePath, functionID + "_" + functionRevision + ".resources")))
                {
                    try
                    {
                        paraDoc.XmlResolver = null;
                        paraDoc.Load(parameterXMLPath);
                        resMan = ResourceManager.CreateFileBasedResourceManager(functionID + "_" + functionRevision, resourcePath, null);
                    }
                    catch
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath"));
                        return (null);
                    }

                }
                else
                {
                    // When a file is missing, the exception object is created but the menu is
                    // still built, from the empty document and a null resource manager.
                    new PCMToolException(resourceManager.GetString("invalidPath"));
                }
                #endregion

                PST.MenuBuilder builder = new PST.MenuBuilder();
                // The casts below require the builder to return a PST.ParameterMenu. An empty
                // caption, but not a null one, is replaced by the navigator object's caption.
                IParameterMenu menu = builder.GetMenu(paraDoc, resMan);

                // if not defined get from nso
                if (((PST.ParameterMenu)menu).Caption != null && ((PST.ParameterMenu)menu).Caption == "")
                    ((PST.ParameterMenu)menu).Caption = nso.Caption;

                resMan = null;
                paraDoc = null;
                return (menu);
            }
            return (null);
        }

        #endregion

        #region IPCMConfigurationWizardBroker Members

        public DRAVEVIO.PCM.PCMConfigurationWizard.IPCMConfigurationWizard GetConfigurationWizard()
        {
            // A new wizard object on every call; the field keeps only the latest one.
            otw = new ObjectTypeWizardREX.ObjectTypeWizardMain();
            return otw;
        }

        private void StartWizard(IPCMNavigatorStructureObject nso)
        {
            configWizard = new PCMConfigurationWizard.PCMConfigurationWizard(nso);
            configWizard.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Disable; // by default it's disabled
            configWizard.MinimizeBox = false;
            configWizard.MaximizeBox = false;
            configWizard.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            // ShowDialog blocks until the wizard closes, so wizard_Click returns only after that.
            configWizard.ShowDialog();
        }

        /// <summary>
        /// Handler of the visible wizard verb added in GetVerbs.
        /// </summary>
        public void wizard_Click(object sender, PCMVerbEventArgs e)
        {
            StartWizard(e.Nso);
        }

        /// <summary>
        /// eventhandler for import
        /// </summary>			
        public void wizard_Import(object sender, PCMVerbEventArgs e)
        {
            import.ImportPreConfiguration(e.Nso, false, false);
        }

        #endregion

        #region IPCMDRDispatcherBroker Members

        public IPCMDRDispatcher GetDRDispatcher()
        {
            // A new dispatcher on every call.
            return new DRCON.DRCommDispatcherMedrec16();
        }

        #endregion

        #region IPCMCommunicationMode Members

        [Browsable(false)]
        public PCMProtocolDefinition[] SupportedProtocols
        {
            get
            {
                // A fresh array on every read. SPA uses normal file transfer, LON and IEC103 use
                // the buffer-overflow type, and only IEC103 uses the AccessParameterSpecificGroup
                // access type.
                PCMProtocolDefinition pd1 = new PCMProtocolDefinition("SPA", 100, "V203",
                    FileTransferType.Normal, ParameterAccessType.Normal);
                PCMProtocolDefinition pd2 = new PCMProtocolDefinition("LON", 100, "V203",
                    FileTransferType.BufferOverflow, ParameterAccessType.Normal);
                PCMProtocolDefinition pd3 = new PCMProtocolDefinition("IEC103", 100, "V203",
                    FileTransferType.BufferOverflow, ParameterAccessType.AccessParameterSpecificGroup);
                return new PCMProtocolDefinition[] { pd1, pd2, pd3 };
            }
        }

        #endregion

        #region IPCMDocumentViewer Members

        public PCMDocumentVerbCollection GetDocumentVerbs(IPCMNavigatorStructureObject nso)
        {
            PCMDocumentVerbCollection tempPCMVerbCollection = new PCMDocumentVerbCollection();
            string languageStandardPath = "Documents";
            string defaultLanguagePath = "Documents";
            string guideName = "";

            string folderDirectoryName = "";
            String s = @"\";
            char[] chararr = s.ToCharArray();
            string[] tempSplitNames = null;


            // All document paths hang off the folder of this assembly, in
            // Documents/<language>/<standard> or Documents/EN/IEC.
            string rootPath = Path.GetDirectoryName(this.GetType().Assembly.Location);

            tempSplitNames = rootPath.Split(chararr);
            if (tempSplitNames.Length > 0)
                folderDirectoryName = tempSplitNames[tempSplitNames.Length - 1];

            defaultLanguagePath = Path.Combine(Path.Combine(Path.Combine(rootPath, languageStandardPath), "EN"), "IEC");

            languageStandardPath = Path.Combine(Path.Combine(Path.Combine(rootPath, languageStandardPath), GetLanguage()), GetStandard());
            // The default folder replaces the language folder only when that whole folder is
            // missing, not when single files are missing from it.
            if (!Directory.Exists(languageStandardPath))
                languageStandardPath = defaultLanguagePath;

            try
            {
                // The last file whose name starts with FI_ConnPack_ and whose extension is .pdf
                // (ignoring case) wins. The default folder is searched only when the preferred one
                // has none.
                foreach (string tempString in Directory.GetFiles(languageStandardPath))
                {
                    if (Path.GetFileName(tempString).StartsWith("FI_ConnPack_") && string.Compare(Path.GetExtension(tempString), ".pdf", true) == 0)
                        guideName = tempString;
                }
                if (guideName == "")
                {
                    foreach (string tempString in Directory.GetFiles(defaultLanguagePath))
                    {
                        if (Path.GetFileName(tempString).StartsWith("FI_ConnPack_") && string.Compare(Path.GetExtension(tempString), ".pdf", true) == 0)
                            guideName = tempString;
                    }
                }
            }
            catch
            {
                // A directory error creates an exception object and returns the collection, which
                // is still empty at this point.
                new PCMToolException(resourceManager.GetString("registryReadFailure"));
                return (tempPCMVerbCollection);
            }
            // File.Exists on an empty name is false, so no user guide verb is added when no file
            // was found.
            if (File.Exists(guideName))
            {
                PCMDocumentVerb userGuideVerb = new PCMDocumentVerb(resourceManager.GetString("userGuide"), guideName);
                tempPCMVerbCollection.Add(userGuideVerb);
            }
            try
            {
                // Each of the four fixed guides is taken from the preferred folder when present
                // there, otherwise from the default folder, and skipped when in neither. Errors in
                // these checks are swallowed.
                if (File.Exists(Path.Combine(languageStandardPath, @"REX521confENh.pdf")))
                    tempPCMVerbCollection.Add(new PCMDocumentVerb(resourceManager.GetString("confGuide"), Path.Combine(languageStandardPath, @"REX521confENh.pdf")));
                else if (File.Exists(Path.Combine(defaultLanguagePath, @"REX521confENh.pdf")))
                    tempPCMVerbCollection.Add(new PCMDocumentVerb(resourceManager.GetString("confGuide"), Path.Combine(defaultLanguagePath, @"REX521confENh.pdf")));
                if (File.Exists(Path.Combine(languageStandardPath, @"RE_5__instENp.pdf")))
                    tempPCMVerbCollection.Add(new PCMDocumentVerb(resourceManager.GetString("instGuide"), Path.Combine(languageStandardPath, @"RE_5__instENp.pdf")));
                else if (File.Exists(Path.Combine(defaultLanguagePath, @"RE_5__instENp.pdf")))
                    tempPCMVerbCollection.Add(new PCMDocumentVerb(resourceManager.GetString("instGuide"), Path.Combine(defaultLanguagePath, @"RE_5__instENp.pdf")));
                if (File.Exists(Path.Combine(languageStandardPath, @"REX521operENf.pdf")))
                    tempPCMVerbCollection.Add(new PCMDocumentVerb(resourceManager.GetString("operGuide"), Path.Combine(languageStandardPath, @"REX521operENf.pdf")));
                else if (File.Exists(Path.Combine(defaultLanguagePath, @"REX521operENf.pdf")))
                    tempPCMVerbCollection.Add(new PCMDocumentVerb(resourceManager.GetString("operGuide"), Path.Combine(defaultLanguagePath, @"REX521operENf.pdf")));
                if (File.Exists(Path.Combine(languageStandardPath, @"REX521techENg.pdf")))
                    tempPCMVerbCollection.Add(new PCMDocumentVerb(resourceManager.GetString("techGuide"), Path.Combine(languageStandardPath, @"REX521techENg.pdf")));
                else if (File.Exists(Path.Combine(defaultLanguagePath, @"REX521techENg.pdf")))
                    tempPCMVerbCollection.Add(new PCMDocumentVerb(resourceManager.GetString("techGuide"), Path.Combine(defaultLanguagePath, @"REX521techENg.pdf")));
            }
            catch
            {
            }
            return (tempPCMVerbCollection);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Only drops references; nothing is closed or disposed. import also becomes null,
            // which later verb clicks depend on.
            otw = null;
            configWizard = null;


            import = null;
            kernel = null;
        }

        #endregion

        #region IPCMStructureHooks Members

        public bool AcceptChildDelete(IPCMNavigatorStructureObject nso)
        {
            // These four hooks all return false, so children of this object cannot be deleted,
            // renamed, moved or copied through the structure hooks.
            return (false);
        }

        public bool AcceptChildCaptionChange(IPCMNavigatorStructureObject nso)
        {
            return (false);
        }

        public bool AcceptChildMove(IPCMNavigatorStructureObject nso)
        {
            return (false);
        }

        public bool AcceptChildCopy(IPCMNavigatorStructureObject nso)
        {
            return (false);
        }

        #endregion

        #region IPCMParameterTypeDataInterfaceVersionBroker Members

        public ParameterTypeDataInterfaceVersion GetSelectedInterfaceVersion(IPCMNavigatorStructureObject nso)
        {
            // The same interface version is returned for every nso.
            return ParameterTypeDataInterfaceVersion.DRAVEVIOParameterDataV1;
        }

        #endregion

        #region IPCMObjectType Members

        public void InitializePropertyAttributes(IDataStructureObject dso, IPCMObjectType objectType)
        {
            // Clears the flag so that PropertyChange no longer switches visibility itself. From
            // here the matching below is the one that applies.
            depracated = false;
            // Enable or disable hardware revision properties
            if (dso.HasProperty("IEDType"))
            {
                // Shows only the Revision property whose suffix equals the IED type name, compared
                // in upper case. Example: IEDType REX521_Medium_M02 leaves
                // RevisionREX521_Medium_M02 browsable and hides the rest.
                string iedTypeName = dso.GetPropertyValue("IEDType").ToString().ToUpper();
                foreach (PropertySpec ps in ((PropertyBag)dso.GetPropertyTable()).Properties)
                {
                    if (ps.Name.Length > 7 && ps.Name.ToUpper().Substring(0, 8) == "REVISION")
                    {
                        if (iedTypeName == ps.Name.ToUpper().Substring(8))
                        {
                            SetBrowsableAttribute(ps, true);
                        }
                        else
                        {
                            SetBrowsableAttribute(ps, false);
                        }
                    }
                }
            }
        }

        #endregion

        #region IPCMSignalMonitoringDispatcherBroker Members

        public PCMInterfaces.Tools.MonitoringInterfaces.IPCMSignalMonitoringDispatcher GetSignalMonitoringDispatcher()
        {
            // A new dispatcher on every call.
            return new DRAVEVIO.FI.SignalMonitoringDispatcher.SignalMonitoringDispatcher();
        }

        #endregion

        /// <summary>
        /// Gets the parameters of the given LN together with the folder of its language files.
        /// </summary>
        /// <param name="nso">Selected object from PCMTools</param>
        /// <param name="resourceFileDirectory">Folder path where the corresponding language files reside.</param>
        /// <returns>Parameters for given nso</returns>
        public IParameterTypeData[] GetParametersForLNs(IPCMNavigatorStructureObject nso, out string resourceFileDirectory)
        {
            // Works on logical nodes and reads the function from
            // DRAVEVIOParameterDataPropertyTable. Its language and standard fallback depends on
            // whether a folder exists, not a file. Other object types cause an exception rather
            // than null.
            ArrayList parameters = new ArrayList();
            XmlTextReader xmlReader = null;
            ResourceManager resMan = null;
            string functionID = "";
            string functionRevision = "";
            string parameterXMLPath = "";
            resourceFileDirectory = "";

            if (nso.Dso.DataStructureObjectType == DataStructureObjectType.LogicalNode)
            {
                bool FunctionCorrect = true;
                try
                {
                    if (nso.Dso.HasProperty("FunctionID", "DRAVEVIOParameterDataPropertyTable"))
                        functionID = (string)nso.Dso.GetPropertyValue("FunctionID", "DRAVEVIOParameterDataPropertyTable");
                    if (nso.Dso.HasProperty("FunctionRevision", "DRAVEVIOParameterDataPropertyTable"))
                        functionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision", "DRAVEVIOParameterDataPropertyTable");
                }
                catch
                {
                    // A failed read sets FunctionCorrect to false. The folders are still resolved,
                    // so the out parameter gets a value, but null is returned.
                    FunctionCorrect = false;
                }
                parameterXMLPath = Path.Combine(GetDescriptionFileDirectory(nso), functionID + "_" + functionRevision + ".xml");
                resourceFileDirectory = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());

                // Folder test: an existing language folder is kept even if it lacks this
                // function's resources file. The final file check then fails and null is returned.
                if (!Directory.Exists(resourceFileDirectory))
                    resourceFileDirectory = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");

                resourceFileDirectory = Path.Combine(resourceFileDirectory, GetStandard());

                // Falls back to the IEC sibling of the standard folder, the same folder while
                // GetStandard returns IEC.
                if (!Directory.Exists(resourceFileDirectory))
                    resourceFileDirectory = Path.Combine(Path.GetDirectoryName(resourceFileDirectory), "IEC");

                if (FunctionCorrect && File.Exists(parameterXMLPath) &&
                    File.Exists(Path.Combine(resourceFileDirectory, functionID + "_" + functionRevision + ".resources")))
                {
                    // Load the parameter description schema file using XmlTextReader.
                    try
                    {
                        xmlReader = new XmlTextReader(parameterXMLPath);
                        xmlReader.XmlResolver = null;
                        resMan = ResourceManager.CreateFileBasedResourceManager(functionID + "_" + functionRevision, resourceFileDirectory, null);
                    }
                    catch (Exception ex)
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath") + ex.Message);
                    }

                    try
                    {
                        while (xmlReader.Read())
                        {
                            if (xmlReader.Prefix.Equals("commonSA") && xmlReader.LocalName.Equals("Parameter") && (xmlReader.NodeType != XmlNodeType.EndElement))
                            {
                                // Unlike GetParameters, each ParameterData also receives the nso.
                                parameters.Add(new PST.ParameterData(
                                    xmlReader.GetAttribute("cases"),
                                    xmlReader.ReadInnerXml(), resMan, nso));
                            }
                        }
                        resMan = null;
                    }
                    finally
                    {
                        xmlReader.Close();
                    }
                    return (IParameterTypeData[])parameters.ToArray(typeof(IParameterTypeData));
                }
                else
                {
                    // Missing files give null without creating an exception object, unlike
                    // GetParameters.
                    return (null);
                }
            }
            else // nso type was other than LN.
                throw new Exception("Given nso was not of type LN.");
        }

        /// <summary>
        /// Gets descriptions of ACT events in one language
        /// </summary>
        /// <param name="culture">Culture info of the language descriptions are implemented in</param>
        /// <param name="standard">The standard(IEC, ANSI) which the descriptions are implemented in</param>
        /// <returns>An hashtable of the descriptions with a key as the event id</returns>
        public Hashtable GetACTDescriptions(CultureInfo culture, string standard)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets descriptions of SPA, IEC103 and LON events in one language. 
        /// </summary>
        /// <param name="culture">Culture info of the language descriptions are implemented in</param>
        /// <param name="standard">The standard(IEC, ANSI) which the descriptions are implemented in</param>
        /// <returns>An hashtable of the descriptions with a key as commconfigaddress</returns>
        public Hashtable GetCommunicationEventDescriptions(CultureInfo culture, string standard)
        {
            Hashtable eventDescriptions = new Hashtable();
            CultureInfo currentCulture = culture;
            string currentStandard = standard;

            string connPackRootPath = GetConPackRootDirectory();
            // GetConPackRootDirectory returns a folder path, so the body runs whenever that path
            // is not empty.
            if (connPackRootPath != "")
            {

                // The path is root/Communication/Language Support/<first two letters of the
                // culture name>/<standard>. Example: culture fi-FI with IEC gives
                // .../fi/IEC/fi_IEC.txt.
                string langStandardPath = Path.Combine(Path.Combine(Path.Combine(Path.Combine(connPackRootPath, "Communication"), "Language Support"),
                    currentCulture.Name.Substring(0, 2)), currentStandard);

                langStandardPath = Path.Combine(langStandardPath, currentCulture.Name.Substring(0, 2) + "_" + currentStandard + ".txt");

                // A missing file switches to en/IEC/en_IEC.txt and creates an exception object
                // naming the requested culture and standard.
                if (!File.Exists(langStandardPath))
                {
                    currentStandard = "IEC";
                    langStandardPath = Path.Combine(Path.Combine(Path.Combine(Path.Combine(connPackRootPath, "Communication"), "Language Support"), "en"),
                        currentStandard);
                    langStandardPath = Path.Combine(langStandardPath, "en_" + currentStandard + ".txt");
                    new PCMToolException("The language (" + culture.Name + ") or standard (" + standard + ") is not supported. Returning defaults.");
                }

                string splitPattern = "=";
                char[] splitArray = splitPattern.ToCharArray();
                string[] valueArray = null;
                try
                {
                    using (StreamReader sr = new StreamReader(langStandardPath))
                    {
                        string tempLine;
                        while ((tempLine = sr.ReadLine()) != null)
                        {
                            // Each line is split on every equals sign: the first part is the key,
                            // and the remaining parts, joined again with =, form the value. Lines
                            // without = are skipped. Example: 12=Trip=on gives key 12 and value
                            // Trip=on.
                            valueArray = tempLine.Split(splitArray);
                            if (valueArray.Length == 2)
                            {
                                // The first line for a key wins; later duplicates are ignored.
                                if (!eventDescriptions.Contains(valueArray[0]))
                                    eventDescriptions.Add(valueArray[0], valueArray[1]);
                            }
                            else if (valueArray.Length > 2)
                            {
                                string restValues = valueArray[1];
                                for (int i = 2; i < valueArray.Length; i++)
                                    restValues = restValues + "=" + valueArray[i];
                                if (!eventDescriptions.Contains(valueArray[0]))
                                    eventDescriptions.Add(valueArray[0], restValues);
                            }
                        }
                        sr.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Any read error, including a missing fallback file, is rethrown as a plain
                    // Exception carrying the original message.
                    throw new Exception("Error while getting language mappings.\n" + ex.Message);
                }
            }
            return eventDescriptions;
        }

        /// <summary>
        /// Gets descriptions of Event List Entries in one language
        /// </summary>
        /// <param name="culture">Culture info of the language descriptions are implemented in</param>
        /// <param name="standard">The standard(IEC, ANSI) which the descriptions are implemented in</param>
        /// <returns>An hashtable of the descriptions with a key as ELE name</returns>
        public Hashtable GetEventListDescriptions(CultureInfo culture, string standard)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets descriptions of GDE events in one language
        /// </summary>
        /// <param name="culture">Culture info of the language descriptions are implemented in</param>
        /// <param name="standard">The standard(IEC, ANSI) which the descriptions are implemented in</param>
        /// <returns>An hashtable of the descriptions, with keys as the event ids</returns>
        public Hashtable GetGDEDescriptions(CultureInfo culture, string standard)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets descriptions of parameters in one language
        /// </summary>
        /// <param name="culture">Culture info of the language descriptions are implemented in</param>
        /// <returns>An hashtable of the descriptions with a key as the parameter id</returns>
        public Hashtable GetParameterDescriptions(CultureInfo culture, string standard)
        {
            Hashtable parameterDescriptions = new Hashtable();
            CultureInfo currentCulture = culture;
            string currentStandard = standard;

            string connPackRootPath = GetConPackRootDirectory();
            if (connPackRootPath != "")
            {

                // Here the fallback tests the folder root/Parameters/Language
                // Support/<xx>/<standard>. When it is missing, en/IEC is used.
                string langStandardPath = Path.Combine(Path.Combine(Path.Combine(Path.Combine(connPackRootPath, "Parameters"), "Language Support"),
                    currentCulture.Name.Substring(0, 2)), currentStandard);

                if (!Directory.Exists(langStandardPath))
                {
                    currentStandard = "IEC";
                    langStandardPath = Path.Combine(Path.Combine(Path.Combine(Path.Combine(connPackRootPath, "Parameters"), "Language Support"), "en"),
                        currentStandard);
                    new PCMToolException("The language (en) or standard (" + standard + ") is not supported. Returning defaults.");
                }
                try
                {
                    // Every file in the folder is opened as a binary .resources file. The first
                    // value seen for a key wins across files, in the order Directory.GetFiles
                    // returns them.
                    foreach (string langFile in Directory.GetFiles(langStandardPath))
                    {
                        ResourceReader tempReader = new ResourceReader(langFile);
                        IDictionaryEnumerator keyValues = tempReader.GetEnumerator();

                        while (keyValues.MoveNext())
                            if (!parameterDescriptions.Contains(keyValues.Key))
                                parameterDescriptions.Add(keyValues.Key, keyValues.Value);
                        tempReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Error while getting language mappings.\n" + ex.Message);
                }
            }
            return parameterDescriptions;
        }

        /// <summary>
        /// Gets descriptions of SMT events in one language
        /// </summary>
        /// <param name="culture">Culture info of the language descriptions are implemented in</param>
        /// <param name="standard">The standard(IEC, ANSI) which the descriptions are implemented in</param>
        /// <returns>An hashtable of the descriptions, with keys as the event ids</returns>
        public Hashtable GetSMTDescriptions(CultureInfo culture, string standard)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets descriptions of protocol independent signal monitoring events in one language
        /// </summary>
        /// <param name="culture">Culture info of the language descriptions are implemented in</param>
        /// <param name="standard">The standard(IEC, ANSI) which the descriptions are implemented in</param>
        /// <returns>An hashtable of the descriptions, with keys as the event ids</returns>
        public Hashtable GetSignalMonitoringDescriptions(CultureInfo culture, string standard)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets all cultures in which parameters are supported.
        /// </summary>
        /// <returns>Array containing supported culture informations</returns>
        public ArrayList GetSupportedCultures()
        {
            ArrayList supportedCultures = new ArrayList();

            string connPackRootPath = GetConPackRootDirectory();
            if (connPackRootPath != "")
            {

                // Each subfolder of Parameters/Language Support names one culture. Its name goes
                // to CultureInfo.CreateSpecificCulture, so EN becomes en-US.
                string langStandardPath = Path.Combine(Path.Combine(connPackRootPath, "Parameters"), "Language Support");
                if (Directory.Exists(langStandardPath))
                {
                    char[] splitArray = new char[] { Path.DirectorySeparatorChar };
                    string[] tempSplitNames = null;
                    try
                    {
                        foreach (string tempString in Directory.GetDirectories(langStandardPath))
                        {
                            tempSplitNames = tempString.Split(splitArray);

                            // Contains compares cultures by equality, so two folders resolving to
                            // the same specific culture add it once. A folder name that is not a
                            // culture throws and is rewrapped below.
                            if (tempSplitNames.Length > 1 && !supportedCultures.Contains(CultureInfo.CreateSpecificCulture(tempSplitNames[tempSplitNames.Length - 1])))
                                supportedCultures.Add(CultureInfo.CreateSpecificCulture(tempSplitNames[tempSplitNames.Length - 1]));
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error while getting count of language mappings.\n" + ex.Message);
                    }
                }
                else
                    throw new Exception("Connectivity package doesn't have valid language structures!");
            }
            return supportedCultures;
        }

        /// <summary>
        /// Gets parameter view menus for LN
        /// </summary>
        /// <param name="nso">Selected IPCMNavigatorStructureObject</param>
        /// <param name="paramResDir">Resource (.resources) file directory defining language strings from parameters.</param>
        /// <returns>Parameter view menus.</returns>
        public IParameterMenu GetMenusForLNs(IPCMNavigatorStructureObject nso, out string paramResDir)
        {
            XmlDocument paraDoc = new XmlDocument();
            string functionID = "";
            string functionRevision = "";
            // Uses the same file-based language and standard fallback as GetMenu and hands the
            // resolved folder back through paramResDir. The menu itself is built without a
            // resource manager.
            paramResDir = "";

            if (nso.Dso.DataStructureObjectType == DataStructureObjectType.LogicalNode)
            {
                bool FunctionCorrect = true;
                try
                {
                    if (nso.Dso.HasProperty("FunctionID", "DRAVEVIOParameterDataPropertyTable"))
                        functionID = (string)nso.Dso.GetPropertyValue("FunctionID", "DRAVEVIOParameterDataPropertyTable");
                    if (nso.Dso.HasProperty("FunctionRevision", "DRAVEVIOParameterDataPropertyTable"))
                        functionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision", "DRAVEVIOParameterDataPropertyTable");
                }
                catch
                {
                    FunctionCorrect = false;
                }

                string parameterXMLPath = Path.Combine(GetDescriptionFileDirectory(nso), functionID + "_" + functionRevision + ".xml");
                paramResDir = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());

                if (!File.Exists(Path.Combine(paramResDir, functionID + "_" + functionRevision + ".resources")))
                    paramResDir = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");

                paramResDir = Path.Combine(paramResDir, GetStandard());

                if (!File.Exists(Path.Combine(paramResDir, functionID + "_" + functionRevision + ".resources")))
                    paramResDir = Path.Combine(Path.GetDirectoryName(paramResDir), "IEC");

                if (FunctionCorrect && File.Exists(parameterXMLPath) && File.Exists(Path.Combine(paramResDir, functionID + "_" + functionRevision + ".resources")))
                {
                    try
                    {
                        paraDoc.XmlResolver = null;
                        paraDoc.Load(parameterXMLPath);
                    }
                    catch
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath"));
                        return (null);
                    }
                }
                else
                {
                    // Missing files or a failed function read return null, with paramResDir
                    // already set.
                    return (null);
                }
                PST.MenuBuilder builder = new PST.MenuBuilder();
                IParameterMenu menu = builder.GetMenu(paraDoc, null);

                // if not defined get from nso
                if (((PST.ParameterMenu)menu).Caption != null && ((PST.ParameterMenu)menu).Caption == "")
                    ((PST.ParameterMenu)menu).Caption = nso.Caption;

                paraDoc = null;
                return (menu);
            }
            else // nso type was other than LN.
                return null;
        }

        /// <summary>
        /// Gets language mapped menus for LN
        /// </summary>
        /// <param name="nso">Selected IPCMNavigatorStructureObject</param>
        /// <param name="paramResDir">The directory containing the language mapping resource files</param>
        /// <returns>Language mapped parameter view menus.</returns>
        public IParameterMenu GetLanguageMappedMenusForLNs(IPCMNavigatorStructureObject nso, out string paramResDir)
        {
            XmlDocument paraDoc = new XmlDocument();
            ResourceManager resMan = null;
            string functionID = "";
            string functionRevision = "";
            paramResDir = "";

            if (nso.Dso.DataStructureObjectType == DataStructureObjectType.LogicalNode)
            {
                bool FunctionCorrect = true;
                try
                {
                    if (nso.Dso.HasProperty("FunctionID", "DRAVEVIOParameterDataPropertyTable"))
                        functionID = (string)nso.Dso.GetPropertyValue("FunctionID", "DRAVEVIOParameterDataPropertyTable");
                    if (nso.Dso.HasProperty("FunctionRevision", "DRAVEVIOParameterDataPropertyTable"))
                        functionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision", "DRAVEVIOParameterDataPropertyTable");
                }
                catch
                {
                    FunctionCorrect = false;
                }

                string parameterXMLPath = Path.Combine(GetDescriptionFileDirectory(nso), functionID + "_" + functionRevision + ".xml");
                paramResDir = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());

                if (!File.Exists(Path.Combine(paramResDir, functionID + "_" + functionRevision + ".resources")))
                    paramResDir = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");

                paramResDir = Path.Combine(paramResDir, GetStandard());

                if (!File.Exists(Path.Combine(paramResDir, functionID + "_" + functionRevision + ".resources")))
                    paramResDir = Path.Combine(Path.GetDirectoryName(paramResDir), "IEC");

                if (FunctionCorrect && File.Exists(parameterXMLPath) && File.Exists(Path.Combine(paramResDir, functionID + "_" + functionRevision + ".resources")))
                {
                    try
                    {
                        paraDoc.XmlResolver = null;
                        paraDoc.Load(parameterXMLPath);
                        // Unlike GetMenusForLNs, a resource manager is created and passed to the
                        // menu builder.
                        resMan = ResourceManager.CreateFileBasedResourceManager(functionID + "_" + functionRevision, paramResDir, null);
                    }
                    catch
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath"));
                        return (null);
                    }
                }
                else
                {
                    return (null);
                }
                PST.MenuBuilder builder = new PST.MenuBuilder();
                IParameterMenu menu = builder.GetMenu(paraDoc, resMan);

                // if not defined get from nso
                if (((PST.ParameterMenu)menu).Caption != null && ((PST.ParameterMenu)menu).Caption == "")
                    ((PST.ParameterMenu)menu).Caption = nso.Caption;

                resMan = null;
                paraDoc = null;
                return (menu);
            }
            else // nso type was other than LN.
                return null;
        }

        /// <summary>
        /// Gets language mapped parameters for LN
        /// </summary>
        /// <param name="nso">Selected IPCMNavigatorStructureObject</param>
        /// <param name="paramResDir">Resource (.resources) file directory defining language strings from parameters.</param>
        /// <returns>Parameters for given nso.</returns>
        public IParameterTypeData[] GetLanguageMappedParametersForLNs(IPCMNavigatorStructureObject nso, out string paramResDir)
        {
            ArrayList parameters = new ArrayList();
            XmlTextReader xmlReader = null;
            ResourceManager resMan = null;
            string functionID = "";
            string functionRevision = "";
            string parameterXMLPath = "";
            paramResDir = "";

            if (nso.Dso.DataStructureObjectType == DataStructureObjectType.LogicalNode)
            {
                bool FunctionCorrect = true;
                try
                {
                    if (nso.Dso.HasProperty("FunctionID", "DRAVEVIOParameterDataPropertyTable"))
                        functionID = (string)nso.Dso.GetPropertyValue("FunctionID", "DRAVEVIOParameterDataPropertyTable");
                    if (nso.Dso.HasProperty("FunctionRevision", "DRAVEVIOParameterDataPropertyTable"))
                        functionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision", "DRAVEVIOParameterDataPropertyTable");
                }
                catch
                {
                    FunctionCorrect = false;
                }
                parameterXMLPath = Path.Combine(GetDescriptionFileDirectory(nso), functionID + "_" + functionRevision + ".xml");
                paramResDir = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());

                // File-based fallback as in GetParameters, not the folder test of
                // GetParametersForLNs. A language folder lacking this function's resources file
                // therefore falls back to EN.
                if (!File.Exists(Path.Combine(paramResDir, functionID + "_" + functionRevision + ".resources")))
                    paramResDir = Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");

                paramResDir = Path.Combine(paramResDir, GetStandard());

                if (!File.Exists(Path.Combine(paramResDir, functionID + "_" + functionRevision + ".resources")))
                    paramResDir = Path.Combine(Path.GetDirectoryName(paramResDir), "IEC");

                if (FunctionCorrect && File.Exists(parameterXMLPath) &&
                    File.Exists(Path.Combine(paramResDir, functionID + "_" + functionRevision + ".resources")))
                {
                    // Load the parameter description schema file using XmlTextReader.
                    try
                    {
                        xmlReader = new XmlTextReader(parameterXMLPath);
                        xmlReader.XmlResolver = null;
                        resMan = ResourceManager.CreateFileBasedResourceManager(functionID + "_" + functionRevision, paramResDir, null);
                    }
                    catch (Exception ex)
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath") + ex.Message);
                    }

                    try
                    {
                        while (xmlReader.Read())
                        {
                            if (xmlReader.Prefix.Equals("commonSA") && xmlReader.LocalName.Equals("Parameter") && (xmlReader.NodeType != XmlNodeType.EndElement))
                            {
                                // Each parameter receives both the resource manager and the nso,
                                // as in GetParametersForLNs.
                                parameters.Add(new PST.ParameterData(
                                    xmlReader.GetAttribute("cases"),
                                    xmlReader.ReadInnerXml(), resMan, nso));
                            }
                        }
                        resMan = null;
                    }
                    finally
                    {
                        xmlReader.Close();
                    }
                    return (IParameterTypeData[])parameters.ToArray(typeof(IParameterTypeData));
                }
                else
                {
                    return (null);
                }
            }
            else // nso type was other than LN.
                throw new Exception("Given nso was not of type LN.");
        }
    }
}
