/*
 * Tests the view model without a window or an opened port: panel toggles, COM port open and close
 * requests, channel enabling and the statistics text. Requests only show up as ConnectionState
 * values, because nothing here handles them.
 */
using EVTELIN.Terminal.Core;
using EVTELIN.Terminal.Modules;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using Xunit;

namespace ComTerminal.Tests
{
	public class ViewModelTests
	{
		private readonly ComTerminalListViewModel viewModel = new ComTerminalListViewModel();

		[Fact]
		public void PanelCommandsToggleAndEscapeClosesOnlyHelpAndConsole()
		{
			// After one toggle of each, both settings panels are closed; a further toggle reopens
			// the COM port panel.
			this.viewModel.OpenCloseComPortSettingsCommand.Execute(null);
			this.viewModel.OpenCloseTerminalSettingsCommand.Execute(null);
			Assert.False(this.viewModel.ComPortSettingsIsOpen);
			Assert.False(this.viewModel.TerminalSettingsIsOpen);
			this.viewModel.OpenCloseComPortSettingsCommand.Execute(null);
			Assert.True(this.viewModel.ComPortSettingsIsOpen);

			this.viewModel.OpenCloseConsoleCommand.Execute(null);
			// OpenHelp only opens, so running it twice leaves help open.
			this.viewModel.OpenHelpCommand.Execute(null);
			this.viewModel.OpenHelpCommand.Execute(null);
			Assert.True(this.viewModel.ConsoleIsOpen);
			Assert.True(this.viewModel.HelpIsOpen);

			// Escape closes the console and help but leaves the settings panels as they were.
			this.viewModel.EscapeCommand.Execute(null);
			Assert.False(this.viewModel.ConsoleIsOpen);
			Assert.False(this.viewModel.HelpIsOpen);
			Assert.True(this.viewModel.ComPortSettingsIsOpen);
			Assert.False(this.viewModel.TerminalSettingsIsOpen);

			this.viewModel.OpenCloseHelpCommand.Execute(null);
			Assert.True(this.viewModel.HelpIsOpen);
			this.viewModel.CloseHelpCommand.Execute(null);
			Assert.False(this.viewModel.HelpIsOpen);
		}

		[Fact]
		public void ComPortOpenRequestsOpeningAndComPortCloseRequestsClosing()
		{
			SerialPort port = new SerialPort("COM1");

			this.viewModel.ComPortOpen(port);

			Assert.Same(port, this.viewModel.MainComPort);
			// ValueInputBufferMax is copied from the port's ReadBufferSize when the open is
			// requested.
			Assert.Equal(port.ReadBufferSize, this.viewModel.ValueInputBufferMax);
			Assert.Equal(ComPortConnectionState.ComOpen, this.viewModel.ConnectionState);

			// Set by hand, as the window does after a successful Open; ComPortClose requests a
			// close only when this is true.
			this.viewModel.ComPortIsOpen = true;
			this.viewModel.ComPortClose();

			Assert.Equal(ComPortConnectionState.ComClose, this.viewModel.ConnectionState);
		}

		[Fact]
		public void ComPortRequestsAreIgnoredWithoutAPortOrInTheWrongState()
		{
			// A null port and a close with no open port are both ignored, and the state stays
			// IDLE.
			this.viewModel.ComPortOpen(null);
			this.viewModel.ComPortClose();
			Assert.Null(this.viewModel.MainComPort);
			Assert.Equal(ComPortConnectionState.IDLE, this.viewModel.ConnectionState);

			this.viewModel.ComPortIsOpen = true;
			// An open request while a port counts as open is refused, so MainComPort stays null.
			this.viewModel.ComPortOpen(new SerialPort("COM1"));
			Assert.Null(this.viewModel.MainComPort);
			Assert.Equal(ComPortConnectionState.IDLE, this.viewModel.ConnectionState);
		}

		[Fact]
		public void ChannelEnableConfigSetsTheChannelInRangeAndOnlyReportsOutOfRange()
		{
			this.viewModel.ChannelEnableConfig(5, true);

			Assert.True(this.viewModel.EnableChannel5);
			Assert.Equal(ComPortConnectionState.ValueChanged, this.viewModel.ConnectionState);

			ComTerminalListViewModel other = new ComTerminalListViewModel();
			// Index 8 is out of range: the state still becomes ValueChanged, but the channels keep
			// their defaults, 0 to 3 on and 4 to 7 off.
			other.ChannelEnableConfig(8, false);

			Assert.Equal(ComPortConnectionState.ValueChanged, other.ConnectionState);
			Assert.True(other.EnableChannel0 && other.EnableChannel3);
			Assert.False(other.EnableChannel4 || other.EnableChannel7);
		}

		[Fact]
		public void StatisticsShowKspsAboveOneThousandAndSplitTheTime()
		{
			// The invariant culture makes "." the decimal separator in "2.500 Ksps".
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			List<string> seenRates = new List<string>();
			// Records the rate as it is when each event fires. The last entry shows that
			// PointsMonitors0 is announced after its fields are set.
			this.viewModel.PropertyChanged += (sender, e) => seenRates.Add(e.PropertyName + " " + this.viewModel.PointsMonitors0.SampleRate);

			// The rate 2500 is above 1000, so it is shown as 2.500 Ksps. The time 83456789 is
			// split as microseconds: 1 min, 23 s, 456 ms, 789 µs.
			this.viewModel.UpdateSeries0Statistics(10, 2500, 83456789);

			Assert.Equal("PointsMonitors0 2.500 Ksps", seenRates[seenRates.Count - 1]);
			Assert.Equal("2.500 Ksps", this.viewModel.PointsMonitors0.SampleRate);
			Assert.Equal("01:23.456.789", this.viewModel.PointsMonitors0.Time);
			Assert.Equal(10, this.viewModel.PointsMonitors0.PointsCount);
			Assert.Equal("10", this.viewModel.PointsMonitors0.PointsCountString);
			// PointsMax follows the global limit, 2000000 by default.
			Assert.Equal(2000000, this.viewModel.PointsMonitors0.PointsMax);

			this.viewModel.UpdateSeries7Statistics(3, 1000, 1500);

			// A rate of exactly 1000 is not above 1000, so it stays in sps.
			Assert.Equal("1000.000 sps", this.viewModel.PointsMonitors7.SampleRate);
			Assert.Equal("00:00.001.500", this.viewModel.PointsMonitors7.Time);
			Assert.Equal(3, this.viewModel.PointsMonitors7.PointsCount);
			Assert.Equal("2.500 Ksps", this.viewModel.PointsMonitors0.SampleRate);

			// 3723000000 µs is 3723 s, shown as 62 minutes because minutes do not roll over into
			// hours. The value is also larger than int.MaxValue.
			this.viewModel.UpdateSeries1Statistics(3, 1000, 3723000000);

			Assert.Equal("62:03.000.000", this.viewModel.PointsMonitors1.Time);
		}
	}
}
