// Stand-ins for the FI tool dispatchers that the object type hands to the host. Not the tools.
using DRAVEVIO.PCM.PCMInterfaces.Tools;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;

namespace ParameterDispatcher
{
    public class ParameterDispatcher : IPCMParameterDispatcher
    {
    }
}

namespace DRCON
{
    public class DRCommDispatcherMedrec16 : IPCMDRDispatcher
    {
    }
}

namespace DRAVEVIO.FI.SignalMonitoringDispatcher
{
    public class SignalMonitoringDispatcher : IPCMSignalMonitoringDispatcher
    {
    }
}
