/*
 * Joins the messages of an exception and its inner exceptions into one newline-separated string.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;


namespace DRAVEVIO.PCM.ObjectTypes.FI.REX
{
    public class Helper
    {
        //Get all the inner Errors in the Exception
        public static string GetInnerErrors(Exception exception)
        {
            // Stays empty if the exception is null or every message in the chain is empty.
            string strOutput = "";
            Exception exep = exception;
            while (exep != null)
            {
                // The first non-empty message gets a trailing newline and later ones a leading
                // one, so messages "A" then "B" give "A\n\nB".
                if (strOutput.Equals("") && !exep.Message.Equals(""))
                    strOutput = exep.Message + "\n";
                else if (!exep.Message.Equals(""))
                    strOutput = strOutput + "\n" + exep.Message;
                exep = exep.InnerException;
            }
            return strOutput;
        }
      
    }
}
