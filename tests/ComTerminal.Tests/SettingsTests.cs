/*
 * Tests the settings kept in System/app.cfg under the test output folder. Saved values come back
 * in a new view model. A missing or broken file gives the defaults and is rewritten complete. The
 * constructor and Dispose delete the file, so no test sees another's settings.
 */
using EVTELIN.Terminal.Core;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using Xunit;

namespace ComTerminal.Tests
{
	/// <summary>
	/// Each test starts and ends without a settings file, so that later view models get the defaults.
	/// </summary>
	public class SettingsTests : IDisposable
	{
		/// <summary>
		/// This is the file the view model reads on construction and writes in SaveConfiguration,
		/// as these tests show.
		/// </summary>
		private readonly string configFile = AppDomain.CurrentDomain.BaseDirectory + "/System/app.cfg";

		public SettingsTests()
		{
			File.Delete(this.configFile);
		}

		public void Dispose()
		{
			// File.Delete does nothing when the file is absent, but its folder must exist. Every
			// test ends with a view model that has written the file.
			File.Delete(this.configFile);
		}

		private void AssertDefaultsAndCompleteFile(ComTerminalListViewModel viewModel)
		{
			Assert.True(viewModel.AllowAutoScroll);
			Assert.Equal(3, viewModel.MonitorFontSizeSelectedIndex);
			Assert.True(viewModel.EnableChannel0);
			Assert.False(viewModel.EnableChannel7);
			Assert.Equal(4, viewModel.IndexOfComPortBaudRate);
			// A complete file has 27 top-level keys, one per saved setting.
			Assert.Equal(27, JObject.Parse(File.ReadAllText(this.configFile)).Count);
		}

		[Fact]
		public void SavedSettingsComeBackInANewViewModel()
		{
			ComTerminalListViewModel viewModel = new ComTerminalListViewModel();
			viewModel.AllowAutoScroll = false;
			viewModel.MonitorBackground = "112233";
			viewModel.MonitorFontSizeSelectedIndex = 1;
			viewModel.ChannelEnableConfig(7, true);
			viewModel.AxisYAdditionalGridEnabled = true;
			viewModel.YScaleSelectedIndex = 2;
			viewModel.IsAnnotationMaximumShowEnable = false;
			viewModel.IsCursorsHorizontalEnable = true;
			viewModel.IndexOfComPortStopBits = 1;
			viewModel.SaveConfiguration();

			ComTerminalListViewModel loaded = new ComTerminalListViewModel();

			Assert.False(loaded.AllowAutoScroll);
			Assert.Equal("112233", loaded.MonitorBackground);
			Assert.Equal(1, loaded.MonitorFontSizeSelectedIndex);
			Assert.True(loaded.EnableChannel7);
			Assert.True(loaded.AxisYAdditionalGridEnabled);
			Assert.Equal(2, loaded.YScaleSelectedIndex);
			Assert.False(loaded.IsAnnotationMaximumShowEnable);
			Assert.True(loaded.IsCursorsHorizontalEnable);
			Assert.Equal(1, loaded.IndexOfComPortStopBits);
		}

		[Fact]
		public void MissingFileGivesTheDefaultsAndACompleteFile()
		{
			AssertDefaultsAndCompleteFile(new ComTerminalListViewModel());

			// Deleting the whole System folder checks that the view model recreates it as well as
			// the file.
			Directory.Delete(Path.GetDirectoryName(this.configFile), true);
			AssertDefaultsAndCompleteFile(new ComTerminalListViewModel());
		}

		[Fact]
		public void BrokenFileGivesTheDefaultsAndACompleteFile()
		{
			// A file with only three keys is not taken as valid: AllowAutoScroll stays true
			// despite the false here, and the file is rewritten with all 27 keys.
			File.WriteAllText(this.configFile, "{ \"AllowAutoscroll\": false, \"FontSizePos\": 0, \"Background\": \"ffffff\" }");

			AssertDefaultsAndCompleteFile(new ComTerminalListViewModel());
		}
	}
}
