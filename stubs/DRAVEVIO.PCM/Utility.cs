// Stand-in for the host tool's DRAVEVIO.PCM.Utility messages: creating a message or an
// exception writes it to the host's output pane. Not the host itself.
using System;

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
        {
        }

        public PCMToolMessage(string message, Category category, string source, string objectName)
        {
        }
    }

    public class PCMToolException : Exception
    {
        public PCMToolException(string message)
            : base(message)
        {
        }

        public PCMToolException(string message, Category category)
            : base(message)
        {
        }

        public PCMToolException(Exception inner)
            : base(inner.Message, inner)
        {
        }
    }
}
