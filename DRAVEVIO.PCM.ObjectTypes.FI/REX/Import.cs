/*
 * Imports a device configuration into a navigator object in one of two ways. When the linked
 * protocol starts with IEC61850, the user picks an existing CID file. Otherwise a wizard chooses
 * function-block and parameter description files, and an SCL document is built from them, saved
 * and imported. ImportPreConfiguration resolves the protocol and description folders, runs
 * ImportWiz and stores the chosen lists as properties, then calls CreateChildObjects, which reads
 * them back, expands and filters them, optionally prepares a single-line-diagram decoder through
 * InitializeDecoder, and generates and saves the CID before calling ImportFile. The fields
 * iedType, iedRevision, commDescriptionPath and paramDescriptionPath carry state between these
 * calls on the same instance; if no earlier call set them, they are empty strings.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.Xml;

using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.ObjectTypes.FI.REX;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using static DRAVEVIO.PCM.ObjectTypes.FI.REX521;
using SCLFileGenerator;
using MIMIC;


namespace DRAVEVIO.PCM.ObjectTypes.FI.REX
{
	/// <summary>
	/// REX521
	/// </summary>
	public class Import
	{
		/// <summary>
		/// Supplies every user-facing string in dialogs and messages; it is created once in the
		/// constructor and used by all methods.
		/// </summary>
		private System.Resources.ResourceManager resourceManager;
		private const string PATH_COMMUNICATION_DESCRIPTION = "Communication";
		/// <summary>
		/// Folder of communication description files for the chosen protocol.
		/// ImportPreConfiguration sets it, and CreateChildObjects uses it to build function-block
		/// paths and to drop entries for missing parameter descriptions.
		/// </summary>
		private string commDescriptionPath = "";
		
		private const string PATH_SYSTEMFUNCTION_DESCRIPTION = "System Functions";
		
		private const string PATH_SLD = "Single Line Diagrams";
		/// <summary>
		/// Binary file opened as decoder input when the XML mapping exists; the mapping then
		/// supplies the diagram content through InitializeDecoder.
		/// </summary>
		private const string EMPTY_FILENAME_SLD = "Empty.BIN";
		private const string FILENAME_SLD = "REX521SLD.xml";
		/// <summary>
		/// Base name of the localized resource files that give display names for the diagram
		/// configurations offered in ImportSLD.
		/// </summary>
		private const string SLD_RESOURCES = "REX521SLD";
		
		/// <summary>
		/// Set from the object's IEDType property, then replaced by the wizard's choice.
		/// CreateChildObjects adds the fixed prefix at the end, so after one generated import the
		/// field holds the prefixed value.
		/// </summary>
		public string iedType = "";
		public string iedRevision = "";

		public const string APPLICATION_FUNCTIONS_PROPERTY = "ApplicationFunctions";
		/// <summary>
		/// Name of the property table that holds the two stored lists; it is created on demand in
		/// ImportPreConfiguration.
		/// </summary>
		public const string FI_OBJECTTYPE_PROPERTY_TABLE = "FiObjectType";
		private const string SCL_VERSION = "2.0";

		private const string PATH_PARAMETER_DESCRIPTION = "Parameters";
		/// <summary>
		/// Folder of parameter description files. ImportPreConfiguration only continues if it
		/// exists; CreateChildObjects reads it when expanding the function list.
		/// </summary>
		private string paramDescriptionPath = "";
		public const string PARAMETER_DESCRIPTIONS_PROPERTY = "ParameterDescriptionFiles";

		/// <summary>
		/// One dialog instance is kept per Import object, so its title, filter and restored
		/// directory carry over between calls.
		/// </summary>
		private OpenFileDialog openDlg = new OpenFileDialog();
		private ImportWiz wiz;

		public Import()
		{
			// The resources are looked up in the executing assembly under a fixed base name; a key
			// not found there gives null text in the message boxes.
			resourceManager = new System.Resources.ResourceManager("REX521.Dyn_FIObjectTypeCommon",System.Reflection.Assembly.GetExecutingAssembly());
		}

    /// <summary>
    /// Import pre configuration
    /// </summary>
    /// <param name="nso"></param>
    public void ImportPreConfiguration(IPCMNavigatorStructureObject nso, bool showWizard, bool importClick)
    {
      

      // These start empty and are filled from the wizard only when it finishes.
      ArrayList functionblocks = new ArrayList();
      ArrayList paramDescripts = new ArrayList();

			// These dialog settings take effect only on the IEC61850 branch, the only place the
			// dialog is shown.
			openDlg.Title = resourceManager.GetString("import");
			openDlg.RestoreDirectory = true;
			openDlg.FilterIndex = 0;
			openDlg.DefaultExt = "ar";

			// The protocol is looked up by walking the protection structure, see GetProtocol; an
			// empty string means no ProtocolName property was found on the way up.
			string protocol = GetProtocol(nso);

      try
      {
        // The revision key is built from the type, so type T reads property RevisionT. If either
        // read throws, an error box is shown and the method goes on with the fields' earlier
        // values.
        iedType = nso.Dso.GetPropertyValue("IEDType").ToString();
        iedRevision = nso.Dso.GetPropertyValue("Revision" + iedType).ToString();
      }
      catch (Exception ex)
      {
        MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + Helper.GetInnerErrors(ex), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

			// The IEC61850 path skips the wizard completely: the IED name is read from the chosen
			// file and that file is imported as it is. Cancelling the dialog ends the method.
			if (protocol.StartsWith("IEC61850"))
			{
				openDlg.Filter = "IED Configuration files (*.cid)|*.cid";

				if (openDlg.ShowDialog() == DialogResult.OK)
				{
					// The extension test ignores case through ToUpper, so a.Cid and a.CID both
					// pass.
					if (!Path.GetExtension(openDlg.FileName).ToUpper().Equals(".CID"))
					{
						MessageBox.Show(resourceManager.GetString("selectedFileNotValid") + "\n\n" + openDlg.FileName, resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					if (Path.GetExtension(openDlg.FileName).ToUpper().Equals(".CID"))
					{
						// GetIEDNameFromSCL returns an empty string when it finds no IED element,
						// and ImportFile then stops with the empty-name error.
						string ied = GetIEDNameFromSCL(openDlg.FileName);
						ImportFile(nso, ied, openDlg.FileName);
						return;
					}
				}
				else
					return;
			}
			else if (protocol == "")
			{
        // With no protocol found, the user may go on with the Spa descriptions; any answer other
        // than Yes aborts before the wizard.
        DialogResult res = MessageBox.Show(resourceManager.GetString("noLinkedCommObj") + "\n\n" + resourceManager.GetString("AreYouSure"), nso.Caption + " - " + resourceManager.GetString("import"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

        if (res != DialogResult.Yes)
          return;

        protocol = "Spa";
        commDescriptionPath = Path.Combine(Path.Combine(GetConPackRootDirectory(),PATH_COMMUNICATION_DESCRIPTION),protocol);
			}
      else
      {
        // A protocol with its own folder under the communication root uses it; an unknown protocol
        // falls back to Spa after a confirmation, in the same way as a missing protocol.
        if (Directory.Exists(Path.Combine(Path.Combine(GetConPackRootDirectory(), PATH_COMMUNICATION_DESCRIPTION), protocol)))
        {
          commDescriptionPath = Path.Combine(Path.Combine(GetConPackRootDirectory(), PATH_COMMUNICATION_DESCRIPTION), protocol);
        }
        else
        {
          DialogResult res = MessageBox.Show(resourceManager.GetString("noCommunicationDescs") + "\n\n" + resourceManager.GetString("AreYouSure"), nso.Caption + " - " + resourceManager.GetString("import"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

          if (res != DialogResult.Yes)
            return;

          protocol = "Spa";
          commDescriptionPath = Path.Combine(Path.Combine(GetConPackRootDirectory(), PATH_COMMUNICATION_DESCRIPTION), protocol);
        }
      }

      // Without the parameter description folder the method returns here, before the wizard is
      // created, so no properties are written.
      if(Directory.Exists(Path.Combine(GetConPackRootDirectory(), PATH_PARAMETER_DESCRIPTION)))
        paramDescriptionPath = Path.Combine(GetConPackRootDirectory(), PATH_PARAMETER_DESCRIPTION);
      else
      {
        new PCMToolException(resourceManager.GetString("noFunctions"));
        return;
      }
    
			// When showWizard is false the wizard is still created but not shown, and its finished
			// flag alone decides whether the import goes on.
			wiz = new ImportWiz(protocol,iedType,iedRevision, showWizard, resourceManager);

      if (showWizard)
      {
        wiz.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        wiz.ShowDialog();
      }

			// Only a finished wizard leads to property writes and CID generation. The wizard's
			// type and revision replace those read from the properties, and the communication path
			// is rebuilt from protocol, which may be the Spa fallback.
			if (wiz.finished)
			{
				iedType = wiz.GetIEDType();
				iedRevision = wiz.GetIEDRevision();

				commDescriptionPath = Path.Combine(Path.Combine(GetConPackRootDirectory(), PATH_COMMUNICATION_DESCRIPTION), protocol);

        functionblocks = wiz.GetFunctionblocks();
        paramDescripts = wiz.GetParamDescriptions();

				// Both specs are typed as object so that an ArrayList can be stored as the
				// property value.
				PropertySpec ps = new PropertySpec(APPLICATION_FUNCTIONS_PROPERTY, typeof(object));
				PropertySpec ps2 = new PropertySpec(PARAMETER_DESCRIPTIONS_PROPERTY, typeof(object));
				
				try
				{
					// The table is created if missing, then the property is updated if present or
					// created with the list as its first value. The two lists are written in
					// separate try blocks, so a failure on the first does not prevent the second.
					bool exists = false;
					foreach (string s in nso.Dso.GetPropertyTableNames())
						if (s == FI_OBJECTTYPE_PROPERTY_TABLE)
						{
							exists = true;
							break;
						}

					if (!exists)
						nso.Dso.CreatePropertyTable(FI_OBJECTTYPE_PROPERTY_TABLE);

          if (nso.Dso.HasProperty(APPLICATION_FUNCTIONS_PROPERTY, FI_OBJECTTYPE_PROPERTY_TABLE))
						nso.Dso.SetPropertyValue(APPLICATION_FUNCTIONS_PROPERTY, FI_OBJECTTYPE_PROPERTY_TABLE, functionblocks);
					else
						nso.Dso.CreatePropertySpec(ps, FI_OBJECTTYPE_PROPERTY_TABLE, functionblocks);
				}
				catch (System.Exception myException)
				{
					MessageBox.Show(Helper.GetInnerErrors(myException), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				try
				{
					bool exists = false;
					foreach (string s in nso.Dso.GetPropertyTableNames())
						if (s == FI_OBJECTTYPE_PROPERTY_TABLE)
						{
							exists = true;
							break;
						}

					if (!exists)
						nso.Dso.CreatePropertyTable(FI_OBJECTTYPE_PROPERTY_TABLE);

          if (nso.Dso.HasProperty(PARAMETER_DESCRIPTIONS_PROPERTY, FI_OBJECTTYPE_PROPERTY_TABLE))
						nso.Dso.SetPropertyValue(PARAMETER_DESCRIPTIONS_PROPERTY, FI_OBJECTTYPE_PROPERTY_TABLE, paramDescripts);
					else
						nso.Dso.CreatePropertySpec(ps2, FI_OBJECTTYPE_PROPERTY_TABLE, paramDescripts);
				}
				catch (System.Exception myException)
				{
					MessageBox.Show(Helper.GetInnerErrors(myException), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				// Child creation reads the lists back from the properties just written, not from
				// the local variables.
				CreateChildObjects(nso, false, importClick);
			}
		}

    /// <summary>
    /// Creates child objects
    /// </summary>
    /// <param name="navObj"></param>
    public void CreateChildObjects(IPCMNavigatorStructureObject navObj, bool propertyChanged, bool importClick)
    {
      // Builds the SCL document for the stored selections and imports it. Steps in order: read the
      // stored lists, add entries from the type's function list file, sort out missing files,
      // prune duplicate blocks, add parameter descriptions, report problems, generate and save the
      // CID, then call ImportFile.
      ArrayList funcBlocks;
			ArrayList paramDescripts;

			try
			{
        // If the table or a property is missing, or the stored value is not an ArrayList, the read
        // or cast throws and the method returns quietly with no message.
        funcBlocks = (ArrayList)navObj.Dso.GetPropertyValue(APPLICATION_FUNCTIONS_PROPERTY, FI_OBJECTTYPE_PROPERTY_TABLE);
        paramDescripts = (ArrayList)navObj.Dso.GetPropertyValue(PARAMETER_DESCRIPTIONS_PROPERTY, FI_OBJECTTYPE_PROPERTY_TABLE);
			}
			catch
			{
				return;
			}

      if (funcBlocks == null)
        funcBlocks = new ArrayList();
			if (paramDescripts == null)
				paramDescripts = new ArrayList();

			// The function list file sits in the system functions folder and is named from the
			// fixed prefix, iedType, an underscore, iedRevision and .txt; type T with revision R
			// gives the prefix followed by T_R.txt.
			string funcListsPath = Path.Combine(GetConPackRootDirectory(), PATH_SYSTEMFUNCTION_DESCRIPTION);

			string funcListFile = Path.Combine(funcListsPath, "REX521" + iedType + "_" + iedRevision + ".txt");
			    

			if (File.Exists(funcListFile))
			{
				try
				{
					// The same list file is read twice and its entries are appended to the stored
					// lists: once against the communication folder with the object-type check,
					// once against the parameter folder without it. Any exception, including the
					// user refusing a type mismatch, only shows a warning, and work goes on with
					// whatever was appended.
					GetDescriptionFiles(ref funcBlocks, funcListFile, commDescriptionPath, navObj.PCMObjectType.Name, false);
					GetDescriptionFiles(ref paramDescripts, funcListFile, paramDescriptionPath, navObj.PCMObjectType.Name, true);
				}
				catch
				{
					MessageBox.Show(resourceManager.GetString("noSystemFunctions") + iedType + " " + iedRevision + ".", resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			else
			{
				MessageBox.Show(resourceManager.GetString("noSystemFunctions") + iedType + " " + iedRevision + ".", resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			ArrayList existingFuncBlocks = new ArrayList();
			string unknown = "";
			string faulty = "";

			// Each entry is a full path. Existing files are kept, and missing ones are sorted into
			// two text lists that are shown to the user later.
			foreach (string funcBlock in funcBlocks)
			{
				if (File.Exists(funcBlock))
        {
          existingFuncBlocks.Add(funcBlock);
        }
				else
				{
          string blockName = Path.GetFileNameWithoutExtension(funcBlock); 
					// The last character of the block name is dropped and the folder is searched
					// for any file containing the rest. For XYZ1_A the pattern is *XYZ1_*, so
					// another one-letter variant of the same block marks the entry as faulty
					// rather than unknown.
					if (Directory.GetFiles(Directory.GetParent(funcBlock).FullName, "*" + blockName.Remove(blockName.Length - 1, 1) + "*").Length > 0)
					{
						
						if (faulty.Length != 0)
							faulty += ", ";

            faulty += blockName;
					}
					else
					{
						if (unknown.Length != 0)
							unknown += ", ";

						unknown += blockName;
					}
				}
			}

			// With no existing communication block the import stops here, before the parameter
			// descriptions are considered.
			if (existingFuncBlocks.Count == 0)
      {
        MessageBox.Show(resourceManager.GetString("noFunctions"), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
			else
			{
				// Pruning runs before the parameter descriptions are appended, so those entries
				// are never removed by it.
				RemoveDuplicateSignals(ref existingFuncBlocks);

				foreach (string paramDescript in paramDescripts)
				{
					// A missing parameter description is reported as faulty, and the communication
					// block with the same file name is removed from the list as well. Its name is
					// added to unknown only if unknown does not already contain that text as a
					// substring.
					if (File.Exists(paramDescript))
						existingFuncBlocks.Add(paramDescript);
					else
					{
						if (faulty.Length != 0)
							faulty += ", ";

						faulty += Path.GetFileNameWithoutExtension(Path.GetFileName(paramDescript));
						existingFuncBlocks.Remove(Path.Combine(commDescriptionPath, Path.GetFileName(paramDescript)));

						if (unknown.IndexOf(Path.GetFileNameWithoutExtension(Path.GetFileName(paramDescript))) < 0)
						{
							if (unknown.Length != 0)
								unknown += ", ";

							unknown += Path.GetFileNameWithoutExtension(Path.GetFileName(paramDescript));
						}
					}
				}
			
				// For parameter structures only faulty blocks are reported. Elsewhere faulty takes
				// precedence, so unknown blocks are shown only when nothing was faulty.
				if (navObj.StructureType == Data.EnumTypes.DataStructureType.FIParameter)
				{
					if (faulty != "")
						MessageBox.Show(resourceManager.GetString("faultyParamFunctionBlocks") + "\n\n" + faulty, resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					if (faulty != "")
						MessageBox.Show(resourceManager.GetString("faultyFunctionBlocks") + "\n\n" + faulty, resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else if (unknown != "")
            MessageBox.Show( resourceManager.GetString( "unknownFunctionBlocks" ) + "\n\n" + unknown, resourceManager.GetString( "import" ), MessageBoxButtons.OK, MessageBoxIcon.Information );
				}
			}

      // The list is checked again because the removals above can empty it.
      if (existingFuncBlocks.Count == 0)
      {
        MessageBox.Show(resourceManager.GetString("noFunctions"), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
			else
			{
				SCLFileGenerator.SCLFileGenerator sclGen = new SCLFileGenerator.SCLFileGenerator();
				XmlDocument xmlDoc = null;
				string sclFilePath = "";
				// The generator takes a string array; the order of the list is kept.
				string[] existingFuncBlocksArray = (string[])existingFuncBlocks.ToArray(typeof(string));
				string importFolder = "";

				if (existingFuncBlocks.Count > 0)
				{
					try
					{
						string filePath = "";
						string sldPath = "";
						string bestSource = "";
          
						// Diagram input is chosen in this order: the XML mapping with the empty
						// binary file when the mapping exists, otherwise a binary file matched by
						// type suffix.
						if (Directory.Exists(Path.Combine( GetConPackRootDirectory(), PATH_SLD  )))
						{
							sldPath = Path.Combine(GetConPackRootDirectory(), PATH_SLD);

							if (File.Exists(Path.Combine(sldPath, FILENAME_SLD)))
							{
								filePath = Path.Combine(sldPath,EMPTY_FILENAME_SLD);
								bestSource = Path.Combine(sldPath, FILENAME_SLD);
							}
						}

						// Without the XML mapping, the first file whose name starts with the last
						// three characters of iedType is used, compared case-insensitively. For
						// iedType "ABCD" the prefix is "BCD". iedType must be longer than three
						// characters for this search, and the folder must be there.
						if (bestSource == "" && iedType.Length > 3 && sldPath != "")
						{
							foreach (string file in Directory.GetFiles( sldPath ))
							{
								if (String.Compare(Path.GetFileNameWithoutExtension(file).Substring(0,3), iedType.Substring(iedType.Length-3,3), true) == 0)
								{
									filePath = file;
									break;
								}
							}
						}

						// Only when some data file was found is a decoder built; otherwise the SCL
						// is generated without diagram data.
						if (filePath != null && filePath != "")
						{
							FileStream dataStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
              MIMIC.MIMICDecoder blockDec = new MIMICDecoder();
							blockDec.SetData(dataStream);

							if (bestSource != "")
							{
                try
                {
                  new PCMToolMessage( "Trying to use XML defined SLD.", Category.General );

                  // The mapping is searched for an IED type made of the fixed prefix and the last
                  // three characters of iedType; for ABCD that suffix is BCD. If iedType is
                  // shorter than three characters, Substring throws and the catch below keeps the
                  // decoder on the empty binary file.
                  if (!InitializeDecoder(ref navObj, ref blockDec, bestSource, "REX521_" + iedType.Substring(iedType.Length-3,3)))
                  {
                    new PCMToolMessage( "Initialize decoder falsed. Using binaries.", Category.General );
                    blockDec = null;
                    dataStream.Close();
                    dataStream = null;
                    filePath = "";

                    // A false result makes the code drop the mapping-based decoder and repeat the
                    // binary-file search; if no file matches, blockDec stays null and generation
                    // runs without diagram data.
                    if (iedType.Length > 3)
                    {
                      foreach (string file in Directory.GetFiles(sldPath))
                      {
                        if (String.Compare(Path.GetFileNameWithoutExtension(file).Substring(0, 3), iedType.Substring(iedType.Length - 3, 3), true) == 0)
                        {
                          filePath = file;
                          break;
                        }
                      }
                    }

                    // If InitializeDecoder throws instead of returning false, the catch below logs
                    // the failure and generation goes on with whatever decoder blockDec holds at
                    // that point.
                    if (filePath != null && filePath != "")
                    {
                      dataStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                      blockDec = new MIMIC.MIMICDecoder();
                      blockDec.SetData(dataStream);
                    }
                  }
                  else
                  {
                    new PCMToolMessage("Initialize decoder succeeded.", Category.General); 
                  }
                }
                catch
                {
                  new PCMToolMessage("Initialize SLD decoder failed and using binaries failed.", Category.General);
                }
							}
							try   //Passing blockDec() to sclgen can fail. Then we need to repeat it with blockDec in null and without version.
							{
								xmlDoc = sclGen.CreateSCLFile(existingFuncBlocksArray, new string[0], "HeaderID", navObj.Caption, "REX521_" + iedType, "", "", navObj.PCMObjectType.Name, false, false, blockDec, SCL_VERSION, GetSupportedSCLShemaVersion());
							}
							catch
							{
                new PCMToolMessage( "SLD decoder failed in SCL file generation. Trying without decoder.", Category.General );
								// This retry has no decoder argument; if it also throws, the outer
								// catch reports that the CID could not be created and the method
								// ends.
								xmlDoc = sclGen.CreateSCLFile(existingFuncBlocksArray, new string[0], "HeaderID", navObj.Caption, "REX521_" + iedType, "", "", navObj.PCMObjectType.Name, false, false, SCL_VERSION, GetSupportedSCLShemaVersion());	
							}
							finally
							{
                // The stream is closed only after generation, because the decoder reads from it;
                // it is null when neither the mapping nor a binary file gave a decoder.
                blockDec = null;
                if (dataStream != null)
                  dataStream.Close();
                dataStream = null;
							}
						}
            else
							xmlDoc = sclGen.CreateSCLFile(existingFuncBlocksArray, new string[0], "HeaderID", navObj.Caption, "REX521_" + iedType, "", "", navObj.PCMObjectType.Name,false,false, SCL_VERSION, GetSupportedSCLShemaVersion());	
					}
					catch (Exception myException)
					{
						MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + resourceManager.GetString("unableToCreateCID") + "\n\n" + Helper.GetInnerErrors(myException), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					
					try
					{
						// The CID is saved under the kernel data folder as the object type name,
						// an underscore, the protocol and .cid. GetProtocol is called again here,
						// so with no linked communication object the name is type_.cid even when
						// the Spa fallback was used.
						importFolder = Path.Combine(navObj.Kernel.PCMDataLocation, "FIConPackImportedCID");
						
						if (!Directory.Exists(importFolder))
							Directory.CreateDirectory(importFolder);

						xmlDoc.Save(Path.Combine(importFolder, navObj.PCMObjectType.Name + "_" +  GetProtocol(navObj) + ".cid")); 
					}
					catch (Exception myException)
					{
						MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + resourceManager.GetString("unableToSaveCID") + "\n\n" + Helper.GetInnerErrors(myException), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// The path is rebuilt with the same parts as the save above, so it names the
					// file just written.
					sclFilePath = Path.Combine(importFolder, navObj.PCMObjectType.Name + "_" + this.GetProtocol(navObj) + ".cid");
				
				}
				// The prefix is added so that GetREXType can match the enum names. The field keeps
				// the prefixed value after this call.
				iedType = "REX521_" + iedType;
        // The object's caption becomes the IED name, the same name given to the generator above.
        this.ImportFile(navObj, navObj.Caption, sclFilePath);
			}
    }

    /// <summary>
    /// Import
    /// </summary>
    /// <param name="nso"></param>
    /// <param name="iedName"></param>
    /// <param name="sclFileName"></param>
    private bool ImportFile(IPCMNavigatorStructureObject nso, string iedName, string sclFileName)
    {
      // Writes type and revision properties, then imports the SCL file with the tool that fits the
      // structure type. It returns false when a required tool is missing or an import call fails.
      // For any structure type other than protection or parameter, only the properties are set and
      // it returns true.
      bool succeeded=true;
      bool usedSpecialImport = false;
      
      // An empty name ends the import before any property is written.
      if (iedName == "")
      {
        MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + resourceManager.GetString("iedNameEmpty"), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);

				return false;
      }
      else
      {
        try
        {
          // Unknown type names fall back to REX521_Basic_B01.
          nso.Dso.SetPropertyValue("IEDType", "General", GetREXType(iedType));

					// SetRevision looks for a property named Revision followed by the type string
					// as it stands in the field. A failure here or in the line above is shown, and
					// the import still goes on.
					SetRevision(nso, iedType, iedRevision);
        }
        catch (System.Exception myException)
        {
          MessageBox.Show(Helper.GetInnerErrors(myException), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        if (nso.StructureType == Data.EnumTypes.DataStructureType.FIProtection)
        {
          // Protection structures use the SCLImport tool, which takes the IED name; the handler
          // paths below do not pass it.
          ISCLImport sclImport = (ISCLImport)nso.Kernel.GetToolDescriptorInstance("SCLImport");

          if (sclImport == null)
          {
            MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + resourceManager.GetString("sclImportToolNotFound"), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);

						return false;
          }

          try
          {
            sclImport.Import(sclFileName, iedName, nso);
          }
          catch (Exception myException)
          {
            MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + Helper.GetInnerErrors(myException), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            succeeded = false;
          }
        }
        else if (nso.StructureType == Data.EnumTypes.DataStructureType.FIParameter)
        {
          // Special import using SCLHandler
          // First try if design supports method for customizing import
          try
          {
            // The handler's options type is built by reflection. Any failure in this outer block,
            // such as the assembly or a type not being found, leaves usedSpecialImport false and
            // falls through to the typed interface below. A failure inside ImportSCL itself
            // returns false instead of falling back.
            object sclImportOptions = null;
            object updateType = null;
            object doNotImport = null;
            object useSCLNames = null;

            // LoadWithPartialName returns null when the assembly cannot be found; the next line
            // then throws, which selects the fallback path.
            Assembly myAssembly = Assembly.LoadWithPartialName("DRAVEVIO.PCM.SCLHandlerCommon");
            Type importType = myAssembly.GetType("DRAVEVIO.PCM.SCLHandlerCommon.enumImportType");
            Type importExBeh = myAssembly.GetType("DRAVEVIO.PCM.SCLHandlerCommon.enumObjectTypeHandling");
            Type keyDes = myAssembly.GetType("DRAVEVIO.PCM.SCLHandlerCommon.enumTechKeyDesignation");

            // The three enum members are read as static fields, so the object passed to GetValue
            // is ignored.
            if (importType.IsEnum)
              updateType = importType.GetField("Update").GetValue("Update");
            
            if (importExBeh.IsEnum)
              doNotImport = importExBeh.GetField("DontImportUnknown").GetValue("DontImportUnknown");

            if (keyDes.IsEnum)
              useSCLNames = keyDes.GetField("UseSCLNames").GetValue("UseSCLNames");

            // Create import options
            Object[] args = new Object[6];
            args[0] = updateType;				// value of enumImportType 
            args[1] = useSCLNames;				// value of enumTechKeyDesignation
            args[2] = doNotImport;				// value of enumObjectTypeHandling
            args[3] = null;				        // value of Dictionary<string, string> versionInfo
            args[4] = false;              // value of bool useDesignUpgrade
            args[5] = true;              // value of bool importDataSource

            // The six arguments must match the options constructor in count and order. Type name
            // lookup ignores case.
            sclImportOptions = myAssembly.CreateInstance("DRAVEVIO.PCM.SCLHandlerCommon.SCLImportOptions", true, BindingFlags.Default, null, args, null, null);

            object sclHandlerTool = nso.Kernel.GetToolDescriptorInstance("SCLHandler");

            if ( sclHandlerTool == null )
            {
              MessageBox.Show( resourceManager.GetString( "operationWasCanceled" ) + "\n\n" + resourceManager.GetString( "sclHandlerNotFound" ), resourceManager.GetString( "import" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
              return false;
            }

            try
            {
              // Both handler paths set the working directory to the application base before
              // importing.
              Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

              {
                Type type = sclHandlerTool.GetType();
                string methodName = "ImportSCL";
                BindingFlags flags = BindingFlags.InvokeMethod;
                object[] args2 = new object[3];
                args2[0] = nso;
                args2[1] = sclFileName;
                args2[2] = sclImportOptions;
                // The call is made by name with three arguments, so the overload that takes
                // options is chosen at run time. An exception thrown inside the handler reaches
                // the catch below wrapped by reflection.
                type.InvokeMember(methodName, flags, null, sclHandlerTool, args2);
              }
            }
            catch (Exception myException)
            {
              MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + Helper.GetInnerErrors(myException), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);

              succeeded = false;
              return false;
            }

            // This is reached only when the reflective import ran without an exception.
            usedSpecialImport = true;
          }
          catch
          {
            usedSpecialImport = false;
          }


					// The fallback uses the plain two-argument import from the handler interface,
					// without options.
					if (!usedSpecialImport)
					{
						IPCMSCLHandler sclHandler = (IPCMSCLHandler)nso.Kernel.GetToolDescriptorInstance("SCLHandler");

            if (sclHandler == null)
            {
              MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + resourceManager.GetString("sclHandlerNotFound"), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);

							return false;
            }

            try
            {
              Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
              sclHandler.ImportSCL(nso, sclFileName);
            }
            catch (Exception myException)
            {
              MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + Helper.GetInnerErrors(myException), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);
              succeeded = false;
            }
					}
        }
      }
      return succeeded;
    }

		/// <summary>
		/// Export
		/// </summary>
		/// <param name="nso"></param>
		public bool ExportFile(IPCMNavigatorStructureObject nso)
		{
			bool succeeded = true;
      // Export goes entirely through the SCL handler; a missing tool or a thrown exception is
      // shown to the user and gives false.
      IPCMSCLHandler sclHandler = (IPCMSCLHandler)nso.Kernel.GetToolDescriptorInstance("SCLHandler");

			if (sclHandler == null)
			{
				MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + resourceManager.GetString("sclHandlerNotFound"), resourceManager.GetString("export"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

      try
      {
        sclHandler.ExportSCL(nso);
      }
      catch (Exception myException)
      {
        MessageBox.Show(resourceManager.GetString("operationWasCanceled") + "\n\n" + Helper.GetInnerErrors(myException), resourceManager.GetString("export"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        succeeded = false;
      }

      return succeeded;
    }

		/// <summary>
		/// Get REX Type
		/// </summary>
		/// <param name="rType"></param>
		/// <returns></returns>
    private REXType GetREXType(string rType)
    {  
      // Exact, case-sensitive match against the enum names. Anything else yields REX521_Basic_B01.
      foreach(REXType rexType in Enum.GetValues(typeof(REXType)))
        if(rexType.ToString() == rType)
          return rexType;

      return REXType.REX521_Basic_B01;
    }

		/// <summary>
		/// Looks for property names longer than 14 characters that start with REVISION in any case
		/// and whose remainder equals conf, ignoring case. For conf ABCDEFG, RevisionABCDEFG with
		/// 15 characters matches; conf values shorter than seven characters never match. The
		/// revision must equal a Revision enum name exactly, and the value is written to the
		/// General table. With no match nothing changes.
		/// </summary>
		private void SetRevision(IPCMNavigatorStructureObject nso, string conf, string revision)
		{
			foreach (PropertySpec ps in nso.Dso.GetPropertyTable().Properties)
			{
				if (ps.Name.Length > 14 && ps.Name.ToUpper().Substring(0, 8) == "REVISION" && conf.ToUpper() == ps.Name.ToUpper().Substring(8))
				{
					foreach (Revision rexRevision in Enum.GetValues(typeof(Revision)))
					{
						if (rexRevision.ToString().Equals(revision))
						{
							try
							{
								nso.Dso.SetPropertyValue(ps.Name, "General", rexRevision);
							}
							catch (System.Exception myException)
							{
								MessageBox.Show(Helper.GetInnerErrors(myException), resourceManager.GetString("import"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
				}
			}
		}

    /// <summary>
    /// Get protocol
    /// </summary>
    /// <param name="nso"></param>
    /// <returns></returns>
    private string GetProtocol(IPCMNavigatorStructureObject nso)
    {
      // Returns the ProtocolName of the nearest object at or above the given object in the
      // protection structure, or an empty string.
      bool ready = false;
      IPCMNavigatorStructureObject tempNso = null;
      string protocol = "";

			// From any other active structure, the object is first mapped into the protection
			// structure. If it does not belong to that structure type, or the mapping throws, for
			// example because no protection structure was found, the result is empty.
			if (!nso.Kernel.Navigator.ActiveStructure.Equals(Data.EnumTypes.DataStructureType.FIProtection))
			{
				IPCMNavigatorStructure[] allStructures = nso.Kernel.Navigator.GetStructures();
				IPCMNavigatorStructure navStructure = null;

				foreach (IPCMNavigatorStructure str in allStructures)
					if (str.StructureType.Equals(Data.EnumTypes.DataStructureType.FIProtection))
					{
						navStructure = str;
						break;
					}

				try
				{
					if (((DataStructureObject)nso.Dso).DataStructureTypeCollection.Contains(Data.EnumTypes.DataStructureType.FIProtection))
					{
						tempNso = navStructure.GetObject(nso.Dso);
					}
					else
						return "";
				}

				catch
				{
					return "";
				}
			}
			else
				tempNso = nso;

			// The walk stops at the root, at an application object, or after the first object that
			// has a ProtocolName. Because the application check comes first, an application
			// object's own ProtocolName is never read.
			while (!ready)
      {
				if (tempNso == null)
        {
          break;
        }

        if (tempNso.Dso.DataStructureObjectType.Equals(DRAVEVIO.PCM.Data.EnumTypes.DataStructureObjectType.FIApplication))
        {
          break;
        }

				if (tempNso.Dso.HasProperty("ProtocolName"))
        {
          protocol = (string)tempNso.Dso.GetPropertyValue("ProtocolName");
          ready = true;
        }
				tempNso = tempNso.GetParent();
			}
      return protocol;
    }
    
    /// <summary>
    /// Get language
    /// </summary>
    /// <param name="nso"></param>
    /// <returns></returns>
    private string GetLanguage(IPCMNavigatorStructureObject nso)
    {
      // The two-letter prefix of the user's culture name is used, so de-DE gives de. Any failure,
      // including a missing tool or a culture name shorter than two characters, gives EN.
      string Lang = "";

      try
      {
        IPCMUserManagement ums = (IPCMUserManagement)nso.Kernel.GetToolDescriptorInstance("UMS");
        Lang = ums.GetCurrentCulture().Name.Substring(0, 2);
      }
      catch
      {
      }
      if (Lang == "")
        return "EN";
      else
        return Lang;
    }

    /// <summary>
    /// Get standard
    /// </summary>
    /// <param name="nso"></param>
    /// <returns></returns>
    private string GetStandard(IPCMNavigatorStructureObject nso)
    {
      // The default is IEC. UseIEC is called only if the user tool's type has such a public
      // method, and any exception leaves the default, so ANSI is returned only when UseIEC returns
      // false.
      bool useIEC=true;

      try
      {
        IPCMUserManagement ums = (IPCMUserManagement)nso.Kernel.GetToolDescriptorInstance("UMS");

        Type umsType = ums.GetType();

        if (umsType.GetMethod("UseIEC") != null)
        {
          useIEC = (bool)umsType.InvokeMember("UseIEC", BindingFlags.Default | BindingFlags.InvokeMethod | BindingFlags.Instance, null, ums, null);
        }
        else
        {
          if (nso.Kernel.DebugModeEnabled)
            new PCMToolException("UseIEC() missing in DRAVEVIO.PCM.PCMInterfaces\n", Category.Defect);
        }
      }
 	    catch
      {
      }

      if (!useIEC)
        return "ANSI";

      return "IEC";
    }

    /// <summary>
    /// Get description file
    /// </summary>
    /// <param name="functionBlocks"></param>
    /// <param name="funcListFile"></param>
    /// <param name="path"></param>
    /// <param name="objectTypeName"></param>
    /// <param name="ignoreInvalidType"></param>
		private void GetDescriptionFiles(ref ArrayList functionBlocks, string funcListFile, string path, string objectTypeName, bool ignoreInvalidType)
		{

			// Appends one path per entry in the function list section of funcListFile to
			// functionBlocks; entries already in the list stay.
			string funcDescFile = funcListFile;

			// A missing file without a .txt extension is replaced by the first .bin file in the
			// same folder; with none there, it throws.
			if (!File.Exists(funcDescFile) && Path.GetExtension(funcDescFile) != ".txt")
			{
				string[] paths = Directory.GetFiles(Directory.GetParent(funcDescFile).FullName, "*.bin");
				
				if (paths.Length > 0)
					funcDescFile = paths[0]; 
				else
					throw new Exception(resourceManager.GetString("renamedAR"));
			}
			using(StreamReader sr = new StreamReader(funcDescFile))
			{
				bool ready = false;
				bool analyzed = false;
				string line;
				
				while((line=sr.ReadLine()) != null)
				{
					// Only the first line starting with OBJTYPE = in any case is checked. Its
					// three characters after that text are compared with the first three of the
					// object type name; on a mismatch the user may go on or abort with an
					// exception. The analyzed flag makes sure the question is asked at most once
					// per file.
					if (!ignoreInvalidType && !analyzed && line.ToUpper().StartsWith("OBJTYPE = ") && line.Length > 9)
						if (!line.ToUpper().Substring(10,3).Equals(objectTypeName.ToUpper().Substring(0,3)))
						{
							DialogResult res = MessageBox.Show(resourceManager.GetString("incompatibleIEDTypes") + ": " +  line.ToUpper().Substring(10,3) + ", " +  objectTypeName.ToUpper().Substring(0,3) + "\n" + resourceManager.GetString("AreYouSure"), resourceManager.GetString("import"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

							if (res != DialogResult.Yes)
								throw(new Exception(resourceManager.GetString("incompatibleIEDTypes") + ": " +  line.ToUpper().Substring(10,3) + ", " +  objectTypeName.ToUpper().Substring(0,3)));

							analyzed = true;
						}
						else
							analyzed = true;

          // The ready flag is tested before the marker test below, so the marker line itself is
          // not parsed as an entry.
          if (ready)
          {
            // An entry must have exactly one hyphen and a single character after it: ABC-1 becomes
            // ABC_1.xml in the given folder. The first line of any other shape, including a blank
            // one, ends the list.
            String[] fields = line.Split('-');
            if (fields.Length != 2 || fields[1].Length != 1)
					  {
              break;
            }
            else
            {
              functionBlocks.Add(Path.Combine(path, fields[0] + "_" + fields[1] + ".xml"));
            }
          }

					// The marker may appear anywhere in a line, in any case.
					if (line.ToUpper().IndexOf("[FUNCLIST]") >= 0)
						ready = true;
				}
			}
		}

   /// <summary>
   /// Remove duplicate signals
   /// </summary>
   /// <param name="functions"></param>
		private void RemoveDuplicateSignals(ref ArrayList functions)
		{
			// Handles four pairs of file-name prefixes, each pair with a 1 form and a 3 form,
			// compared on the upper-cased name without extension. For each pair only the first 1
			// entry is kept, and a 3 entry removes that kept 1 entry. With A1 then B3, A1 is
			// removed; with B3 then A1, A1 is removed because the flag is already set. Two 3
			// entries are both kept.
			bool spaComm1 = false;
			bool modbusComm1 = false;
			bool analogInputs = false;
			bool binInputs = false;
			string spa1 = "";
			string modbus1 = "";
			string analog1 = "";
			string bin1 = "";
			// The loop runs over a copy, so entries can be removed from functions while iterating.
			ArrayList temp = new ArrayList(functions);
			
			foreach (string function in temp)
				if (Path.GetFileNameWithoutExtension(function).ToUpper().StartsWith("MECU1A"))
					if (spaComm1)
						functions.Remove(function);
					else
					{
						spaComm1 = true;
						spa1 = function;
					}
				else if (Path.GetFileNameWithoutExtension(function).ToUpper().StartsWith("MECU3A"))
					if (spaComm1)
					{
						if (spa1 != "")
							functions.Remove(spa1);
					}
					else
						spaComm1 = true;
				else if (Path.GetFileNameWithoutExtension(function).ToUpper().StartsWith("MECU1B"))
					if (modbusComm1)
						functions.Remove(function);
					else
					{
						modbusComm1 = true;
						modbus1 = function;
					}
				else if (Path.GetFileNameWithoutExtension(function).ToUpper().StartsWith("MECU3B"))
					if (modbusComm1)
					{
						if (modbus1 != "")
							functions.Remove(modbus1);
					}
					else
						modbusComm1 = true;
				else if (Path.GetFileNameWithoutExtension(function).ToUpper().StartsWith("MEVO1A"))
					if (analogInputs)
						functions.Remove(function);
					else
					{
						analogInputs = true;
						analog1 = function;
					}
				else if (Path.GetFileNameWithoutExtension(function).ToUpper().StartsWith("MEVO3A"))
					if (analogInputs)
					{
						if (analog1 != "")
							functions.Remove(analog1);
					}
					else
						analogInputs = true;
				else if (Path.GetFileNameWithoutExtension(function).ToUpper().StartsWith("MEVO1B"))
					if (binInputs)
						functions.Remove(function);
					else
					{
						binInputs = true;
						bin1 = function;
					}
				else if (Path.GetFileNameWithoutExtension(function).ToUpper().StartsWith("MEVO3B"))
					if (binInputs)
					{
						if (bin1 != "")
							functions.Remove(bin1);
					}
					else
						binInputs = true;
		}

    /// <summary>
    /// Get IED name from SCL
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
		private string GetIEDNameFromSCL(string filePath)
		{
			// Reads forward to the first element named IED that has attributes and returns its
			// name attribute. External resources are not resolved. A parse error is swallowed,
			// leaving an empty string.
			XmlTextReader xmlReader = new XmlTextReader(filePath);
			xmlReader.XmlResolver = null;
			string iedName = "";

			try
			{
				while (xmlReader.Read())
				if (xmlReader.LocalName == "IED" && xmlReader.HasAttributes)
				{
					iedName = xmlReader.GetAttribute("name");
					break;
				}
			}
			catch {}

			// The reader is closed after a normal or failed read, but only after the loop has
			// ended.
			xmlReader.Close();

			return iedName;
		}

    /// <summary>
    /// Get IED type from SCL
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
		private string GetIEDTypeFromSCL(string filePath)
		{
			// Same scan as GetIEDNameFromSCL, returning the type attribute of the first IED
			// element.
			XmlTextReader xmlReader = new XmlTextReader(filePath);
			xmlReader.XmlResolver = null;
			string iedType = "";

			try
			{
				while (xmlReader.Read())
				if (xmlReader.LocalName == "IED" && xmlReader.HasAttributes)
				{
					iedType = xmlReader.GetAttribute("type");
					break;
				}
			}
			catch {}

			xmlReader.Close();

			return iedType;
		}

    private string GetConPackRootDirectory()
    {
      // All description, system function and diagram folders are resolved against this root.
      string path = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location);

      // When the assembly's folder sits in a folder named PCMFrame, compared ignoring case, the
      // root is one level above PCMFrame. For C:\A\PCMFrame\B the root is C:\A; otherwise it is
      // the assembly folder itself.
      if (string.Compare(System.IO.Directory.GetParent(path).Name, "PCMFrame", true) == 0)
        path = System.IO.Directory.GetParent(path).Parent.FullName;

      return path;
    }

    private string GetSupportedSCLShemaVersion()
    {
      string path = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location);

			// Both branches return 2003, so the result does not depend on the folder layout.
			if (string.Compare(System.IO.Directory.GetParent(path).Name, "PCMFrame", true) == 0)
				return "2003";
			else
				return "2003";
    }
    
    /// <summary>
    /// Fills dec from the XML mapping for the given IED type. It returns false when no IED element
    /// matches or it has no child nodes. It also returns false when any single entry could not be
    /// read or added, in which case the caller discards the decoder. Objects added before a failure
    /// stay in dec.
    /// </summary>
    private bool InitializeDecoder(ref IPCMNavigatorStructureObject nso, ref MIMIC.MIMICDecoder dec, string mappingFilePath, string type)
    {
      bool succeeded = true;

      XmlDocument sldMapping = new XmlDocument();
      sldMapping.XmlResolver = null;
      sldMapping.Load(mappingFilePath);
      XmlNode iedNode = null;
      XmlNode sldNode = null;
      Hashtable objectAttributes = new Hashtable();

      // The first IED element whose type attribute matches, ignoring case, is used; later matches
      // are ignored.
      XmlNodeList iedConfigurations = sldMapping.GetElementsByTagName("IED");

      foreach (XmlNode iedConf in iedConfigurations)
        if (iedConf.Attributes != null && iedConf.Attributes["type"] != null)
          if (String.Compare(iedConf.Attributes["type"].Value, type, true) == 0)
          {
            iedNode = iedConf;
            break;
          }

      if(iedNode == null)
        return false;

      // ChildNodes.Count includes comment nodes, so this branch is also taken for one
      // configuration plus a comment.
      if (iedNode.ChildNodes.Count > 1)
      {
        ArrayList nodes = new ArrayList();
        ArrayList names = new ArrayList();

        string path = Path.Combine(GetConPackRootDirectory(), PATH_SLD);
        path = Path.Combine(path, "Language Support");
        // Display names come from Language Support, then the user's language folder, falling back
        // to EN, then the standard folder, falling back to IEC.
        if (Directory.Exists(Path.Combine(path, this.GetLanguage(nso))))
          path = Path.Combine(path, this.GetLanguage(nso));
        else
          path = Path.Combine(path, "EN");

        if (Directory.Exists(Path.Combine(path, this.GetStandard(nso))))
          path = Path.Combine(path, this.GetStandard(nso));
        else
          path = Path.Combine(path, "IEC");

        ResourceManager mgr = ResourceManager.CreateFileBasedResourceManager(SLD_RESOURCES, path, null);

        foreach (XmlNode node in iedNode.ChildNodes)
          if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Whitespace)
          {
            nodes.Add(node);
            // The name attribute is used as the resource key; a configuration element without it
            // throws out of this method.
            names.Add(mgr.GetString(node.Attributes["name"].Value));
          }

        // The user picks a configuration only for protection structures with more than one
        // candidate; otherwise the first candidate is used. SLD_Configuration is taken as an index
        // into nodes.
        if (nodes.Count > 1 && nso.StructureType == Data.EnumTypes.DataStructureType.FIProtection)
        {
          ImportSLD wizard = new ImportSLD(ref names);
          wizard.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
          wizard.ShowDialog();
          sldNode = (XmlNode)nodes[wizard.SLD_Configuration];
        }
        else
          sldNode = (XmlNode)nodes[0];
      }
      else if (iedNode.ChildNodes.Count == 1)
      {
        // The first child that is neither a comment nor whitespace is chosen; if the only child is
        // a comment, sldNode stays null.
        foreach (XmlNode node in iedNode.ChildNodes)
          if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Whitespace)
          {
            sldNode = node;
            break;
          }
      }
      else
        return false;
      
      iedNode = null;

      // The top-level sections are matched by name ignoring case, and sections with other names
      // are skipped. Within each section a failing entry only clears succeeded, and the rest are
      // still processed.
      foreach (XmlNode main in sldNode.ChildNodes)
        if (main.NodeType != XmlNodeType.Comment && main.NodeType != XmlNodeType.Whitespace)
          if (String.Compare( main.LocalName, "Objects", true) == 0)
          {
            // Coordinates are declared per section, not per object, so an object without a
            // Coordinates element reuses the previous object's position; the first one defaults to
            // 0,0.
            ushort px=0;
            ushort py=0;

            foreach (XmlNode objectNode in main.ChildNodes)
              if (objectNode.NodeType != XmlNodeType.Comment && objectNode.NodeType != XmlNodeType.Whitespace)
              {
                
                ArrayList connectivityNodes = new ArrayList();
                
                XmlAttributeCollection attributes = objectNode.Attributes;

                // The same Hashtable instance is cleared and refilled for each object and passed
                // to AddObject every time.
                objectAttributes.Clear();

                // Every attribute except id and type goes into the map; id is converted to UInt16
                // and type to Byte when the object is added.
                foreach (XmlAttribute attribute in attributes)
                  if (attribute.Name != "id" && attribute.Name != "type")
                    objectAttributes[attribute.Name] = attribute.Value;

                foreach (XmlNode child in objectNode.ChildNodes)
                  if (child.NodeType != XmlNodeType.Comment && child.NodeType != XmlNodeType.Whitespace)
                    if (String.Compare(child.LocalName, "ConnectivityNodes", true) == 0)
                    {
                      foreach (XmlNode node in child.ChildNodes)
                        if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Whitespace)
                        {
                          try
                          {
                            connectivityNodes.Add(node.Attributes["name"].Value);
                          }
                          catch
                          {
                            succeeded = false;
                            //Nothing to do
                          }
                        }
                    }
                    else if (String.Compare(child.LocalName, "Coordinates", true) == 0)
                    {
                      foreach (XmlNode node in child.ChildNodes)
                        if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Whitespace)
                          if (String.Compare(node.LocalName, "PlaceX", true) == 0)
                          {
                            try
                            {
                              // Values outside 0 to 65535, or non-numeric text, throw; succeeded
                              // is cleared and the previous coordinate is kept. For example, 70000
                              // overflows.
                              px = Convert.ToUInt16(node.InnerXml);
                            }
                            catch
                            {
                              succeeded = false;
                              //Nothing to do
                            }
                          }
                          else if (String.Compare(node.LocalName, "PlaceY", true) == 0)
                          {
                            try
                            {
                              py = Convert.ToUInt16(node.InnerXml);
                            }
                            catch
                            {
                              succeeded = false;
                              //Nothing to do
                            }
                          }
                    }

                try
                {
                  dec.AddObject(Convert.ToUInt16(objectNode.Attributes["id"].Value),
                                                Convert.ToByte(objectNode.Attributes["type"].Value),
                                                objectAttributes, 
                                                px,
                                                py,
                                                connectivityNodes);
                }
                catch
                {
                  succeeded = false;
                  new PCMToolMessage("Adding new decoder object failed.", Category.General);
                  //Nothing to do
                }
              }
          }
          else if (String.Compare( main.LocalName, "BusBars", true) == 0)
          {

            foreach (XmlNode busBarNode in main.ChildNodes)
              if (busBarNode.NodeType != XmlNodeType.Comment && busBarNode.NodeType != XmlNodeType.Whitespace)
              {
                ArrayList connectivityNodes = new ArrayList();

                foreach (XmlNode child in busBarNode.ChildNodes)
                  if (child.NodeType != XmlNodeType.Comment && child.NodeType != XmlNodeType.Whitespace)
                    if (String.Compare(child.LocalName, "ConnectivityNodes", true) == 0)
                    {
                      foreach (XmlNode node in child.ChildNodes)
                        if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Whitespace)
                        {
                          try
                          {
                            connectivityNodes.Add(node.Attributes["name"].Value);
                          }
                          catch
                          {
                            succeeded = false;
                            //Nothing to do
                          }
                        }
                    }

                try
                {
                  // A bus bar is added by its name attribute together with all its connectivity
                  // node names.
                  dec.AddBusbar(busBarNode.Attributes["name"].Value,
                                connectivityNodes);
                }
                catch
                {
                  succeeded = false;
                  new PCMToolMessage("Adding new decoder busbar failed.", Category.General);
                  //Nothing to do
                }
              }

          }
          else if (String.Compare(main.LocalName, "Triangles", true) == 0)
          {
            // Connectivity node, position and direction are declared per section, so a triangle
            // that omits any of them inherits the value from the previous triangle in the section.
            string connNode = "";
            ushort px = 0;
            ushort py = 0;
            Direction dir = Direction.UP;

            foreach (XmlNode triangleNode in main.ChildNodes)
              if(triangleNode.NodeType != XmlNodeType.Comment && triangleNode.NodeType != XmlNodeType.Whitespace)
              {
                try
                {
                  // A missing direction attribute throws inside this block and is ignored; unknown
                  // text matches no branch. In both cases dir keeps its previous value, which
                  // starts as UP.
                  if (String.Compare(triangleNode.Attributes["direction"].Value, "UP", true) == 0)
                    dir = Direction.UP;
                  else if (String.Compare(triangleNode.Attributes["direction"].Value, "DOWN", true) == 0)
                    dir = Direction.DOWN;
                  else if (String.Compare(triangleNode.Attributes["direction"].Value, "LEFT", true) == 0)
                    dir = Direction.LEFT;
                  else if (String.Compare(triangleNode.Attributes["direction"].Value, "RIGHT", true) == 0)
                    dir = Direction.RIGHT;

                }
                catch
                {
                }

                foreach (XmlNode child in triangleNode.ChildNodes)
                  if (child.NodeType != XmlNodeType.Comment && child.NodeType != XmlNodeType.Whitespace)
                    if (String.Compare(child.LocalName, "ConnectivityNodes", true) == 0)
                    {
                      foreach (XmlNode node in child.ChildNodes)
                        if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Whitespace)
                        {
                          try
                          {
                            // Each listed connectivity node overwrites the previous one, so only
                            // the last name is passed to the decoder.
                            connNode = node.Attributes["name"].Value;
                          }
                          catch
                          {
                            succeeded = false;
                            //Nothing to do
                          }
                        }
                    }
                    else if (String.Compare(child.LocalName, "Coordinates", true) == 0)
                    {
                      foreach (XmlNode node in child.ChildNodes)
                        if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Whitespace)
                          if (String.Compare(node.LocalName, "PlaceX", true) == 0)
                          {
                            try
                            {
                              px = Convert.ToUInt16(node.InnerXml);
                            }
                            catch
                            {
                              succeeded = false;
                              //Nothing to do
                            }
                          }
                          else if (String.Compare(node.LocalName, "PlaceY", true) == 0)
                          {
                            try
                            {
                              py = Convert.ToUInt16(node.InnerXml);
                            }
                            catch
                            {
                              succeeded = false;
                              //Nothing to do
                            }
                          }
                    }

                try
                {
                  dec.SetTriangleSymbol(px, py, connNode, dir);
                }
                catch
                {
                  succeeded = false;
                  new PCMToolMessage("Adding new decoder triangle object failed.", Category.General);
                  //Nothing to do
                }
              }
          }
          else if (String.Compare(main.LocalName, "Grounds", true) == 0)
          {
            string connNode = "";
            ushort px = 0;
            ushort py = 0;
            Direction dir = Direction.UP;
  
            foreach (XmlNode groundNode in main.ChildNodes)
              if (groundNode.NodeType != XmlNodeType.Comment && groundNode.NodeType != XmlNodeType.Whitespace)
              {
                try
                {
                  if (String.Compare(groundNode.Attributes["direction"].Value, "UP", true) == 0)
                    dir = Direction.UP;
                  else if (String.Compare(groundNode.Attributes["direction"].Value, "DOWN", true) == 0)
                    dir = Direction.DOWN;
                  else if (String.Compare(groundNode.Attributes["direction"].Value, "LEFT", true) == 0)
                    dir = Direction.LEFT;
                  else if (String.Compare(groundNode.Attributes["direction"].Value, "RIGHT", true) == 0)
                    dir = Direction.RIGHT;

                }
                catch
                {
                }
                
                foreach (XmlNode child in groundNode.ChildNodes)
                  if (child.NodeType != XmlNodeType.Comment && child.NodeType != XmlNodeType.Whitespace)
                    if (String.Compare(child.LocalName, "ConnectivityNodes", true) == 0)
                    {
                      foreach (XmlNode node in child.ChildNodes)
                        if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Whitespace)
                        {
                          try
                          {
                            connNode = node.Attributes["name"].Value;
                          }
                          catch
                          {
                            succeeded = false;
                            //Nothing to do
                          }
                        }
                    }
                    else if (String.Compare(child.LocalName, "Coordinates", true) == 0)
                    {
                      foreach (XmlNode node in child.ChildNodes)
                        if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Whitespace)
                          if (String.Compare(node.LocalName, "PlaceX", true) == 0)
                          {
                            try
                            {
                              px = Convert.ToUInt16(node.InnerXml);
                            }
                            catch
                            {
                              succeeded = false;
                              //Nothing to do
                            }
                          }
                          else if (String.Compare(node.LocalName, "PlaceY", true) == 0)
                          {
                            try
                            {
                              py = Convert.ToUInt16(node.InnerXml);
                            }
                            catch
                            {
                              succeeded = false;
                              //Nothing to do
                            }
                          }
                    }

                try
                {
                  // Grounds follow the same rules as triangles: values carry over within the
                  // section, and only the last connectivity node is used.
                  dec.SetGroundSymbols(px, py, connNode, dir);
                }
                catch
                {
                  succeeded = false;
                  new PCMToolMessage("Adding new decoder ground object failed.", Category.General);
                  //Nothing to do
                }
              }
          }
      
      // A true result means every entry in every recognised section was read and added without an
      // exception.
      return succeeded;
    }
	}
}
