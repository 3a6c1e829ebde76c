using System.Windows;

namespace EVTELIN.Terminal
{
	public partial class App : Application
	{
	}
}
