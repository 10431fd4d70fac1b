// Stand-in for the host tool's tool and parameter interfaces (DRAVEVIO.PCM.PCMInterfaces.Tools.*
// and Data.ParameterDataServer). Not the host itself.
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;

namespace DRAVEVIO.PCM.PCMInterfaces.Tools
{
    public interface IPCMParameterDispatcher
    {
    }

    public interface IPCMParameterDispatcherBroker
    {
        IPCMParameterDispatcher GetParameterDispatcher();
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces
{
    public interface IPCMDRDispatcher
    {
    }

    public interface IPCMDRDispatcherBroker
    {
        IPCMDRDispatcher GetDRDispatcher();
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces
{
    public interface IPCMSignalMonitoringDispatcher
    {
    }

    public interface IPCMSignalMonitoringDispatcherBroker
    {
        IPCMSignalMonitoringDispatcher GetSignalMonitoringDispatcher();
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.PST
{
    public interface IParameterMenu
    {
        string Caption { get; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer
{
    public enum ParameterTypeDataInterfaceVersion { DRAVEVIOParameterDataV1 }

    public interface IParameterTypeData
    {
        string Name { get; }
    }

    public interface IPCMParameterTypeDataBroker
    {
        IParameterTypeData[] GetParameters(IPCMNavigatorStructureObject nso);
        IParameterMenu GetMenu(IPCMNavigatorStructureObject nso);
    }

    public interface IPCMParameterTypeDataInterfaceVersionBroker
    {
        ParameterTypeDataInterfaceVersion GetSelectedInterfaceVersion(IPCMNavigatorStructureObject nso);
    }

    public interface IPCMParameterForCommunicationBroker
    {
        IParameterTypeData[] GetParametersForLNs(IPCMNavigatorStructureObject nso, out string resourceFileDirectory);
    }

    public interface IPCMMenuForCommunicationBroker
    {
        IParameterMenu GetMenusForLNs(IPCMNavigatorStructureObject nso, out string paramResDir);
    }

    public interface IPCMGetLanguageMappedParameterDataBroker
    {
        IParameterMenu GetLanguageMappedMenusForLNs(IPCMNavigatorStructureObject nso, out string paramResDir);
        IParameterTypeData[] GetLanguageMappedParametersForLNs(IPCMNavigatorStructureObject nso, out string paramResDir);
    }
}
