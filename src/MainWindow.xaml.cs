/*
 * Runs a serial terminal window. The Open button builds a SerialPort from the combo box choices
 * and passes it to the view model, which answers by setting ConnectionState. The PropertyChanged
 * handler carries out that request (open, close or a console command) and then sets the state back
 * to IDLE. Incoming text is appended to TerminalText. Console messages reach the screen through a
 * flag that a 100 ms timer polls. Closing the window closes the port and saves the settings.
 */
using EVTELIN.Terminal.Core;
using EVTELIN.Terminal.Modules;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using static EVTELIN.Terminal.Core.ComTerminalListViewModel;

namespace EVTELIN.Terminal
{
	/// <summary>
	/// The window, and the part of the program that acts on the view model's ConnectionState
	/// requests and shows its console messages.
	/// </summary>
	public partial class MainWindow : Window
	{
		private readonly ComTerminalListViewModel viewModel = new ComTerminalListViewModel();
		/// <summary>
		/// Polls MainConsoleMessage.IsReady, so a message written by either this window or the view
		/// model appears at most about 100 ms later.
		/// </summary>
		private readonly DispatcherTimer messageTimer = new DispatcherTimer();

		public MainWindow()
		{
			InitializeComponent();
			// The port list is read once, here, so a port attached after start-up does not appear
			// in it.
			this.PortNames.ItemsSource = SerialPort.GetPortNames();
			this.viewModel.PropertyChanged += ViewModel_PropertyChanged;
			this.DataContext = this.viewModel;

			this.messageTimer.Interval = TimeSpan.FromMilliseconds(100);
			this.messageTimer.Tick += MessageTimer_Tick;
			this.messageTimer.Start();
		}

		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// IDLE needs no action, so the reset at the end of this handler does nothing if it
			// comes back through here.
			if ((e.PropertyName != "ConnectionState") || (this.viewModel.ConnectionState == ComPortConnectionState.IDLE))
			{
				return;
			}
			if (this.viewModel.ConnectionState == ComPortConnectionState.ComOpen)
			{
				try
				{
					// If Open throws, for example because the port is busy, the error goes to the
					// console and ComPortIsOpen is not set, so the view model keeps treating the
					// port as closed.
					this.viewModel.MainComPort.DataReceived += ComPort_DataReceived;
					this.viewModel.MainComPort.Open();
					this.viewModel.ComPortIsOpen = true;
				}
				catch (Exception ex)
				{
					ShowConsoleMessage(MessageType.ERROR, ex.Message);
				}
			}
			else if (this.viewModel.ConnectionState == ComPortConnectionState.ComClose)
			{
				this.viewModel.MainComPort.Close();
				this.viewModel.ComPortIsOpen = false;
			}
			else if (this.viewModel.ConnectionState == ComPortConnectionState.ConsoleCommandReceived)
			{
				// MainConsoleCommand was set by the view model when it parsed the console input,
				// just before it raised ConsoleCommandReceived.
				RunConsoleCommand(this.viewModel.MainConsoleCommand);
			}
			// Back to IDLE, so that a repeated command or request changes the state again.
			this.viewModel.ConnectionState = ComPortConnectionState.IDLE;
		}

		/// <summary>
		/// Any command value without a branch here, such as ConsoleCommandNull, passes through with
		/// no effect.
		/// </summary>
		private void RunConsoleCommand(ConsoleCommand command)
		{
			if (command == ConsoleCommand.ConsoleResetPlotter)
			{
				ResetPlotter();
				ShowConsoleMessage(MessageType.SUCCESS, "Plotter reset!");
			}
			else if (command == ConsoleCommand.ConsoleResetTerminal)
			{
				this.viewModel.TerminalText = string.Empty;
				ShowConsoleMessage(MessageType.SUCCESS, "Terminal reset!");
			}
			else if (command == ConsoleCommand.ConsoleResetAll)
			{
				ResetPlotter();
				this.viewModel.TerminalText = string.Empty;
				ShowConsoleMessage(MessageType.SUCCESS, "Plotter and terminal reset!");
			}
			else if (command == ConsoleCommand.ConsoleResetHelp)
			{
				ShowConsoleMessage(MessageType.INFO, "reset -p: plotter, reset -t: terminal, reset -a: all, reset -h: this help");
			}
			else if (command == ConsoleCommand.ConsoleConfigHelp)
			{
				ShowConsoleMessage(MessageType.INFO, "config -mpc N: max points count N, config -h: this help");
			}
		}

		private void ResetPlotter()
		{
			// A fresh array of eight elements, one per channel 0 to 7, drops every point collected
			// so far.
			this.viewModel.PointsChannel = new PointsCh[8];
			// Zero count, rate and time set each channel's monitor back to its empty display.
			this.viewModel.UpdateSeries0Statistics(0, 0, 0);
			this.viewModel.UpdateSeries1Statistics(0, 0, 0);
			this.viewModel.UpdateSeries2Statistics(0, 0, 0);
			this.viewModel.UpdateSeries3Statistics(0, 0, 0);
			this.viewModel.UpdateSeries4Statistics(0, 0, 0);
			this.viewModel.UpdateSeries5Statistics(0, 0, 0);
			this.viewModel.UpdateSeries6Statistics(0, 0, 0);
			this.viewModel.UpdateSeries7Statistics(0, 0, 0);
		}

		/// <summary>
		/// Changes the view model's message in place, as the view model itself does.
		/// </summary>
		private void ShowConsoleMessage(MessageType type, string message)
		{
			// Nothing is drawn here; the timer tick copies the text, and if several messages are
			// set between two ticks only the last one is shown.
			this.viewModel.MainConsoleMessage.Message = message;
			this.viewModel.MainConsoleMessage.Type = type;
			this.viewModel.MainConsoleMessage.IsReady = true;
		}

		private void MessageTimer_Tick(object sender, EventArgs e)
		{
			if (this.viewModel.MainConsoleMessage.IsReady)
			{
				this.ConsoleMessage.Text = this.viewModel.MainConsoleMessage.Message;
				this.viewModel.MainConsoleMessage.IsReady = false;
			}
		}

		/// <summary>
		/// Runs on the port's thread: the text is handed to the window's thread.
		/// </summary>
		private void ComPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			// ReadExisting returns whatever is buffered, which can be part of a line. It is read
			// here so that the closure carries this chunk.
			string data = ((SerialPort)sender).ReadExisting();
			// BeginInvoke queues the update without blocking the port's thread, and queued chunks
			// are appended in the order they arrive.
			this.Dispatcher.BeginInvoke(new Action(() =>
			{
				this.viewModel.ComPortReceivedData = data;
				this.viewModel.TerminalText += data;
			}));
		}

		/// <summary>
		/// Needs a selected ComboBoxItem whose Content is a string; with no selection the cast
		/// fails.
		/// </summary>
		private static string SelectedText(ComboBox comboBox)
		{
			return (string)((ComboBoxItem)comboBox.SelectedItem).Content;
		}

		private void OpenButton_Click(object sender, RoutedEventArgs e)
		{
			// With no port chosen, null is passed on, and the view model ignores it.
			SerialPort serialPort = null;
			if (null != this.PortNames.SelectedItem)
			{
				// Each item's text must match its target, for example "None" gives Parity.None and
				// "One" gives StopBits.One, or the parse throws.
				serialPort = new SerialPort((string)this.PortNames.SelectedItem, int.Parse(SelectedText(this.BaudRates)),
					Enum.Parse<Parity>(SelectedText(this.Parities)), int.Parse(SelectedText(this.DataBits)),
					Enum.Parse<StopBits>(SelectedText(this.StopBitsList)));
			}
			this.viewModel.ComPortOpen(serialPort);
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			this.viewModel.ComPortClose();
		}

		private void FontSizes_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (null != this.FontSizes.SelectedItem)
			{
				// The invariant culture makes "12.5" mean 12.5 whatever the user's decimal
				// separator is.
				this.viewModel.MonitorFontSize = double.Parse(SelectedText(this.FontSizes), CultureInfo.InvariantCulture);
			}
		}

		private void Channel_Click(object sender, RoutedEventArgs e)
		{
			CheckBox checkBox = (CheckBox)sender;
			// The check box Tag holds the channel index as text, for example "5" for channel 5. An
			// indeterminate state counts as false.
			this.viewModel.ChannelEnableConfig(int.Parse((string)checkBox.Tag), checkBox.IsChecked == true);
		}

		private void Terminal_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (this.viewModel.AllowAutoScroll)
			{
				this.TerminalView.ScrollToEnd();
			}
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// ComPortClose only requests the close through ConnectionState; the handler above does
			// the actual Close, and with no open port the request is ignored.
			this.viewModel.ComPortClose();
			this.viewModel.SaveConfiguration();
		}
	}
}
