// Stand-in for the host tool's DRAVEVIO.PCM.PCMInterfaces API: the interfaces the plug-in
// implements and the host classes it calls, plain. Not the host itself.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.PCMInterfaces
{
    public enum HookPhase { Before, After }

    public interface IPCMKernel
    {
        string ProductID { get; }
        string PCMDataLocation { get; }
        bool DebugModeEnabled { get; }
        IPCMNavigator Navigator { get; }
        object GetToolDescriptorInstance(string name);
        object GetObjectTypeDescriptorInstance(string name);
    }

    public interface IPCMNavigator
    {
        IPCMNavigatorStructure ActiveStructure { get; }
        IPCMNavigatorStructure[] GetStructures();
        IPCMNavigatorStructure GetStructure(DataStructureType type);
        IPCMOutputWindow OutputWindow { get; }
    }

    public interface IPCMNavigatorStructure
    {
        DataStructureType StructureType { get; }
        IPCMNavigatorStructureObject GetObject(IDataStructureObject dso);
        IPCMNavigatorStructureObject GetObject(Guid guid);
    }

    public interface IPCMNavigatorStructureObject
    {
        IDataStructureObject Dso { get; }
        IPCMKernel Kernel { get; }
        string Caption { get; }
        IPCMObjectType PCMObjectType { get; }
        DataStructureType StructureType { get; }
        Guid GuidValue { get; }
        IPCMNavigatorStructureObject GetParent();
    }

    public interface IPCMOutputWindow
    {
        IPCMOutputPane AddPane();
    }

    public interface IPCMOutputPane
    {
        void OutputText(string text);
        void OutputText(string text, OutputIcon icon);
    }

    public interface IPCMObjectType
    {
        void Initialize(IPCMKernel kernel);
        string Name { get; }
        string Caption { get; }
        string Description { get; }
        string Group { get; }
        Image Icon { get; }
        bool Visible { get; }
        string[] DataServers { get; }
        string[] ObjectTools { get; }
        DataStructureObjectType Type { get; }
        bool ParentControlByTypeEnabled { get; }
        bool ParentControlByNameEnabled { get; }
        PropertyDescriptorCollection GetProperties(IPCMNavigatorStructureObject nso);
        PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso);
        string GetMemberObjectType(IPCMNavigatorStructureObject nso);
        DataStructureObjectType[] GetAcceptedParentsByType(DataStructureType dst);
        string[] GetAcceptedParentsByName(DataStructureType dst);
        void ObjectCaptionChange(IPCMNavigatorStructureObject selectedNso, string currentCaption, string newCaption);
        void PropertyChange(string tableName, string propertyName, object oldPropertyValue, object newPropertyValue, IPCMNavigatorStructureObject selectedNso);
        void ObjectDelete(IPCMNavigatorStructureObject parentNso, IPCMNavigatorStructureObject sentencedToDeathNso, HookPhase phase);
        void ObjectCreate(IPCMNavigatorStructureObject parentNso, IPCMNavigatorStructureObject newNso, HookPhase phase);
        void ObjectCopy(IPCMNavigatorStructureObject sourceNso, IPCMNavigatorStructureObject newParentNso, IPCMNavigatorStructureObject newNso, HookPhase phase);
        void ObjectMove(IPCMNavigatorStructureObject toBeMovedNso, IPCMNavigatorStructureObject sourceParentNso, IPCMNavigatorStructureObject targetParentNso, HookPhase phase);
        void ObjectInsert(IPCMNavigatorStructureObject toBeMovedNso, IPCMNavigatorStructureObject sourceParentNso, IPCMNavigatorStructureObject targetParentNso, HookPhase phase);
        void InitializePropertyAttributes(IDataStructureObject dso, IPCMObjectType objectType);
    }

    public interface IPCMStructureHooks
    {
        bool AcceptChildDelete(IPCMNavigatorStructureObject nso);
        bool AcceptChildCaptionChange(IPCMNavigatorStructureObject nso);
        bool AcceptChildMove(IPCMNavigatorStructureObject nso);
        bool AcceptChildCopy(IPCMNavigatorStructureObject nso);
    }

    public interface IPCMDocumentViewer
    {
        PCMDocumentVerbCollection GetDocumentVerbs(IPCMNavigatorStructureObject nso);
    }

    public interface IPCMUserManagement
    {
        CultureInfo GetCurrentCulture();
    }

    public interface ISCLImport
    {
        void Import(string sclFileName, string iedName, IPCMNavigatorStructureObject nso);
    }

    public interface IPCMSCLHandler
    {
        void ImportSCL(IPCMNavigatorStructureObject nso, string sclFileName);
        void ExportSCL(IPCMNavigatorStructureObject nso);
    }

    public interface IPCMLanguageMappingBroker
    {
        Hashtable GetACTDescriptions(CultureInfo culture, string standard);
        Hashtable GetCommunicationEventDescriptions(CultureInfo culture, string standard);
        Hashtable GetEventListDescriptions(CultureInfo culture, string standard);
        Hashtable GetGDEDescriptions(CultureInfo culture, string standard);
        Hashtable GetParameterDescriptions(CultureInfo culture, string standard);
        Hashtable GetSMTDescriptions(CultureInfo culture, string standard);
        Hashtable GetSignalMonitoringDescriptions(CultureInfo culture, string standard);
        ArrayList GetSupportedCultures();
    }

    public delegate void PCMVerbEventHandler(object sender, PCMVerbEventArgs e);

    public class PCMVerbEventArgs : EventArgs
    {
        private IPCMNavigatorStructureObject nso;

        public PCMVerbEventArgs(IPCMNavigatorStructureObject nso)
        {
            this.nso = nso;
        }

        public IPCMNavigatorStructureObject Nso
        {
            get { return nso; }
        }
    }

    /// <summary>
    /// A command the host offers on an object; PerformClick raises Click for that object.
    /// </summary>
    public class PCMVerb
    {
        private string text;
        private bool visible = true;

        public event PCMVerbEventHandler Click;

        public PCMVerb(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get { return text; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public void PerformClick(IPCMNavigatorStructureObject nso)
        {
            if (Click != null)
                Click(this, new PCMVerbEventArgs(nso));
        }
    }

    public class PCMVerbCollection : ArrayList
    {
    }

    public class PCMDocumentVerb
    {
        private string text;
        private string fileName;

        public PCMDocumentVerb(string text, string fileName)
        {
            this.text = text;
            this.fileName = fileName;
        }

        public string Text
        {
            get { return text; }
        }

        public string FileName
        {
            get { return fileName; }
        }
    }

    public class PCMDocumentVerbCollection : ArrayList
    {
    }

    /// <summary>
    /// Marks a property whose value the host appends to the one inherited from the base type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PCMPropertyAppendContentAttribute : Attribute
    {
        private bool append;

        public PCMPropertyAppendContentAttribute(bool append)
        {
            this.append = append;
        }

        public bool Append
        {
            get { return append; }
        }
    }
}
