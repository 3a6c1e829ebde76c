/*
 * Terminal display modes; characters are the only mode defined.
 */
namespace EVTELIN.Terminal.Modules
{
	public enum ComTerminalDisplayMode
	{
		Char,
	}
}
