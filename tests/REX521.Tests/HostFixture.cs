using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.Host;
using REX521Type = DRAVEVIO.PCM.ObjectTypes.FI.REX521;
using DRAVEVIO.PCM.SCLHandlerCommon;

namespace REX521.Tests
{
	/// <summary>
	/// The object as stubs/PCMHost makes it: kernel with the three tools, the REX521 type registered,
	/// a communication object (ProtocolName, IP) at the root and one IED of the type under it.
	/// </summary>
	public class HostFixture
	{
		public readonly PCMKernel Kernel;
		public readonly REX521Type ObjectType = new REX521Type();
		public readonly PCMNavigatorStructureObject Parent;
		public readonly PCMNavigatorStructureObject Ied;

		public HostFixture(string product = "PCM600", DataStructureType structure = DataStructureType.FIProtection, string protocol = "Spa")
		{
			Kernel = new PCMKernel(product, Path.Combine(Path.GetTempPath(), "rex521-host-" + Guid.NewGuid().ToString("N")));
			((PCMNavigator)Kernel.Navigator).SetActiveStructure(structure);
			Kernel.RegisterTool("SCLImport", new SCLImport());
			Kernel.RegisterTool("SCLHandler", new SCLHandler());
			Kernel.RegisterTool("UMS", new PCMUserManagement(new CultureInfo("en-US")));
			Kernel.RegisterObjectType(ObjectType);
			Parent = Kernel.CreateObject(null, DataStructureObjectType.SerialSupportCard, null, protocol + " Subnetwork");
			Parent.Dso.CreatePropertySpec(new PropertySpec("ProtocolName", typeof(string)), DataStructureObject.GeneralTable, protocol);
			Parent.Dso.CreatePropertySpec(new PropertySpec("IP", typeof(string)), DataStructureObject.GeneralTable, "127.0.0.1");
			Ied = Kernel.CreateObject(Parent, DataStructureObjectType.IED, ObjectType, ObjectType.Name);
		}

		public object this[string name]
		{
			get { return Ied.Dso.GetPropertyValue(name); }
			set { Ied.Dso.SetPropertyValue(name, value); }
		}

		/// <summary>
		/// The host's output pane from line number from on.
		/// </summary>
		public static string Lines(int from)
		{
			return string.Join("\n", PCMOutputWindow.Current.Lines.Skip(from));
		}

		/// <summary>
		/// A logical device under the IED, as the SCL import makes one.
		/// </summary>
		public PCMNavigatorStructureObject AddChild(string functionID, string functionRevision)
		{
			PCMNavigatorStructureObject child = Kernel.CreateObject(Ied, DataStructureObjectType.LogicalDevice, null, functionID + "_" + functionRevision);
			child.Dso.CreatePropertySpec(new PropertySpec("FunctionID", typeof(string)), DataStructureObject.GeneralTable, functionID);
			child.Dso.CreatePropertySpec(new PropertySpec("FunctionRevision", typeof(string)), DataStructureObject.GeneralTable, functionRevision);
			return child;
		}
	}
}
