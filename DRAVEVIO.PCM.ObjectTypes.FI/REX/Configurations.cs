/*
 * Maps a device type name and a revision letter to lists of XML file paths. The constructor fills
 * a fixed table of file base names, where rows are slots and columns are revisions, and fifteen
 * lists of slot numbers, one per group of type names. GetConfiguration picks a slot list by type
 * and a column by revision, and joins each non-null name with FBDir for the returned list and with
 * paramsDir for a list the instance keeps. It then renames MEVO3A and MEVO3B entries in the
 * returned list through ChangeMeasurementFiles. GetParameterDescriptions hands out the kept list,
 * so that list reflects every GetConfiguration call made on this instance before it.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAVEVIO.PCM.ObjectTypes.FI.REX
{
	public class Configurations
    {
		/// <summary>
		/// Folder joined to every function block file name in the returned list.
		/// ChangeMeasurementFiles only rewrites entries that start with this exact string, and
		/// GetPathFromFileName looks in it for a LON or SPA folder.
		/// </summary>
		private string FBDir;
		/// <summary>
		/// Folder joined to the same base names for the parameter description list. Nothing tests
		/// it, so that list always gets full paths.
		/// </summary>
		private string paramsDir;
		/// <summary>
		/// GetConfiguration appends to this list and nothing here clears it, so a second call adds
		/// its paths after the first call's paths instead of replacing them.
		/// GetParameterDescriptions returns this same object.
		/// </summary>
		private System.Collections.ArrayList paramDescFiles = new ArrayList();
		/// <summary>
		/// Rows are slot numbers 0 to 62, and columns are the revisions A, B, C, E, F and G in that
		/// order, with no column for D. Each cell holds a file base name without .xml, and a null
		/// cell means the slot has no file in that revision. For example, rows 55 to 62 are set
		/// only from column 2 on, and row 38 is never set.
		/// </summary>
		private string[,] fBs = new string[63, 6];
		/// <summary>
		/// Fifteen slot lists, read by the cases of GetConfiguration's switch. Several type names
		/// share one list; for example, High_Sensor_H02 and High_H02 both read preconfs[5].
		/// </summary>
		private int[][] preconfs = new int[15][];
		/// <summary>
		/// Stores both folders and builds the tables, so GetConfiguration can run right after
		/// construction. Neither path is checked here.
		/// </summary>
		public Configurations(string pathToFBs, string pathToParamDescs)
        {
			FBDir = pathToFBs;
			paramsDir = pathToParamDescs;
			CreateConfArrays();
		}
		/// <summary>
		/// Returns full paths for the function block files of one type and revision, and as a side
		/// effect appends the matching parameter description paths to paramDescFiles in the same
		/// order. For Basic_B01 with revision "A", preconfs[0] has 28 slots and rows 55 to 62 are
		/// null in column 0, so 20 paths come back, starting with FBDir\NOC3LOW_D.xml. With "C",
		/// all 28 are filled. An unknown type returns an empty list and adds nothing.
		/// </summary>
		public ArrayList GetConfiguration(string type, string revision)
        {
            ArrayList functionsToBeReturned  = new ArrayList();

			// The comparisons are exact, so any other value, including "D", null or a lowercase
			// letter, keeps column 0 and yields revision A's file names.
			int versionI = 0;
			if(revision == "A")
				versionI = 0;
			else if(revision == "B")
				versionI = 1;
			else if(revision == "C")
				versionI = 2;
            else if (revision == "E")
                versionI = 3;
            else if (revision == "F")
                versionI = 4;
            else if (revision == "G")
                versionI = 5;

			// Type names are matched exactly and case-sensitively. For H02 to H07, the
			// High_Sensor_ and High_ names read the same slot list and differ only in
			// ChangeMeasurementFiles, which picks the MEVO3A replacement by whether the type
			// contains SENSOR.
			switch(type) 
			{
				case "Basic_B01": 									
					for(int i=0;i<preconfs[0].Length;i++) 
					{
						// A slot that is null in the chosen revision's column is skipped for both
						// lists, so each call adds the same number of entries to both lists, in
						// the same order.
						if(fBs[preconfs[0][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[0][i], versionI] + ".xml"));
							// Uses the same base name as the returned entry but under paramsDir.
							// This list is not renamed later, so it keeps the MEVO3A and MEVO3B
							// names even when the returned list changes them.
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[0][i], versionI]+".xml"));
						}
					}
					break;

				case "Basic_B02": 
					for(int i=0;i<preconfs[1].Length; i++) 
					{
						if(fBs[preconfs[1][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[1][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[1][i], versionI]+".xml"));
						}
					}
					break;

				case "Medium_M01": 									
					for(int i=0;i<preconfs[2].Length;i++) 
					{
						if(fBs[preconfs[2][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[2][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[2][i], versionI]+".xml"));
						}
					}
					break;

				case "Medium_M02": 
					for(int i=0;i<preconfs[3].Length;i++) 
					{
						if(fBs[preconfs[3][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[3][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[3][i], versionI]+".xml"));
						}
					}
					break;

				case "High_Sensor_H01": 
					for(int i=0;i<preconfs[4].Length;i++) 
					{
						if(fBs[preconfs[4][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[4][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[4][i], versionI]+".xml"));
						}
					}
					break;

				case "High_Sensor_H02": 
					for(int i=0;i<preconfs[5].Length;i++) 
					{
						if(fBs[preconfs[5][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[5][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[5][i], versionI]+".xml"));
						}
					}
					break;

				case "High_H02": 
					// Same slot list as High_Sensor_H02; only the MEVO3A rename differs.
					for(int i=0;i<preconfs[5].Length;i++) 
					{
						if(fBs[preconfs[5][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[5][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[5][i], versionI]+".xml"));
						}
					}
					break;

				case "High_Sensor_H03": 
					for(int i=0;i<preconfs[6].Length;i++) 
					{
						if(fBs[preconfs[6][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[6][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[6][i], versionI]+".xml"));
						}
					}
					break;

				case "High_H03": 
					for(int i=0;i<preconfs[6].Length;i++) 
					{
						if(fBs[preconfs[6][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[6][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[6][i], versionI]+".xml"));
						}
					}
					break;

				case "High_Sensor_H04": 
					for(int i=0;i<preconfs[7].Length;i++) 
					{
						if(fBs[preconfs[7][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[7][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[7][i], versionI]+".xml"));
						}
					}
					break;

				case "High_H04": 
					for(int i=0;i<preconfs[7].Length;i++) 
					{
						if(fBs[preconfs[7][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[7][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[7][i], versionI]+".xml"));
						}
					}
					break;

				case "High_Sensor_H05": 
					for(int i=0;i<preconfs[8].Length;i++) 
					{
						if(fBs[preconfs[8][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[8][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[8][i], versionI]+".xml"));
						}
					}
                    // Slot 31 holds TOL3DEV_E from revision C on but is not in preconfs[8], so the
                    // file is added here by name, for E, F and G only. Revisions A, B and C get no
                    // such entry.
                    if ((revision == "E")|| (revision =="F")|| (revision == "G"))
                    {
                        // GetPathFromFileName returns an empty string unless FBDir contains LON
                        // or SPA after a directory separator. In that case an empty string is
                        // added to the list here, while the parameter list still gets a full path.
                        functionsToBeReturned.Add(GetPathFromFileName("TOL3DEV_E.xml"));
                        paramDescFiles.Add(Path.Combine(paramsDir, "TOL3DEV_E.xml"));
                    }
					break;

				case "High_H05": 
					for(int i=0;i<preconfs[8].Length;i++) 
					{
						if(fBs[preconfs[8][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[8][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[8][i], versionI]+".xml"));
						}
					}
                    // Same TOL3DEV_E addition as in the High_Sensor_H05 case, with the same
                    // possible empty entry in the returned list.
                    if ((revision == "E")|| (revision == "F")|| (revision == "G"))
                    {
                        functionsToBeReturned.Add(GetPathFromFileName("TOL3DEV_E.xml"));
                        paramDescFiles.Add(Path.Combine(paramsDir, "TOL3DEV_E.xml"));
                    }
					break;

				case "High_Sensor_H06": 
					for(int i=0;i<preconfs[9].Length;i++) 
					{
						if(fBs[preconfs[9][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[9][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[9][i], versionI]+".xml"));
						}
					}
					break;

				case "High_H06": 
					for(int i=0;i<preconfs[9].Length;i++) 
					{
						if(fBs[preconfs[9][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[9][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[9][i], versionI]+".xml"));
						}
					}
					break;

				case "High_Sensor_H07": 
					for(int i=0;i<preconfs[10].Length;i++) 
					{
						if(fBs[preconfs[10][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[10][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[10][i], versionI]+".xml"));
						}
					}
					break;

				case "High_H07": 
					for(int i=0;i<preconfs[10].Length;i++) 
					{
						if(fBs[preconfs[10][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[10][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[10][i], versionI]+".xml"));
						}
					}
					break;

				// H08 has no High_Sensor_ name. Its list, preconfs[11], includes slot 44, which
				// only revisions E, F and G fill.
				case "High_H08": 
					for(int i=0;i<preconfs[11].Length;i++) 
					{
						if(fBs[preconfs[11][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[11][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[11][i], versionI]+".xml"));
						}
					}
					break;

				case "High_H09": 
					for(int i=0;i<preconfs[12].Length;i++) 
					{
						if(fBs[preconfs[12][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[12][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[12][i], versionI]+".xml"));
						}
					}
					break;

				// preconfs[13] and preconfs[14] are not in ascending slot order, and the returned
				// paths follow the listed order. For example, High_H50 begins with slot 18,
				// AR5FUNC_C or AR5FUNC_D depending on the revision.
				case "High_H50": 
					for(int i=0;i<preconfs[13].Length;i++) 
					{
						if(fBs[preconfs[13][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[13][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[13][i], versionI]+".xml"));
						}
					}
					break;

				case "High_H51": 
					for(int i=0;i<preconfs[14].Length;i++) 
					{
						if(fBs[preconfs[14][i], versionI] != null) 
						{
							functionsToBeReturned.Add(Path.Combine(FBDir, fBs[preconfs[14][i], versionI] + ".xml"));
							paramDescFiles.Add(Path.Combine(paramsDir, fBs[preconfs[14][i], versionI]+".xml"));
						}
					}
					break;
			}

            // Runs after all adds, so the renames see the complete list, including any TOL3DEV_E
            // entry. Parameter descriptions are not passed in and stay unchanged.
            ChangeMeasurementFiles(ref functionsToBeReturned, type);

            return functionsToBeReturned;
		}
		/// <summary>
		/// Returns the field itself rather than a copy, so later GetConfiguration calls grow a list
		/// the caller already holds. Before any call it is empty.
		/// </summary>
		public ArrayList GetParameterDescriptions()
        {		
		    return paramDescFiles;
		}
		/// <summary>
		/// Fills only the listed cells. Unset cells stay null, which is how GetConfiguration tells
		/// that a slot is absent in a revision. Moving a name to another row changes which slot
		/// lists pick it up.
		/// </summary>
		private void CreateConfArrays()
        {
			//RevA
			fBs[0, 0] = "NOC3LOW_D";
			fBs[1, 0] = "NOC3HIGH_C";
			fBs[2, 0] = "NOC3INST_C";
			fBs[3, 0] = "NEF1LOW_C";
			fBs[4, 0] = "NEF1HIGH_C";
			fBs[5, 0] = "NEF1INST_D";
			fBs[6, 0] = "DEF2LOW_C";
			fBs[7, 0] = "DEF2HIGH_C";
			fBs[8, 0] = "DEF2INST_C";
			fBs[11, 0] = "OV3LOW_D";
			fBs[12, 0] = "OV3HIGH_C";
			fBs[13, 0] = "UV3LOW_C";
			fBs[14, 0] = "UV3HIGH_C";
			fBs[15, 0] = "INRUSH3_C";
			fBs[16, 0] = "CUB3LOW_D";
			fBs[17, 0] = "TOL3CAB_D";
			fBs[18, 0] = "AR5FUNC_C";
            fBs[19, 0] = "ROV1LOW_C";
			fBs[20, 0] = "ROV1HIGH_C";
			fBs[21, 0] = "ROV1INST_C";
			fBs[22, 0] = "FREQ1ST1_F";
			fBs[23, 0] = "FREQ1ST2_F";
			fBs[33, 0] = "COCB1_B";
			fBs[34, 0] = "COIND1_B";
			fBs[35, 0] = "COIND2_B";
			fBs[37, 0] = "COLOCAT_B";
			fBs[39, 0] = "MECU3A_C";
			fBs[40, 0] = "MECU1A_C";
			fBs[41, 0] = "MEVO1A_D";
			fBs[42, 0] = "MEDREC16_G";
			fBs[43, 0] = "MEVO3A_D";
			fBs[45, 0] = "MEFR1_C";
			fBs[48, 0] = "CMBWEAR1_B";
			fBs[49, 0] = "CMTCS1_B";
			fBs[50, 0] = "CMCU3_C";
			fBs[51, 0] = "CMVO3_C";
            fBs[53, 0] = "PQCU3H_E";
            fBs[54, 0] = "PQVO3H_E";


			//RevB
			fBs[0, 1] = "NOC3LOW_D";
			fBs[1, 1] = "NOC3HIGH_C";
			fBs[2, 1] = "NOC3INST_C";
			fBs[3, 1] = "NEF1LOW_D";
			fBs[4, 1] = "NEF1HIGH_C";
			fBs[5, 1] = "NEF1INST_D";
			fBs[6, 1] = "DEF2LOW_C";
			fBs[7, 1] = "DEF2HIGH_C";
			fBs[8, 1] = "DEF2INST_C";
			fBs[9, 1] = "DOC6LOW_E";
			fBs[10, 1] = "DOC6HIGH_E";
			fBs[11, 1] = "OV3LOW_E";
			fBs[12, 1] = "OV3HIGH_D";
			fBs[13, 1] = "UV3LOW_D";
			fBs[14, 1] = "UV3HIGH_D";
			fBs[15, 1] = "INRUSH3_D";
			fBs[16, 1] = "CUB3LOW_D";
			fBs[17, 1] = "TOL3CAB_D";
			fBs[18, 1] = "AR5FUNC_C";
			fBs[19, 1] = "ROV1LOW_D";
			fBs[20, 1] = "ROV1HIGH_D";
			fBs[21, 1] = "ROV1INST_D";
			fBs[22, 1] = "FREQ1ST1_F";
			fBs[23, 1] = "FREQ1ST2_F";
			fBs[24, 1] = "SCVCST1_H";
			fBs[33, 1] = "COCB1_B";
			fBs[34, 1] = "COIND1_B";
			fBs[35, 1] = "COIND2_B";
			fBs[37, 1] = "COLOCAT_B";
			fBs[39, 1] = "MECU3A_C";
			fBs[40, 1] = "MECU1A_C";
			fBs[41, 1] = "MEVO1A_D";
			fBs[42, 1] = "MEDREC16_G";
			fBs[43, 1] = "MEVO3A_D";
			fBs[45, 1] = "MEFR1_C";
			fBs[46, 1] = "MEPE7_E";
			fBs[48, 1] = "CMBWEAR1_B";
			fBs[49, 1] = "CMTCS1_B";
			fBs[50, 1] = "CMCU3_C";
			fBs[51, 1] = "CMVO3_D";
			fBs[53, 1] = "PQCU3H_E";
			fBs[54, 1] = "PQVO3H_E";

			//RevC
			fBs[0, 2] = "NOC3LOW_D";
			fBs[1, 2] = "NOC3HIGH_C";
			fBs[2, 2] = "NOC3INST_C";
			fBs[3, 2] = "NEF1LOW_E";
			fBs[4, 2] = "NEF1HIGH_C";
			fBs[5, 2] = "NEF1INST_D";
			fBs[6, 2] = "DEF2LOW_D";
			fBs[7, 2] = "DEF2HIGH_D";
			fBs[8, 2] = "DEF2INST_D";
			fBs[9, 2] = "DOC6LOW_F";
			fBs[10, 2] = "DOC6HIGH_F";
			fBs[11, 2] = "OV3LOW_E";
			fBs[12, 2] = "OV3HIGH_D";
			fBs[13, 2] = "UV3LOW_D";
			fBs[14, 2] = "UV3HIGH_D";
			fBs[15, 2] = "INRUSH3_D";
			fBs[16, 2] = "CUB3LOW_D";
			fBs[17, 2] = "TOL3CAB_E";
			fBs[18, 2] = "AR5FUNC_D";
			fBs[19, 2] = "ROV1LOW_D";
			fBs[20, 2] = "ROV1HIGH_D";
			fBs[21, 2] = "ROV1INST_D";
			fBs[22, 2] = "FREQ1ST1_F";
			fBs[23, 2] = "FREQ1ST2_F";
			fBs[24, 2] = "SCVCST1_K";
			fBs[25, 2] = "MOTSTART_G";
			fBs[26, 2] = "PREV3_C";
			fBs[27, 2] = "NPS3LOW_F";
			fBs[28, 2] = "NPS3HIGH_F";
			fBs[29, 2] = "NUC3ST1_F";
			fBs[30, 2] = "FUSEFAIL_D";
			fBs[31, 2] = "TOL3DEV_E";
			fBs[32, 2] = "PSV3ST1_D";
			fBs[33, 2] = "COCB1_B";
			fBs[34, 2] = "COIND1_B";
			fBs[35, 2] = "COIND2_B";
			fBs[36, 2] = "COIND3_B";
			fBs[37, 2] = "COLOCAT_B";
			fBs[39, 2] = "MECU3A_D";
			fBs[40, 2] = "MECU1A_D";
			fBs[41, 2] = "MEVO1A_E";
			fBs[42, 2] = "MEDREC16_H";
			fBs[43, 2] = "MEVO3A_E";
			fBs[45, 2] = "MEFR1_D";
			fBs[46, 2] = "MEPE7_F";
			fBs[47, 2] = "MEAI1_B";
			fBs[48, 2] = "CMBWEAR1_B"; 
			fBs[49, 2] = "CMTCS1_B"; 
			fBs[50, 2] = "CMCU3_C"; 
			fBs[51, 2] = "CMVO3_D";
			fBs[52, 2] = "CMTIME1_B";
			fBs[53, 2] = "PQCU3H_E";
			fBs[54, 2] = "PQVO3H_E";
            fBs[55, 2] = "MMIALAR1_C";
            fBs[56, 2] = "MMIALAR2_C";
            fBs[57, 2] = "MMIALAR3_C";
            fBs[58, 2] = "MMIALAR4_C";
            fBs[59, 2] = "MMIALAR5_C";
            fBs[60, 2] = "MMIALAR6_C";
            fBs[61, 2] = "MMIALAR7_C";
            fBs[62, 2] = "MMIALAR8_C";

			//RevE
			fBs[0, 3] = "NOC3LOW_D";
			fBs[1, 3] = "NOC3HIGH_C";
			fBs[2, 3] = "NOC3INST_C";
			fBs[3, 3] = "NEF1LOW_E";
			fBs[4, 3] = "NEF1HIGH_C";
			fBs[5, 3] = "NEF1INST_D";
			fBs[6, 3] = "DEF2LOW_D";
			fBs[7, 3] = "DEF2HIGH_D";
			fBs[8, 3] = "DEF2INST_D";
			fBs[9, 3] = "DOC6LOW_F";
			fBs[10, 3] = "DOC6HIGH_F";
			fBs[11, 3] = "OV3LOW_E";
			fBs[12, 3] = "OV3HIGH_D";
			fBs[13, 3] = "UV3LOW_D";
			fBs[14, 3] = "UV3HIGH_D";
			fBs[15, 3] = "INRUSH3_D";
			fBs[16, 3] = "CUB3LOW_D";
			fBs[17, 3] = "TOL3CAB_E";
			fBs[18, 3] = "AR5FUNC_D";
			fBs[19, 3] = "ROV1LOW_D";
			fBs[20, 3] = "ROV1HIGH_D";
			fBs[21, 3] = "ROV1INST_D";
			fBs[22, 3] = "FREQ1ST1_F";
			fBs[23, 3] = "FREQ1ST2_F";
			fBs[24, 3] = "SCVCST1_K";
			fBs[25, 3] = "MOTSTART_G";
			fBs[26, 3] = "PREV3_C";
			fBs[27, 3] = "NPS3LOW_F";
			fBs[28, 3] = "NPS3HIGH_F";
			fBs[29, 3] = "NUC3ST1_F";
			fBs[30, 3] = "FUSEFAIL_D";
			fBs[31, 3] = "TOL3DEV_E";
			fBs[32, 3] = "PSV3ST1_D";
			fBs[33, 3] = "COCB1_B";
			fBs[34, 3] = "COIND1_B";
			fBs[35, 3] = "COIND2_B";
			fBs[36, 3] = "COIND3_B";
			fBs[37, 3] = "COLOCAT_B";
			fBs[39, 3] = "MECU3A_D";
			fBs[40, 3] = "MECU1A_D";
			fBs[41, 3] = "MEVO1A_E";
			fBs[42, 3] = "MEDREC16_H";
			fBs[43, 3] = "MEVO3A_E";
			fBs[44, 3] = "MEVO3B_C";
			fBs[45, 3] = "MEFR1_D";
			fBs[46, 3] = "MEPE7_F";
			fBs[47, 3] = "MEAI1_B";
			fBs[48, 3] = "CMBWEAR1_B"; 
			fBs[49, 3] = "CMTCS1_B"; 
			fBs[50, 3] = "CMCU3_C"; 
			fBs[51, 3] = "CMVO3_D";
			fBs[52, 3] = "CMTIME1_B";
			fBs[53, 3] = "PQCU3H_E";
			fBs[54, 3] = "PQVO3H_E";
            fBs[55, 3] = "MMIALAR1_C";
            fBs[56, 3] = "MMIALAR2_C";
            fBs[57, 3] = "MMIALAR3_C";
            fBs[58, 3] = "MMIALAR4_C";
            fBs[59, 3] = "MMIALAR5_C";
            fBs[60, 3] = "MMIALAR6_C";
            fBs[61, 3] = "MMIALAR7_C";
            fBs[62, 3] = "MMIALAR8_C";
			
            //RevF
			fBs[0, 4] = "NOC3LOW_D";
			fBs[1, 4] = "NOC3HIGH_C";
			fBs[2, 4] = "NOC3INST_C";
			fBs[3, 4] = "NEF1LOW_E";
			fBs[4, 4] = "NEF1HIGH_C";
			fBs[5, 4] = "NEF1INST_D";
			fBs[6, 4] = "DEF2LOW_D";
			fBs[7, 4] = "DEF2HIGH_D";
			fBs[8, 4] = "DEF2INST_D";
			fBs[9, 4] = "DOC6LOW_F";
			fBs[10, 4] = "DOC6HIGH_F";
			fBs[11, 4] = "OV3LOW_E";
			fBs[12, 4] = "OV3HIGH_D";
			fBs[13, 4] = "UV3LOW_D";
			fBs[14, 4] = "UV3HIGH_D";
			fBs[15, 4] = "INRUSH3_D";
			fBs[16, 4] = "CUB3LOW_D";
			fBs[17, 4] = "TOL3CAB_E";
			fBs[18, 4] = "AR5FUNC_D";
			fBs[19, 4] = "ROV1LOW_D";
			fBs[20, 4] = "ROV1HIGH_D";
			fBs[21, 4] = "ROV1INST_D";
			fBs[22, 4] = "FREQ1ST1_F";
			fBs[23, 4] = "FREQ1ST2_F";
			fBs[24, 4] = "SCVCST1_K";
			fBs[25, 4] = "MOTSTART_G";
			fBs[26, 4] = "PREV3_C";
			fBs[27, 4] = "NPS3LOW_G";
			fBs[28, 4] = "NPS3HIGH_F";
			fBs[29, 4] = "NUC3ST1_F";
			fBs[30, 4] = "FUSEFAIL_D";
			fBs[31, 4] = "TOL3DEV_E";
			fBs[32, 4] = "PSV3ST1_D";
			fBs[33, 4] = "COCB1_B";
			fBs[34, 4] = "COIND1_B";
			fBs[35, 4] = "COIND2_B";
			fBs[36, 4] = "COIND3_B";
			fBs[37, 4] = "COLOCAT_B";
			fBs[39, 4] = "MECU3A_D";
			fBs[40, 4] = "MECU1A_D"; 
			fBs[41, 4] = "MEVO1A_E";
			fBs[42, 4] = "MEDREC16_H";
			fBs[43, 4] = "MEVO3A_E";
			fBs[44, 4] = "MEVO3B_C";
			fBs[45, 4] = "MEFR1_D";
			fBs[46, 4] = "MEPE7_F";
			fBs[47, 4] = "MEAI1_B";
			fBs[48, 4] = "CMBWEAR1_B"; 
			fBs[49, 4] = "CMTCS1_B"; 
			fBs[50, 4] = "CMCU3_C"; 
			fBs[51, 4] = "CMVO3_D";
			fBs[52, 4] = "CMTIME1_B";
			fBs[53, 4] = "PQCU3H_E";
			fBs[54, 4] = "PQVO3H_E";
            fBs[55, 4] = "MMIALAR1_C";
            fBs[56, 4] = "MMIALAR2_C";
            fBs[57, 4] = "MMIALAR3_C";
            fBs[58, 4] = "MMIALAR4_C";
            fBs[59, 4] = "MMIALAR5_C";
            fBs[60, 4] = "MMIALAR6_C";
            fBs[61, 4] = "MMIALAR7_C";
            fBs[62, 4] = "MMIALAR8_C";

			//RevG
			fBs[0, 5] = "NOC3LOW_D";
			fBs[1, 5] = "NOC3HIGH_C";
			fBs[2, 5] = "NOC3INST_C";
			fBs[3, 5] = "NEF1LOW_E";
			fBs[4, 5] = "NEF1HIGH_C";
			fBs[5, 5] = "NEF1INST_D";
			fBs[6, 5] = "DEF2LOW_E";
			fBs[7, 5] = "DEF2HIGH_E";
			fBs[8, 5] = "DEF2INST_E";
			fBs[9, 5] = "DOC6LOW_F";
			fBs[10, 5] = "DOC6HIGH_F";
			fBs[11, 5] = "OV3LOW_E";
			fBs[12, 5] = "OV3HIGH_D";
			fBs[13, 5] = "UV3LOW_D";
			fBs[14, 5] = "UV3HIGH_D";
			fBs[15, 5] = "INRUSH3_D";
			fBs[16, 5] = "CUB3LOW_D";
			fBs[17, 5] = "TOL3CAB_E";
			fBs[18, 5] = "AR5FUNC_D";
			fBs[19, 5] = "ROV1LOW_D";
			fBs[20, 5] = "ROV1HIGH_D";
			fBs[21, 5] = "ROV1INST_D";
			fBs[22, 5] = "FREQ1ST1_G";
			fBs[23, 5] = "FREQ1ST2_G";
			fBs[24, 5] = "SCVCST1_K";
			fBs[25, 5] = "MOTSTART_G";
			fBs[26, 5] = "PREV3_C";
			fBs[27, 5] = "NPS3LOW_G";
			fBs[28, 5] = "NPS3HIGH_G";
			fBs[29, 5] = "NUC3ST1_F";
			fBs[30, 5] = "FUSEFAIL_D";
			fBs[31, 5] = "TOL3DEV_E";
			fBs[32, 5] = "PSV3ST1_D";
			fBs[33, 5] = "COCB1_C";
			fBs[34, 5] = "COIND1_C";
			fBs[35, 5] = "COIND2_C";
			fBs[36, 5] = "COIND3_C";
			fBs[37, 5] = "COLOCAT_B";
			fBs[39, 5] = "MECU3A_D";
			fBs[40, 5] = "MECU1A_D"; 
			fBs[41, 5] = "MEVO1A_F";
			fBs[42, 5] = "MEDREC16_K";
			fBs[43, 5] = "MEVO3A_E";
			fBs[44, 5] = "MEVO3B_C";
			fBs[45, 5] = "MEFR1_D";
			fBs[46, 5] = "MEPE7_G";
			fBs[47, 5] = "MEAI1_C";
			fBs[48, 5] = "CMBWEAR1_C"; 
			fBs[49, 5] = "CMTCS1_B"; 
			fBs[50, 5] = "CMCU3_C"; 
			fBs[51, 5] = "CMVO3_D";
			fBs[52, 5] = "CMTIME1_B";
			fBs[53, 5] = "PQCU3H_E";
			fBs[54, 5] = "PQVO3H_E";
            fBs[55, 5] = "MMIALAR1_C";
            fBs[56, 5] = "MMIALAR2_C";
            fBs[57, 5] = "MMIALAR3_C";
            fBs[58, 5] = "MMIALAR4_C";
            fBs[59, 5] = "MMIALAR5_C";
            fBs[60, 5] = "MMIALAR6_C";
            fBs[61, 5] = "MMIALAR7_C";
            fBs[62, 5] = "MMIALAR8_C";

			//Preconfs
            preconfs[0] = new int[]{0, 1, 2, 3, 4, 5, 15, 16, 17, 33, 34, 35, 37, 39, 40, 42, 48, 49, 50, 53,55,56,57,58,59,60,61,62};
            // Each array lists rows of fBs. preconfs[1] is preconfs[0] plus slot 18, and
            // preconfs[3] is preconfs[2] plus slot 18 in the same way.
            preconfs[1] = new int[]{0, 1, 2, 3, 4, 5, 15, 16, 17, 18, 33, 34, 35, 37, 39, 40, 42, 48, 49, 50, 53,55,56,57,58,59,60,61,62};
            preconfs[2] = new int[]{0, 1, 2, 6, 7, 8, 15, 16, 17, 33, 34, 35, 37, 39, 40, 41, 42, 48, 49, 50, 53,55,56,57,58,59,60,61,62};
            preconfs[3] = new int[]{0, 1, 2, 6, 7, 8, 15, 16, 17, 18, 33, 34, 35, 37, 39, 40, 41, 42, 48, 49, 50, 53,55,56,57,58,59,60,61,62};
            // Slot 43 holds MEVO3A in every revision and appears in preconfs[4] to preconfs[14],
            // but not in the four Basic and Medium lists, so only High types reach the MEVO3A
            // rename.
            preconfs[4] = new int[]{2, 6, 7, 8, 9, 10, 15, 16, 17, 18, 24, 33, 34, 35, 37, 39, 40, 41, 42, 43, 45, 46, 48, 49, 50, 51, 53, 54,55,56,57,58,59,60,61,62};
            preconfs[5] = new int[]{0, 1, 6, 7, 8, 9, 10, 15, 16, 17, 18, 22, 33, 34, 35, 37, 39, 40, 41, 42, 43, 45, 46, 48, 49, 50, 51, 53, 54,55,56,57,58,59,60,61,62};
            preconfs[6] = new int[]{0, 1, 2, 6, 7, 8, 15, 16, 17, 18, 24, 33, 34, 35, 37, 39, 40, 41, 42, 43, 45, 46, 48, 49, 50, 51, 53, 54,55,56,57,58,59,60,61,62};
            preconfs[7] = new int[]{0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 15, 16, 17, 18, 22, 33, 34, 35, 37, 39, 40, 41, 42, 43, 45, 46, 48, 49, 50, 51, 53, 54,55,56,57,58,59,60,61,62};
            preconfs[8] = new int[]{0, 1, 2, 3, 4, 5, 11, 12, 13, 14, 15, 19, 20, 21, 33, 34, 35, 37, 39, 40, 41, 42, 43, 45, 46, 48, 49, 50, 51, 53, 54,55,56,57,58,59,60,61,62};
            preconfs[9] = new int[]{0, 1, 11, 12, 13, 14, 19, 20, 21, 22, 23, 33, 34, 35, 37, 39, 40, 41, 42, 43, 45, 46, 48, 49, 50, 51, 53, 54,55,56,57,58,59,60,61,62};
            // Slots 25 to 32 appear here, and revisions A and B leave them null, so
            // High_Sensor_H07 and High_H07 return fewer paths for A and B than for C to G.
            preconfs[10] = new int[]{0, 1, 2, 3, 4, 6, 7, 11, 12, 13, 14, 22, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 39, 40, 41, 42, 43, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54,55,56,57,58,59,60,61,62};
			// Slot 44 holds MEVO3B and is set only in columns 3 to 5. It appears in this list and
			// in preconfs[12] and no other, so the MEVO3B rename applies only to High_H08 and
			// High_H09 with revision E, F or G.
			preconfs[11] = new int[]{0, 1, 2, 3, 4, 5, 11, 12, 13, 14, 15, 19, 20, 21, 31, 33, 34, 35, 37, 39, 40, 41, 42, 43, 44, 45, 46, 48, 49, 50, 51, 53, 54,55,56,57,58,59,60,61,62};
			preconfs[12] = new int[]{0, 1, 2, 3, 4, 5, 11, 12, 13, 14, 15, 18, 19, 20, 21, 22, 23, 33, 34, 35, 37, 39, 40, 41, 42, 43, 44, 45, 46, 48, 49, 50, 51, 53, 54,55,56,57,58,59,60,61,62};
			preconfs[13] = new int[]{18, 7, 6, 10, 9, 22, 23, 15, 4, 3, 0, 1, 2, 11, 12, 20, 32, 19, 14, 13, 33, 34, 35, 37, 55,56,57,58,59,60,61,62, 48, 50, 49, 51, 40, 39, 42, 45, 46, 41, 43, 53, 54};
			preconfs[14] = new int[]{7, 6, 10, 22, 23, 30, 25, 4, 3, 0, 1, 2, 27, 11, 26, 32, 19, 31, 13, 33, 34, 35, 36, 37, 55,56,57,58,59,60,61,62, 48, 50, 49, 52, 51, 47, 40, 39, 42, 45, 46, 41, 43, 53, 54};
		}
        /// <summary>
        /// Splits on backslash only, not on Path.DirectorySeparatorChar, and returns the last
        /// piece. "C:\fb\NOC3LOW_D.xml" gives "NOC3LOW_D.xml", and a string with no backslash comes
        /// back whole.
        /// </summary>
        private string GetFileNameFromPath(string path)
        {
            string splitChars = "\\";
            char[] chars = splitChars.ToCharArray();
            string[] parts = null;
            parts = path.Split(chars);
            if (parts.Length > 0)
                return parts[parts.Length - 1];
            else
                return null;
        }
        /// <summary>
        /// Combines only when FBDir contains LON or SPA after a directory separator, compared
        /// case-insensitively. Otherwise the result is an empty string.
        /// </summary>
        private string GetPathFromFileName(string fileName)
        {            
            string returnStr = "";
            // Upper-casing makes the folder test case-insensitive. With '\' as the separator,
            // FBDir "C:\Blocks\Lon" becomes "C:\BLOCKS\LON" and matches "\LON". The match can be
            // anywhere in the string, so a folder such as "\Longer" also matches.
            if (FBDir.ToUpper().LastIndexOf(Path.DirectorySeparatorChar + "LON") != -1)
                returnStr = Path.Combine(FBDir, fileName);
            else if (FBDir.ToUpper().LastIndexOf(Path.DirectorySeparatorChar + "SPA") != -1)
                returnStr = Path.Combine(FBDir, fileName);

            return returnStr;
        }


        /// <summary>
        /// Rewrites MEVO3A and MEVO3B file names inside the returned list and keeps each entry at
        /// its position. Other entries, and entries not under FBDir, pass through unchanged.
        /// </summary>
        private void ChangeMeasurementFiles(ref ArrayList functions, string iedType)
        {
            // The loop walks a copy because removing from and inserting into the list being
            // enumerated would make the ArrayList enumerator throw InvalidOperationException.
            ArrayList tempFunctions = new ArrayList(functions);
            foreach (string str in tempFunctions)
            {
                // Skips entries not under FBDir. When FBDir is not empty, this also keeps an empty
                // TOL3DEV_E entry out of the name checks.
                if (str.StartsWith(FBDir))
                    if (Path.GetFileNameWithoutExtension(str).ToUpper().StartsWith("MEVO3A"))
                    {
                        //change name to MEVO3AREXH or MEVO3AREXHS
                        if (iedType.ToUpper().IndexOf("SENSOR") > -1)
                        {
                            // Replace works on the whole path string, so every MEVO3A in it is
                            // rewritten, folder names included. For High_Sensor_H03,
                            // FBDir\MEVO3A_E.xml becomes FBDir\MEVO3AREXHS_E.xml, and the revision
                            // suffix stays.
                            string newStr = str.Replace("MEVO3A", "MEVO3AREXHS");

                            // IndexOf and Remove act on the first equal string. Removing the entry
                            // and then inserting at the saved index keeps the list order, so the
                            // renamed path sits where the old one was.
                            int orgIndex = functions.IndexOf(str);
                            functions.Remove(str);
                            functions.Insert(orgIndex, newStr);
                        }
                        else
                        {
                            // Type names without SENSOR, in any case, get the REXH suffix instead:
                            // MEVO3A_D.xml becomes MEVO3AREXH_D.xml.
                            string newStr = str.Replace("MEVO3A", "MEVO3AREXH");

                            int orgIndex = functions.IndexOf(str);
                            functions.Remove(str);
                            functions.Insert(orgIndex, newStr);

                        }
                    }
                    else if (Path.GetFileNameWithoutExtension(str).ToUpper().StartsWith("MEVO3B"))
                    {
                        //change name to MEVO3BREX
                        // For example, ...\MEVO3B_C.xml becomes ...\MEVO3BREX_C.xml. Only
                        // revisions E to G with slot 44 in the preconf, namely H08, H09 and H50's
                        // list when available, produce this entry.
                        string newStr = str.Replace("MEVO3B", "MEVO3BREX");

                        // Same remove-and-insert at the saved index as the MEVO3A branch, so the
                        // order is kept.
                        int orgIndex = functions.IndexOf(str);
                        functions.Remove(str);
                        functions.Insert(orgIndex, newStr);
                    }
            }


        }
	}
}
