using System;
using System.Collections;

namespace ObjectTypeWizardREX
{
	/// <summary>
	/// Summary description for MMIParser.
	/// </summary>
	public class MMIParser
	{
		public MMIParser()
		{
		}

		public static void ReadParameters(string mmiFile, out ushort[] parameters)
		{
			//Ignore the first 51 characters
			string sHeader = mmiFile.Substring(0, 50);
			// Skips 51 characters; index 50 is in neither the header nor the body. Input shorter
			// than 51 characters throws.
			string sFile = mmiFile.Substring(51, mmiFile.Length - 51);

			//All the A/D channels start with the caharacter "F"
			string[] chParameters = sFile.Split('F');
			ArrayList arrParams = new ArrayList();

			foreach(string param in chParameters)
			{
				// Each piece must begin with three digits, including the piece before the first
				// "F", or Convert throws.
				ushort visibleparm = Convert.ToUInt16(param.Substring(0,3));
				//Don't add the status and operational parameters.
				if (visibleparm <= 28)
					continue;
				// Keeps first-seen order and drops repeats.
				if (!arrParams.Contains(visibleparm))
					arrParams.Add(visibleparm);
			}
			parameters = (ushort[])arrParams.ToArray(typeof(ushort));
		}
	}
}
