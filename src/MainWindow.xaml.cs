using EVTELIN.Terminal.Core;
using System.Windows;

namespace EVTELIN.Terminal
{
	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			InitializeComponent();
			this.DataContext = new ComTerminalListViewModel();
		}
	}
}
