/*
 * Tests the console by writing ConsoleInputText and running EnterConsoleCommand, as pressing Enter
 * would. They then check the parsed command, the ConnectionState request, the message and the
 * input history. Reset and help commands are only handed on, while the max points change is done
 * by the view model itself. Commands that clear data or change the limit are refused while the
 * port is open.
 */
using EVTELIN.Terminal.Core;
using EVTELIN.Terminal.Modules;
using Xunit;
using static EVTELIN.Terminal.Core.ComTerminalListViewModel;

// The tests share System/app.cfg in the output folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ComTerminal.Tests
{
	public class ConsoleTests
	{
		private readonly ComTerminalListViewModel viewModel = new ComTerminalListViewModel();

		/// <summary>
		/// Clears nothing itself; the view model empties the input and stores the text in its
		/// history.
		/// </summary>
		private void Enter(string text)
		{
			this.viewModel.ConsoleInputText = text;
			this.viewModel.EnterConsoleCommand.Execute(null);
		}

		/// <summary>
		/// "reset-t" shows that the space before the flag is optional for reset commands.
		/// </summary>
		[Theory]
		[InlineData("reset -p", ConsoleCommand.ConsoleResetPlotter)]
		[InlineData("reset-t", ConsoleCommand.ConsoleResetTerminal)]
		[InlineData("reset -a", ConsoleCommand.ConsoleResetAll)]
		[InlineData("reset -h", ConsoleCommand.ConsoleResetHelp)]
		[InlineData("config -h", ConsoleCommand.ConsoleConfigHelp)]
		public void ResetAndHelpCommandsAreHandedOnThroughConnectionState(string text, ConsoleCommand expected)
		{
			Enter(text);

			Assert.Equal(expected, this.viewModel.MainConsoleCommand);
			Assert.Equal(ComPortConnectionState.ConsoleCommandReceived, this.viewModel.ConnectionState);
			Assert.Equal(string.Empty, this.viewModel.ConsoleInputText);
			Assert.Equal(new[] { text }, this.viewModel.ConsoleInputCommands);
		}

		[Fact]
		public void ConfigMaxPointsCountChangesTheLimitAndReportsSuccess()
		{
			// The message quotes both the old and the new limit: 2000000 before, 500000 after.
			Enter("config -mpc 500000");

			Assert.Equal(500000, this.viewModel.PointsCountMaxGlobal);
			Assert.Equal(MessageType.SUCCESS, this.viewModel.MainConsoleMessage.Type);
			Assert.True(this.viewModel.MainConsoleMessage.IsReady);
			Assert.Equal("Max Points Count successfully changed from 2000000 to 500000!", this.viewModel.MainConsoleMessage.Message);
		}

		[Fact]
		public void ConfigMaxPointsCountWithoutASeparateNumberReportsAFormatError()
		{
			// Without a space before the number the value is not read, so the limit stays 2000000.
			Enter("config-mpc500");

			Assert.Equal(2000000, this.viewModel.PointsCountMaxGlobal);
			Assert.Equal(MessageType.ERROR, this.viewModel.MainConsoleMessage.Type);
			Assert.Contains("format error", this.viewModel.MainConsoleMessage.Message);
		}

		[Theory]
		[InlineData("reset -p")]
		[InlineData("reset -a")]
		[InlineData("config -mpc 5")]
		public void CommandsThatClearDataOrChangeTheLimitAreRefusedWhilePortIsOpen(string text)
		{
			// Only the flag is set, with no real port; the refusal depends on this flag alone.
			this.viewModel.ComPortIsOpen = true;

			Enter(text);

			Assert.Equal(MessageType.ERROR, this.viewModel.MainConsoleMessage.Type);
			Assert.True(this.viewModel.MainConsoleMessage.IsReady);
			Assert.Contains("not available when COM port is open", this.viewModel.MainConsoleMessage.Message);
			// The refused command leaves ConsoleCommandNull and IDLE, so the window has nothing to
			// run.
			Assert.Equal(ConsoleCommand.ConsoleCommandNull, this.viewModel.MainConsoleCommand);
			Assert.Equal(ComPortConnectionState.IDLE, this.viewModel.ConnectionState);
			Assert.Equal(2000000, this.viewModel.PointsCountMaxGlobal);
		}

		[Fact]
		public void UnknownCommandReportsAnErrorAndIsKept()
		{
			// A rejected command is still kept in the history, unlike empty input.
			Enter("hello");

			Assert.Equal(MessageType.ERROR, this.viewModel.MainConsoleMessage.Type);
			Assert.Equal("\"hello\": Unknown command!", this.viewModel.MainConsoleMessage.Message);
			Assert.Equal(new[] { "hello" }, this.viewModel.ConsoleInputCommands);
			Assert.Equal(ComPortConnectionState.IDLE, this.viewModel.ConnectionState);
		}

		[Fact]
		public void EmptyInputIsIgnoredAndNotKept()
		{
			Enter(string.Empty);

			Assert.Empty(this.viewModel.ConsoleInputCommands);
			Assert.False(this.viewModel.MainConsoleMessage.IsReady);
		}

		[Fact]
		public void UpAndDownWalkTheHistoryAndStopAtItsEnds()
		{
			// Up starts at the newest entry and stops at the oldest. The first Down after the top
			// repeats "first" before moving on to "second", where it stops.
			Enter("first");
			Enter("second");

			this.viewModel.PressUpConsoleCommand.Execute(null);
			Assert.Equal("second", this.viewModel.ConsoleInputText);
			this.viewModel.PressUpConsoleCommand.Execute(null);
			Assert.Equal("first", this.viewModel.ConsoleInputText);
			this.viewModel.PressUpConsoleCommand.Execute(null);
			Assert.Equal("first", this.viewModel.ConsoleInputText);

			this.viewModel.PressDownConsoleCommand.Execute(null);
			Assert.Equal("first", this.viewModel.ConsoleInputText);
			this.viewModel.PressDownConsoleCommand.Execute(null);
			Assert.Equal("second", this.viewModel.ConsoleInputText);
			this.viewModel.PressDownConsoleCommand.Execute(null);
			Assert.Equal("second", this.viewModel.ConsoleInputText);
		}
	}
}
