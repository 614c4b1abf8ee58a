// Stand-in for the IMAPI2 interop's event provider (it joins a COM writer's connection point to .NET events).
// The stand-in writer (MsftDiscFormat2DataClass) raises its Update event itself, so this provider only keeps
// the handlers of the event interface.
namespace IMAPI2.Interop {
	public sealed class DiscFormat2Data_EventsProvider : DiscFormat2Data_Events {
		public event DiscFormat2Data_EventsHandler Update;
	}
}
