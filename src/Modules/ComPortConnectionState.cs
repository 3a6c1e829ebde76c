/*
 * Requests passed from the view model to the window; IDLE means none.
 */
namespace EVTELIN.Terminal.Modules
{
	public enum ComPortConnectionState
	{
		IDLE,
		ComOpen,
		ComClose,
		ConsoleCommandReceived,
		ValueChanged,
	}
}
