// Stand-in for the host tool's DRAVEVIO.PCM.Utility messages: creating a message or an
// exception writes it to the host's output pane. Not the host itself.
using System;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.Utility.Logging
{
    public enum OutputIcon { None, Info, Warning, Critical }
}

namespace DRAVEVIO.PCM.Utility.Exceptions
{
    public enum Category { General, INFO, WORNING, ERROR, Fatal, ParameterError, Defect }

    public class PCMToolMessage
    {
        public PCMToolMessage(string message, Category category)
            : this(message, category, "", "")
        {
        }

        public PCMToolMessage(string message, Category category, string source, string objectName)
        {
            DRAVEVIO.PCM.Host.PCMOutputWindow.Current.OutputText(category + ": " + (objectName == "" ? "" : objectName + ": ") + message);
        }
    }

    public class PCMToolException : Exception
    {
        public PCMToolException(string message)
            : this(message, Category.ERROR)
        {
        }

        public PCMToolException(string message, Category category)
            : base(message)
        {
            DRAVEVIO.PCM.Host.PCMOutputWindow.Current.OutputText(category + ": " + message, OutputIcon.Critical);
        }

        public PCMToolException(Exception inner)
            : base(inner.Message, inner)
        {
            DRAVEVIO.PCM.Host.PCMOutputWindow.Current.OutputText(Category.ERROR + ": " + inner.Message, OutputIcon.Critical);
        }
    }
}
