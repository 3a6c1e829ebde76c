/*
 * Holds the state behind a serial-port terminal and plotter window and exposes it as
 * change-notifying properties and commands for data binding. Every setter compares the new value
 * with the stored one and calls the inherited OnPropertyChanged only on a real change. Requests go
 * outward mostly through ConnectionState, which is set to ComOpen, ComClose,
 * ConsoleCommandReceived or ValueChanged, and through the shared MainConsoleMessage object, whose
 * IsReady flag marks a new message. The constructor loads a JSON settings file, falling back to
 * defaults, and then builds the eight channel slots and the console commands. Per-channel
 * statistics are rebuilt as fresh monitor objects on every update.
 */
using EVTELIN.Terminal.Modules;
using EVTELIN.Terminal.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;

namespace EVTELIN.Terminal.Core
{
	/// <summary>
	/// Keeps settings, panel flags, console history and per-channel display data in one object, and
	/// takes OnPropertyChanged from BaseViewModel. The public properties and ICommand members are
	/// what a view binds to.
	/// </summary>
	public class ComTerminalListViewModel : BaseViewModel
	{
		#region const

		/// <summary>
		/// Severity tag stored in MessageStruct.Type. In this class, EnterConsole assigns only
		/// ERROR and SUCCESS; WARNING, INFO and SIMPLE are not assigned anywhere here.
		/// </summary>
		public enum MessageType
		{
			ERROR, WARNING, INFO, SUCCESS, SIMPLE
		}

		/// <summary>
		/// Value type, so reading PointsChannel[i] into a local gives a copy. Changes only stick
		/// when they are written through the array element itself.
		/// </summary>
		public struct PointsCh
		{
			public Point[] Points;
			public int PointsCount;
		}

		/// <summary>
		/// Display snapshot for one channel that mixes raw numbers with preformatted text. Its
		/// members are plain auto-properties with no notifications, so a view sees new values only
		/// when the owning PointsMonitorsN property is raised again.
		/// </summary>
		public class PointsChMonitor
		{
			public int PointsCount { get; set; }
			public int PointsMax { get; set; }
			/// <summary>
			/// Filled with pointsNum.ToString() in the current culture, without digit grouping.
			/// </summary>
			public string PointsCountString { get; set; }
			/// <summary>
			/// Carries its unit inside the text, sps or Ksps, so a view can show it without further
			/// formatting.
			/// </summary>
			public string SampleRate { get; set; }
			/// <summary>
			/// Formatted as minutes:seconds.milliseconds.microseconds by the
			/// UpdateSeriesNStatistics methods.
			/// </summary>
			public string Time { get; set; }
		}

		/// <summary>
		/// Request codes that EnterConsole writes to MainConsoleCommand before it sets
		/// ConnectionState to ConsoleCommandReceived. ConsoleConfigMaxPointsCount is never assigned
		/// there, because "config -mpc" is handled in place. ConsoleCommandNull is only the initial
		/// value and nothing in this class sets it back.
		/// </summary>
		public enum ConsoleCommand
		{
			ConsoleCommandNull,
			ConsoleResetPlotter,
			ConsoleResetTerminal,
			ConsoleResetAll,
			ConsoleResetHelp,

			ConsoleConfigMaxPointsCount,
			ConsoleConfigHelp,
		}

		#endregion const

		#region Fields

		/// <summary>
		/// Mutable class shared by reference. EnterConsole changes its properties in place instead
		/// of assigning a new instance, so the MainConsoleMessage setter does not fire for those
		/// changes. IsReady set to true marks a filled message, and nothing in this class clears
		/// it.
		/// </summary>
		public class MessageStruct
		{
			public MessageType Type { get; set; }

			public bool IsReady { get; set; }

			public string Message { get; set; }
		}

		protected string mConsoleInputText;

		/// <summary>
		/// Assigned by ComPortOpen from the caller's port. This class only reads its ReadBufferSize
		/// and never opens or closes the port.
		/// </summary>
		private SerialPort mainComPort;
		/// <summary>
		/// Nothing in this class sets ComPortIsOpen. ComPortOpen, ComPortClose and the
		/// plotter-reset, reset-all and max-points console commands read it as a guard.
		/// </summary>
		private bool comPortIsOpen = false;
		/// <summary>
		/// Relative to the application base directory. LoadDefaults creates the System folder if it
		/// is missing.
		/// </summary>
		private String ConfigurationFilePath = AppDomain.CurrentDomain.BaseDirectory + "/System/app.cfg";

		private string comPortReceivedData;
		private bool newDataAvailable = false;
		private MessageStruct mainConsoleMessage;
		/// <summary>
		/// Both settings panels start open, while the console, message and help panels start
		/// closed. None of these panel flags is saved.
		/// </summary>
		private bool comPortSettingsIsOpen = true;
		private bool terminalSettingsIsOpen = true;
		private bool consoleIsOpen = false;
		private bool messageIsOpen = false;
		private bool helpIsOpen = false;
		/// <summary>
		/// Starts at IDLE. The setter skips equal values, so assigning the state it already holds
		/// raises no notification.
		/// </summary>
		private ComPortConnectionState connectionState = ComPortConnectionState.IDLE;
		private bool allowAutoScroll = true;
		private bool allowLineFeed = false;

		/// <summary>
		/// Colour text is kept exactly as given. LoadDefaults writes the same background string,
		/// while the foreground is never saved or loaded.
		/// </summary>
		private string monitorBackground = "000000";
		private string monitorForeground = "00c541";
		/// <summary>
		/// MonitorFontSize and its selected index are separate fields that nothing here keeps in
		/// step. Only the index is persisted, as FontSizePos.
		/// </summary>
		private double monitorFontSize = 20;
		private int monitorFontSizeSelectedIndex = 3;
		/// <summary>
		/// Stays at 0 until ComPortOpen copies the port's ReadBufferSize into it.
		/// </summary>
		private int valueInputBufferMax;

		/// <summary>
		/// The three HexSend flags are kept only in memory and are not written to the settings
		/// file.
		/// </summary>
		private bool hexSend1 = false;
		private bool hexSend2 = false;
		private bool hexSend3 = false;

		private ComTerminalDisplayMode monitorDisplayMode = ComTerminalDisplayMode.Char;
		private double bufferUsageNow = 0;

		/// <summary>
		/// Channels 0 to 3 start enabled and 4 to 7 start disabled, matching LoadDefaults.
		/// ChannelEnableConfig and the settings file change them.
		/// </summary>
		private bool enableChannel0 = true;
		private bool enableChannel1 = true;
		private bool enableChannel2 = true;
		private bool enableChannel3 = true;
		private bool enableChannel4 = false;
		private bool enableChannel5 = false;
		private bool enableChannel6 = false;
		private bool enableChannel7 = false;

		private String monitorText;
		private String textHTML;
		private String terminalText;

		private bool axisXMainGridEnabled = true;
		private bool axisXAdditionalGridEnabled = false;
		private bool axisYMainGridEnabled = true;
		private bool axisYAdditionalGridEnabled = false;

		/// <summary>
		/// The scale values and their selected indices are independent fields. Only
		/// XScaleSelectedIndex and YScaleSelectedIndex are persisted.
		/// </summary>
		private double plotterXScale = 100000;
		private double plotterYScale = 100;

		private int xScaleSelectedIndex = 6;
		private int yScaleSelectedIndex = 6;

		/// <summary>
		/// The constructor sizes this array to eight slots, one per channel from 0 to 7.
		/// </summary>
		private PointsCh[] pointsChannel;
		private PointsChMonitor[] pointsMonitors;
		/// <summary>
		/// Each of these is replaced by a new object on every matching UpdateSeriesNStatistics
		/// call, so any reference held to an old instance stops tracking updates.
		/// </summary>
		private PointsChMonitor pointsMonitors0, pointsMonitors1, pointsMonitors2, pointsMonitors3, pointsMonitors4, pointsMonitors5, pointsMonitors6, pointsMonitors7;

		private bool isMonitoringEnable = false;

		/// <summary>
		/// Upper point limit that is copied into every PointsChMonitor.PointsMax. In this class
		/// only the "config -mpc" console command changes it, and it is not written to the settings
		/// file, so every start begins at 2000000.
		/// </summary>
		private int pointsCountMaxGlobal = 2000000;
		private Canvas expChartArea;

		private bool isAnnotationSampleRateShowEnable = true;
		private bool isAnnotationMinimumShowEnable = true;
		private bool isAnnotationMaximumShowEnable = true;
		private bool isAnnotationTimeSpanShowEnable = true;

		private string verticalCursorPositionA;
		private string verticalCursorPositionB;
		private string verticalCursorDelta;
		private string verticalCursorDeltaTimeSpan;
		private string verticalCursorFreq;

		private double annotationVerticalScale = 100;
		private double annotationVerticalOffset = 0;

		private double annotationHorizontalScale = 100000;
		private double annotationHorizontalOffset = 0;

		private double annotationSampleRate = 0;
		private double annotationMinimum = 0;
		private double annotationMaximum = 0;

		private bool isCursorsVerticalEnable = false;
		private bool isCursorsHorizontalEnable = false;

		private string horizontalCursorPositionA;
		private string horizontalCursorPositionB;
		private string horizontalCursorDelta;

		private string textValueRAM;
		/// <summary>
		/// The default 16777216 is 2^24. This value is not persisted.
		/// </summary>
		private int valueCircularBufferMax = 16777216;
		private double valueCPU = 0;
		private double valueCircularBuffer = 0;
		private double valueInputBuffer = 0;
		private string bufferUsageNowStr = "0";

		/// <summary>
		/// Selection indices, not the port values themselves. The defaults 4, 3, 0 and 0 are
		/// repeated in LoadDefaults, so changing them means editing both places.
		/// </summary>
		private int indexOfComPortBaudRate = 4;
		private int indexOfComPortDataBits = 3;
		private int indexOfComPortParity = 0;
		private int indexOfComPortStopBits = 0;

		private bool aboutIsOpen = false;
		private bool mainInterfaceHelpIsOpen = false;
		private bool comPortHelpIsOpen = false;
		private bool terminalHelpIsOpen = false;
		private bool plotterHelpIsOpen = false;
		private bool consoleHelpIsOpen = false;
		private bool anythingIsOpen = false;

		private ConsoleCommand mainConsoleCommand = ConsoleCommand.ConsoleCommandNull;

		#endregion Fields

		#region Public properties

		/// <summary>
		/// object.Equals compares SerialPort references here, so only a different port instance
		/// raises a change.
		/// </summary>
		public SerialPort MainComPort
		{
			get
			{
				return this.mainComPort;
			}
			set
			{
				if (object.Equals(this.mainComPort, value))
				{
					return;
				}
				this.mainComPort = value;
				this.OnPropertyChanged("MainComPort");
			}
		}

		public bool ComPortIsOpen
		{
			get
			{
				return this.comPortIsOpen;
			}
			set
			{
				if (this.comPortIsOpen == value)
				{
					return;
				}
				this.comPortIsOpen = value;
				this.OnPropertyChanged("ComPortIsOpen");
			}
		}

		/// <summary>
		/// The comparison is ordinal. Any character or case difference raises a change, and going
		/// from null to an empty string also counts as one.
		/// </summary>
		public string ComPortReceivedData
		{
			get
			{
				return this.comPortReceivedData;
			}
			set
			{
				if (string.Equals(this.comPortReceivedData, value, StringComparison.Ordinal))
				{
					return;
				}
				this.comPortReceivedData = value;
				this.OnPropertyChanged("ComPortReceivedData");
			}
		}

		public bool NewDataAvailable
		{
			get
			{
				return this.newDataAvailable;
			}
			set
			{
				if (this.newDataAvailable == value)
				{
					return;
				}
				this.newDataAvailable = value;
				this.OnPropertyChanged("NewDataAvailable");
			}
		}

		/// <summary>
		/// Toggled by OpenCloseComPortSettings. The value is not saved.
		/// </summary>
		public bool ComPortSettingsIsOpen
		{
			get
			{
				return this.comPortSettingsIsOpen;
			}
			set
			{
				if (this.comPortSettingsIsOpen == value)
				{
					return;
				}
				this.comPortSettingsIsOpen = value;
				this.OnPropertyChanged("ComPortSettingsIsOpen");
			}
		}

		public bool TerminalSettingsIsOpen
		{
			get
			{
				return this.terminalSettingsIsOpen;
			}
			set
			{
				if (this.terminalSettingsIsOpen == value)
				{
					return;
				}
				this.terminalSettingsIsOpen = value;
				this.OnPropertyChanged("TerminalSettingsIsOpen");
			}
		}

		/// <summary>
		/// Toggled by OpenCloseConsole and forced to false by Escape.
		/// </summary>
		public bool ConsoleIsOpen
		{
			get
			{
				return this.consoleIsOpen;
			}
			set
			{
				if (this.consoleIsOpen == value)
				{
					return;
				}
				this.consoleIsOpen = value;
				this.OnPropertyChanged("ConsoleIsOpen");
			}
		}

		public bool MessageIsOpen
		{
			get
			{
				return this.messageIsOpen;
			}
			set
			{
				if (this.messageIsOpen == value)
				{
					return;
				}
				this.messageIsOpen = value;
				this.OnPropertyChanged("MessageIsOpen");
			}
		}

		/// <summary>
		/// Written by OpenHelp, CloseHelp, OpenCloseHelp and Escape.
		/// </summary>
		public bool HelpIsOpen
		{
			get
			{
				return this.helpIsOpen;
			}
			set
			{
				if (this.helpIsOpen == value)
				{
					return;
				}
				this.helpIsOpen = value;
				this.OnPropertyChanged("HelpIsOpen");
			}
		}

		/// <summary>
		/// Changing properties of the current instance bypasses this setter entirely. Only
		/// assigning a different object raises MainConsoleMessage.
		/// </summary>
		public MessageStruct MainConsoleMessage
		{
			get
			{
				return this.mainConsoleMessage;
			}
			set
			{
				if (object.Equals(this.mainConsoleMessage, value))
				{
					return;
				}
				this.mainConsoleMessage = value;
				this.OnPropertyChanged("MainConsoleMessage");
			}
		}

		/// <summary>
		/// Used as a signal channel: EnterConsole, ComPortOpen, ComPortClose and
		/// ChannelEnableConfig all write it. A listener sees only writes that differ from the
		/// current value.
		/// </summary>
		public ComPortConnectionState ConnectionState
		{
			get
			{
				return this.connectionState;
			}
			set
			{
				if (this.connectionState == value)
				{
					return;
				}
				this.connectionState = value;
				this.OnPropertyChanged("ConnectionState");
			}
		}

		/// <summary>
		/// Persisted under the key "AllowAutoscroll", with a lower-case s.
		/// </summary>
		public bool AllowAutoScroll
		{
			get
			{
				return this.allowAutoScroll;
			}
			set
			{
				if (this.allowAutoScroll == value)
				{
					return;
				}
				this.allowAutoScroll = value;
				this.OnPropertyChanged("AllowAutoScroll");
			}
		}

		public bool AllowLineFeed
		{
			get
			{
				return this.allowLineFeed;
			}
			set
			{
				if (this.allowLineFeed == value)
				{
					return;
				}
				this.allowLineFeed = value;
				this.OnPropertyChanged("AllowLineFeed");
			}
		}

		/// <summary>
		/// Persisted under "Background". The comparison is ordinal, so "ABCDEF" and "abcdef" count
		/// as different values and the change is raised.
		/// </summary>
		public string MonitorBackground
		{
			get
			{
				return this.monitorBackground;
			}
			set
			{
				if (String.Equals(this.monitorBackground, value, StringComparison.Ordinal))
				{
					return;
				}
				this.monitorBackground = value;
				this.OnPropertyChanged("MonitorBackground");
			}
		}

		public string MonitorForeground
		{
			get
			{
				return this.monitorForeground;
			}
			set
			{
				if (String.Equals(this.monitorForeground, value, StringComparison.Ordinal))
				{
					return;
				}
				this.monitorForeground = value;
				this.OnPropertyChanged("MonitorForeground");
			}
		}

		/// <summary>
		/// The double is compared with ==. NaN never equals itself, so setting NaN raises a change
		/// every time.
		/// </summary>
		public double MonitorFontSize
		{
			get
			{
				return this.monitorFontSize;
			}
			set
			{
				if (this.monitorFontSize == value)
				{
					return;
				}
				this.monitorFontSize = value;
				this.OnPropertyChanged("MonitorFontSize");
			}
		}

		/// <summary>
		/// Saved as FontSizePos. It defaults to 3 in both the field initialiser and LoadDefaults.
		/// </summary>
		public int MonitorFontSizeSelectedIndex
		{
			get
			{
				return this.monitorFontSizeSelectedIndex;
			}
			set
			{
				if (this.monitorFontSizeSelectedIndex == value)
				{
					return;
				}
				this.monitorFontSizeSelectedIndex = value;
				this.OnPropertyChanged("MonitorFontSizeSelectedIndex");
			}
		}

		public bool HexSend1
		{
			get
			{
				return this.hexSend1;
			}
			set
			{
				if (this.hexSend1 == value)
				{
					return;
				}
				this.hexSend1 = value;
				this.OnPropertyChanged("HexSend1");
			}
		}

		public bool HexSend2
		{
			get
			{
				return this.hexSend2;
			}
			set
			{
				if (this.hexSend2 == value)
				{
					return;
				}
				this.hexSend2 = value;
				this.OnPropertyChanged("HexSend2");
			}
		}

		public bool HexSend3
		{
			get
			{
				return this.hexSend3;
			}
			set
			{
				if (this.hexSend3 == value)
				{
					return;
				}
				this.hexSend3 = value;
				this.OnPropertyChanged("HexSend3");
			}
		}

		public String MonitorText
		{
			get
			{
				return this.monitorText;
			}
			set
			{
				if (String.Equals(this.monitorText, value, StringComparison.Ordinal))
				{
					return;
				}
				this.monitorText = value;
				this.OnPropertyChanged("MonitorText");
			}
		}

		public String TextHTML
		{
			get
			{
				return this.textHTML;
			}
			set
			{
				if (String.Equals(this.textHTML, value, StringComparison.Ordinal))
				{
					return;
				}
				this.textHTML = value;
				this.OnPropertyChanged("TextHTML");
			}
		}

		public String TerminalText
		{
			get
			{
				return this.terminalText;
			}
			set
			{
				if (String.Equals(this.terminalText, value, StringComparison.Ordinal))
				{
					return;
				}
				this.terminalText = value;
				this.OnPropertyChanged("TerminalText");
			}
		}

		/// <summary>
		/// Starts as Char and is not saved.
		/// </summary>
		public ComTerminalDisplayMode MonitorDisplayMode
		{
			get
			{
				return this.monitorDisplayMode;
			}
			set
			{
				if (this.monitorDisplayMode == value)
				{
					return;
				}
				this.monitorDisplayMode = value;
				this.OnPropertyChanged("MonitorDisplayMode");
			}
		}

		public double BufferUsageNow
		{
			get
			{
				return this.bufferUsageNow;
			}
			set
			{
				if (this.bufferUsageNow == value)
				{
					return;
				}
				this.bufferUsageNow = value;
				this.OnPropertyChanged("BufferUsageNow");
			}
		}

		public string BufferUsageNowStr
		{
			get
			{
				return this.bufferUsageNowStr;
			}
			set
			{
				if (String.Equals(this.bufferUsageNowStr, value, StringComparison.Ordinal))
				{
					return;
				}
				this.bufferUsageNowStr = value;
				this.OnPropertyChanged("BufferUsageNowStr");
			}
		}

		/// <summary>
		/// Each EnableChannelN setter only records the flag. ChannelEnableConfig is the path that
		/// also sets ConnectionState to ValueChanged.
		/// </summary>
		public bool EnableChannel0
		{
			get
			{
				return this.enableChannel0;
			}
			set
			{
				if (this.enableChannel0 == value)
				{
					return;
				}
				this.enableChannel0 = value;
				this.OnPropertyChanged("EnableChannel0");
			}
		}

		public bool EnableChannel1
		{
			get
			{
				return this.enableChannel1;
			}
			set
			{
				if (this.enableChannel1 == value)
				{
					return;
				}
				this.enableChannel1 = value;
				this.OnPropertyChanged("EnableChannel1");
			}
		}

		public bool EnableChannel2
		{
			get
			{
				return this.enableChannel2;
			}
			set
			{
				if (this.enableChannel2 == value)
				{
					return;
				}
				this.enableChannel2 = value;
				this.OnPropertyChanged("EnableChannel2");
			}
		}

		public bool EnableChannel3
		{
			get
			{
				return this.enableChannel3;
			}
			set
			{
				if (this.enableChannel3 == value)
				{
					return;
				}
				this.enableChannel3 = value;
				this.OnPropertyChanged("EnableChannel3");
			}
		}

		public bool EnableChannel4
		{
			get
			{
				return this.enableChannel4;
			}
			set
			{
				if (this.enableChannel4 == value)
				{
					return;
				}
				this.enableChannel4 = value;
				this.OnPropertyChanged("EnableChannel4");
			}
		}

		public bool EnableChannel5
		{
			get
			{
				return this.enableChannel5;
			}
			set
			{
				if (this.enableChannel5 == value)
				{
					return;
				}
				this.enableChannel5 = value;
				this.OnPropertyChanged("EnableChannel5");
			}
		}

		public bool EnableChannel6
		{
			get
			{
				return this.enableChannel6;
			}
			set
			{
				if (this.enableChannel6 == value)
				{
					return;
				}
				this.enableChannel6 = value;
				this.OnPropertyChanged("EnableChannel6");
			}
		}

		public bool EnableChannel7
		{
			get
			{
				return this.enableChannel7;
			}
			set
			{
				if (this.enableChannel7 == value)
				{
					return;
				}
				this.enableChannel7 = value;
				this.OnPropertyChanged("EnableChannel7");
			}
		}

		public bool AxisXMainGridEnabled
		{
			get
			{
				return this.axisXMainGridEnabled;
			}
			set
			{
				if (this.axisXMainGridEnabled == value)
				{
					return;
				}
				this.axisXMainGridEnabled = value;
				this.OnPropertyChanged("AxisXMainGridEnabled");
			}
		}

		public bool AxisXAdditionalGridEnabled
		{
			get
			{
				return this.axisXAdditionalGridEnabled;
			}
			set
			{
				if (this.axisXAdditionalGridEnabled == value)
				{
					return;
				}
				this.axisXAdditionalGridEnabled = value;
				this.OnPropertyChanged("AxisXAdditionalGridEnabled");
			}
		}

		public bool AxisYMainGridEnabled
		{
			get
			{
				return this.axisYMainGridEnabled;
			}
			set
			{
				if (this.axisYMainGridEnabled == value)
				{
					return;
				}
				this.axisYMainGridEnabled = value;
				this.OnPropertyChanged("AxisYMainGridEnabled");
			}
		}

		public bool AxisYAdditionalGridEnabled
		{
			get
			{
				return this.axisYAdditionalGridEnabled;
			}
			set
			{
				if (this.axisYAdditionalGridEnabled == value)
				{
					return;
				}
				this.axisYAdditionalGridEnabled = value;
				this.OnPropertyChanged("AxisYAdditionalGridEnabled");
			}
		}

		public double PlotterXScale
		{
			get
			{
				return this.plotterXScale;
			}
			set
			{
				if (this.plotterXScale == value)
				{
					return;
				}
				this.plotterXScale = value;
				this.OnPropertyChanged("PlotterXScale");
			}
		}

		public double PlotterYScale
		{
			get
			{
				return this.plotterYScale;
			}
			set
			{
				if (this.plotterYScale == value)
				{
					return;
				}
				this.plotterYScale = value;
				this.OnPropertyChanged("PlotterYScale");
			}
		}

		public int XScaleSelectedIndex
		{
			get
			{
				return this.xScaleSelectedIndex;
			}
			set
			{
				if (this.xScaleSelectedIndex == value)
				{
					return;
				}
				this.xScaleSelectedIndex = value;
				this.OnPropertyChanged("XScaleSelectedIndex");
			}
		}

		public int YScaleSelectedIndex
		{
			get
			{
				return this.yScaleSelectedIndex;
			}
			set
			{
				if (this.yScaleSelectedIndex == value)
				{
					return;
				}
				this.yScaleSelectedIndex = value;
				this.OnPropertyChanged("YScaleSelectedIndex");
			}
		}

		/// <summary>
		/// Reference comparison, so assigning the same array again after changing its elements
		/// raises nothing. Elements changed in place are not announced.
		/// </summary>
		public PointsCh[] PointsChannel
		{
			get
			{
				return this.pointsChannel;
			}
			set
			{
				if (object.Equals(this.pointsChannel, value))
				{
					return;
				}
				this.pointsChannel = value;
				this.OnPropertyChanged("PointsChannel");
			}
		}

		public PointsChMonitor[] PointsMonitors
		{
			get
			{
				return this.pointsMonitors;
			}
			set
			{
				if (object.Equals(this.pointsMonitors, value))
				{
					return;
				}
				this.pointsMonitors = value;
				this.OnPropertyChanged("PointsMonitors");
			}
		}

		public PointsChMonitor PointsMonitors0
		{
			get
			{
				return this.pointsMonitors0;
			}
			set
			{
				if (object.Equals(this.pointsMonitors0, value))
				{
					return;
				}
				this.pointsMonitors0 = value;
				this.OnPropertyChanged("PointsMonitors0");
			}
		}

		public PointsChMonitor PointsMonitors1
		{
			get
			{
				return this.pointsMonitors1;
			}
			set
			{
				if (object.Equals(this.pointsMonitors1, value))
				{
					return;
				}
				this.pointsMonitors1 = value;
				this.OnPropertyChanged("PointsMonitors1");
			}
		}

		public PointsChMonitor PointsMonitors2
		{
			get
			{
				return this.pointsMonitors2;
			}
			set
			{
				if (object.Equals(this.pointsMonitors2, value))
				{
					return;
				}
				this.pointsMonitors2 = value;
				this.OnPropertyChanged("PointsMonitors2");
			}
		}

		public PointsChMonitor PointsMonitors3
		{
			get
			{
				return this.pointsMonitors3;
			}
			set
			{
				if (object.Equals(this.pointsMonitors3, value))
				{
					return;
				}
				this.pointsMonitors3 = value;
				this.OnPropertyChanged("PointsMonitors3");
			}
		}

		public PointsChMonitor PointsMonitors4
		{
			get
			{
				return this.pointsMonitors4;
			}
			set
			{
				if (object.Equals(this.pointsMonitors4, value))
				{
					return;
				}
				this.pointsMonitors4 = value;
				this.OnPropertyChanged("PointsMonitors4");
			}
		}

		public PointsChMonitor PointsMonitors5
		{
			get
			{
				return this.pointsMonitors5;
			}
			set
			{
				if (object.Equals(this.pointsMonitors5, value))
				{
					return;
				}
				this.pointsMonitors5 = value;
				this.OnPropertyChanged("PointsMonitors5");
			}
		}

		public PointsChMonitor PointsMonitors6
		{
			get
			{
				return this.pointsMonitors6;
			}
			set
			{
				if (object.Equals(this.pointsMonitors6, value))
				{
					return;
				}
				this.pointsMonitors6 = value;
				this.OnPropertyChanged("PointsMonitors6");
			}
		}

		public PointsChMonitor PointsMonitors7
		{
			get
			{
				return this.pointsMonitors7;
			}
			set
			{
				if (object.Equals(this.pointsMonitors7, value))
				{
					return;
				}
				this.pointsMonitors7 = value;
				this.OnPropertyChanged("PointsMonitors7");
			}
		}

		public bool IsMonitoringEnable
		{
			get
			{
				return this.isMonitoringEnable;
			}
			set
			{
				if (this.isMonitoringEnable == value)
				{
					return;
				}
				this.isMonitoringEnable = value;
				this.OnPropertyChanged("IsMonitoringEnable");
			}
		}

		/// <summary>
		/// Each UpdateSeriesNStatistics call reads this value when it runs, so a change shows up in
		/// a channel's PointsMax only at that channel's next update.
		/// </summary>
		public int PointsCountMaxGlobal
		{
			get
			{
				return this.pointsCountMaxGlobal;
			}
			set
			{
				if (this.pointsCountMaxGlobal == value)
				{
					return;
				}
				this.pointsCountMaxGlobal = value;
				this.OnPropertyChanged("PointsCountMaxGlobal");
			}
		}

		/// <summary>
		/// Holds a WPF Canvas supplied from outside. This class only stores it.
		/// </summary>
		public Canvas ExpChartArea
		{
			get
			{
				return this.expChartArea;
			}
			set
			{
				if (object.Equals(this.expChartArea, value))
				{
					return;
				}
				this.expChartArea = value;
				this.OnPropertyChanged("ExpChartArea");
			}
		}

		public bool IsAnnotationSampleRateShowEnable
		{
			get
			{
				return this.isAnnotationSampleRateShowEnable;
			}
			set
			{
				if (this.isAnnotationSampleRateShowEnable == value)
				{
					return;
				}
				this.isAnnotationSampleRateShowEnable = value;
				this.OnPropertyChanged("IsAnnotationSampleRateShowEnable");
			}
		}

		public bool IsAnnotationMinimumShowEnable
		{
			get
			{
				return this.isAnnotationMinimumShowEnable;
			}
			set
			{
				if (this.isAnnotationMinimumShowEnable == value)
				{
					return;
				}
				this.isAnnotationMinimumShowEnable = value;
				this.OnPropertyChanged("IsAnnotationMinimumShowEnable");
			}
		}

		public bool IsAnnotationMaximumShowEnable
		{
			get
			{
				return this.isAnnotationMaximumShowEnable;
			}
			set
			{
				if (this.isAnnotationMaximumShowEnable == value)
				{
					return;
				}
				this.isAnnotationMaximumShowEnable = value;
				this.OnPropertyChanged("IsAnnotationMaximumShowEnable");
			}
		}

		public bool IsAnnotationTimeSpanShowEnable
		{
			get
			{
				return this.isAnnotationTimeSpanShowEnable;
			}
			set
			{
				if (this.isAnnotationTimeSpanShowEnable == value)
				{
					return;
				}
				this.isAnnotationTimeSpanShowEnable = value;
				this.OnPropertyChanged("IsAnnotationTimeSpanShowEnable");
			}
		}

		public double AnnotationVerticalScale
		{
			get
			{
				return this.annotationVerticalScale;
			}
			set
			{
				if (this.annotationVerticalScale == value)
				{
					return;
				}
				this.annotationVerticalScale = value;
				this.OnPropertyChanged("AnnotationVerticalScale");
			}
		}

		public double AnnotationVerticalOffset
		{
			get
			{
				return this.annotationVerticalOffset;
			}
			set
			{
				if (this.annotationVerticalOffset == value)
				{
					return;
				}
				this.annotationVerticalOffset = value;
				this.OnPropertyChanged("AnnotationVerticalOffset");
			}
		}

		public double AnnotationHorizontalScale
		{
			get
			{
				return this.annotationHorizontalScale;
			}
			set
			{
				if (this.annotationHorizontalScale == value)
				{
					return;
				}
				this.annotationHorizontalScale = value;
				this.OnPropertyChanged("AnnotationHorizontalScale");
			}
		}

		public double AnnotationHorizontalOffset
		{
			get
			{
				return this.annotationHorizontalOffset;
			}
			set
			{
				if (this.annotationHorizontalOffset == value)
				{
					return;
				}
				this.annotationHorizontalOffset = value;
				this.OnPropertyChanged("AnnotationHorizontalOffset");
			}
		}

		public double AnnotationSampleRate
		{
			get
			{
				return this.annotationSampleRate;
			}
			set
			{
				if (this.annotationSampleRate == value)
				{
					return;
				}
				this.annotationSampleRate = value;
				this.OnPropertyChanged("AnnotationSampleRate");
			}
		}

		public double AnnotationMinimum
		{
			get
			{
				return this.annotationMinimum;
			}
			set
			{
				if (this.annotationMinimum == value)
				{
					return;
				}
				this.annotationMinimum = value;
				this.OnPropertyChanged("AnnotationMinimum");
			}
		}

		public double AnnotationMaximum
		{
			get
			{
				return this.annotationMaximum;
			}
			set
			{
				if (this.annotationMaximum == value)
				{
					return;
				}
				this.annotationMaximum = value;
				this.OnPropertyChanged("AnnotationMaximum");
			}
		}

		/// <summary>
		/// Persisted under the key EnCursorsX, while IsCursorsHorizontalEnable uses EnCursorsY.
		/// </summary>
		public bool IsCursorsVerticalEnable
		{
			get
			{
				return this.isCursorsVerticalEnable;
			}
			set
			{
				if (this.isCursorsVerticalEnable == value)
				{
					return;
				}
				this.isCursorsVerticalEnable = value;
				this.OnPropertyChanged("IsCursorsVerticalEnable");
			}
		}

		public bool IsCursorsHorizontalEnable
		{
			get
			{
				return this.isCursorsHorizontalEnable;
			}
			set
			{
				if (this.isCursorsHorizontalEnable == value)
				{
					return;
				}
				this.isCursorsHorizontalEnable = value;
				this.OnPropertyChanged("IsCursorsHorizontalEnable");
			}
		}

		public string VerticalCursorPositionA
		{
			get
			{
				return this.verticalCursorPositionA;
			}
			set
			{
				if (String.Equals(this.verticalCursorPositionA, value, StringComparison.Ordinal))
				{
					return;
				}
				this.verticalCursorPositionA = value;
				this.OnPropertyChanged("VerticalCursorPositionA");
			}
		}

		public string VerticalCursorPositionB
		{
			get
			{
				return this.verticalCursorPositionB;
			}
			set
			{
				if (String.Equals(this.verticalCursorPositionB, value, StringComparison.Ordinal))
				{
					return;
				}
				this.verticalCursorPositionB = value;
				this.OnPropertyChanged("VerticalCursorPositionB");
			}
		}

		public string VerticalCursorDelta
		{
			get
			{
				return this.verticalCursorDelta;
			}
			set
			{
				if (String.Equals(this.verticalCursorDelta, value, StringComparison.Ordinal))
				{
					return;
				}
				this.verticalCursorDelta = value;
				this.OnPropertyChanged("VerticalCursorDelta");
			}
		}

		public string VerticalCursorDeltaTimeSpan
		{
			get
			{
				return this.verticalCursorDeltaTimeSpan;
			}
			set
			{
				if (String.Equals(this.verticalCursorDeltaTimeSpan, value, StringComparison.Ordinal))
				{
					return;
				}
				this.verticalCursorDeltaTimeSpan = value;
				this.OnPropertyChanged("VerticalCursorDeltaTimeSpan");
			}
		}

		public string VerticalCursorFreq
		{
			get
			{
				return this.verticalCursorFreq;
			}
			set
			{
				if (String.Equals(this.verticalCursorFreq, value, StringComparison.Ordinal))
				{
					return;
				}
				this.verticalCursorFreq = value;
				this.OnPropertyChanged("VerticalCursorFreq");
			}
		}

		public string HorizontalCursorPositionA
		{
			get
			{
				return this.horizontalCursorPositionA;
			}
			set
			{
				if (String.Equals(this.horizontalCursorPositionA, value, StringComparison.Ordinal))
				{
					return;
				}
				this.horizontalCursorPositionA = value;
				this.OnPropertyChanged("HorizontalCursorPositionA");
			}
		}

		public string HorizontalCursorPositionB
		{
			get
			{
				return this.horizontalCursorPositionB;
			}
			set
			{
				if (String.Equals(this.horizontalCursorPositionB, value, StringComparison.Ordinal))
				{
					return;
				}
				this.horizontalCursorPositionB = value;
				this.OnPropertyChanged("HorizontalCursorPositionB");
			}
		}

		public string HorizontalCursorDelta
		{
			get
			{
				return this.horizontalCursorDelta;
			}
			set
			{
				if (String.Equals(this.horizontalCursorDelta, value, StringComparison.Ordinal))
				{
					return;
				}
				this.horizontalCursorDelta = value;
				this.OnPropertyChanged("HorizontalCursorDelta");
			}
		}

		public string TextValueRAM
		{
			get
			{
				return this.textValueRAM;
			}
			set
			{
				if (String.Equals(this.textValueRAM, value, StringComparison.Ordinal))
				{
					return;
				}
				this.textValueRAM = value;
				this.OnPropertyChanged("TextValueRAM");
			}
		}

		public double ValueCPU
		{
			get
			{
				return this.valueCPU;
			}
			set
			{
				if (this.valueCPU == value)
				{
					return;
				}
				this.valueCPU = value;
				this.OnPropertyChanged("ValueCPU");
			}
		}

		public double ValueCircularBuffer
		{
			get
			{
				return this.valueCircularBuffer;
			}
			set
			{
				if (this.valueCircularBuffer == value)
				{
					return;
				}
				this.valueCircularBuffer = value;
				this.OnPropertyChanged("ValueCircularBuffer");
			}
		}

		public int ValueCircularBufferMax
		{
			get
			{
				return this.valueCircularBufferMax;
			}
			set
			{
				if (this.valueCircularBufferMax == value)
				{
					return;
				}
				this.valueCircularBufferMax = value;
				this.OnPropertyChanged("ValueCircularBufferMax");
			}
		}

		public double ValueInputBuffer
		{
			get
			{
				return this.valueInputBuffer;
			}
			set
			{
				if (this.valueInputBuffer == value)
				{
					return;
				}
				this.valueInputBuffer = value;
				this.OnPropertyChanged("ValueInputBuffer");
			}
		}

		public int ValueInputBufferMax
		{
			get
			{
				return this.valueInputBufferMax;
			}
			set
			{
				if (this.valueInputBufferMax == value)
				{
					return;
				}
				this.valueInputBufferMax = value;
				this.OnPropertyChanged("ValueInputBufferMax");
			}
		}

		/// <summary>
		/// Saved as ComPortBaudRatePos. The setter does not check the index against any range.
		/// </summary>
		public int IndexOfComPortBaudRate
		{
			get
			{
				return this.indexOfComPortBaudRate;
			}
			set
			{
				if (this.indexOfComPortBaudRate == value)
				{
					return;
				}
				this.indexOfComPortBaudRate = value;
				this.OnPropertyChanged("IndexOfComPortBaudRate");
			}
		}

		public int IndexOfComPortDataBits
		{
			get
			{
				return this.indexOfComPortDataBits;
			}
			set
			{
				if (this.indexOfComPortDataBits == value)
				{
					return;
				}
				this.indexOfComPortDataBits = value;
				this.OnPropertyChanged("IndexOfComPortDataBits");
			}
		}

		public int IndexOfComPortParity
		{
			get
			{
				return this.indexOfComPortParity;
			}
			set
			{
				if (this.indexOfComPortParity == value)
				{
					return;
				}
				this.indexOfComPortParity = value;
				this.OnPropertyChanged("IndexOfComPortParity");
			}
		}

		public int IndexOfComPortStopBits
		{
			get
			{
				return this.indexOfComPortStopBits;
			}
			set
			{
				if (this.indexOfComPortStopBits == value)
				{
					return;
				}
				this.indexOfComPortStopBits = value;
				this.OnPropertyChanged("IndexOfComPortStopBits");
			}
		}

		public bool AboutIsOpen
		{
			get
			{
				return this.aboutIsOpen;
			}
			set
			{
				if (this.aboutIsOpen == value)
				{
					return;
				}
				this.aboutIsOpen = value;
				this.OnPropertyChanged("AboutIsOpen");
			}
		}

		public bool MainInterfaceHelpIsOpen
		{
			get
			{
				return this.mainInterfaceHelpIsOpen;
			}
			set
			{
				if (this.mainInterfaceHelpIsOpen == value)
				{
					return;
				}
				this.mainInterfaceHelpIsOpen = value;
				this.OnPropertyChanged("MainInterfaceHelpIsOpen");
			}
		}

		public bool ComPortHelpIsOpen
		{
			get
			{
				return this.comPortHelpIsOpen;
			}
			set
			{
				if (this.comPortHelpIsOpen == value)
				{
					return;
				}
				this.comPortHelpIsOpen = value;
				this.OnPropertyChanged("ComPortHelpIsOpen");
			}
		}

		public bool TerminalHelpIsOpen
		{
			get
			{
				return this.terminalHelpIsOpen;
			}
			set
			{
				if (this.terminalHelpIsOpen == value)
				{
					return;
				}
				this.terminalHelpIsOpen = value;
				this.OnPropertyChanged("TerminalHelpIsOpen");
			}
		}

		public bool PlotterHelpIsOpen
		{
			get
			{
				return this.plotterHelpIsOpen;
			}
			set
			{
				if (this.plotterHelpIsOpen == value)
				{
					return;
				}
				this.plotterHelpIsOpen = value;
				this.OnPropertyChanged("PlotterHelpIsOpen");
			}
		}

		public bool ConsoleHelpIsOpen
		{
			get
			{
				return this.consoleHelpIsOpen;
			}
			set
			{
				if (this.consoleHelpIsOpen == value)
				{
					return;
				}
				this.consoleHelpIsOpen = value;
				this.OnPropertyChanged("ConsoleHelpIsOpen");
			}
		}

		public bool AnythingIsOpen
		{
			get
			{
				return this.anythingIsOpen;
			}
			set
			{
				if (this.anythingIsOpen == value)
				{
					return;
				}
				this.anythingIsOpen = value;
				this.OnPropertyChanged("AnythingIsOpen");
			}
		}

		/// <summary>
		/// Written together with ConnectionState. Because the setter skips equal values, entering
		/// the same command twice raises this change only once unless something else changes it in
		/// between.
		/// </summary>
		public ConsoleCommand MainConsoleCommand
		{
			get
			{
				return this.mainConsoleCommand;
			}
			set
			{
				if (this.mainConsoleCommand == value)
				{
					return;
				}
				this.mainConsoleCommand = value;
				this.OnPropertyChanged("MainConsoleCommand");
			}
		}

		#endregion Public properties

		/// <summary>
		/// LoadConfiguration runs before the channel arrays and monitors exist. It only sets
		/// settings properties and does not touch PointsChannel or the monitors.
		/// ConfigurationFilePath is already set by its field initialiser at this point.
		/// </summary>
		public ComTerminalListViewModel()
		{
			// Created first so that MainConsoleMessage is never null when EnterConsole writes into
			// it.
			MainConsoleMessage = new MessageStruct();

			// Settings setters raise PropertyChanged here only when a loaded value differs from
			// its field initialiser, since LoadDefaults uses the same values as the initialisers.
			LoadConfiguration();

			// Creates eight default structs, each with Points null and PointsCount 0 until other
			// code fills them.
			PointsChannel = new PointsCh[8];
			// Placeholder monitors with null text, so bindings have an object before the first
			// UpdateSeriesNStatistics call replaces each one.
			PointsMonitors0 = new PointsChMonitor();
			PointsMonitors1 = new PointsChMonitor();
			PointsMonitors2 = new PointsChMonitor();
			PointsMonitors3 = new PointsChMonitor();
			PointsMonitors4 = new PointsChMonitor();
			PointsMonitors5 = new PointsChMonitor();
			PointsMonitors6 = new PointsChMonitor();
			PointsMonitors7 = new PointsChMonitor();

			// Console history. It must exist before EnterConsole, PressUpConsole or
			// PressDownConsole runs, since all three index into it.
			ConsoleInputCommands = new ObservableCollection<string>();

			// Each ICommand wraps the parameterless private method named after it, such as
			// OpenCloseConsole for OpenCloseConsoleCommand.
			OpenCloseComPortSettingsCommand = new RelayCommand(OpenCloseComPortSettings);
			OpenCloseTerminalSettingsCommand = new RelayCommand(OpenCloseTerminalSettings);
			OpenCloseConsoleCommand = new RelayCommand(OpenCloseConsole);
			OpenHelpCommand = new RelayCommand(OpenHelp);
			CloseHelpCommand = new RelayCommand(CloseHelp);
			OpenCloseHelpCommand = new RelayCommand(OpenCloseHelp);
			EscapeCommand = new RelayCommand(Escape);
			// EnterConsole and the two history methods share ConsoleInputText and
			// ConsoleInputCommandsIndex.
			EnterConsoleCommand = new RelayCommand(EnterConsole);
			PressUpConsoleCommand = new RelayCommand(PressUpConsole);
			PressDownConsoleCommand = new RelayCommand(PressDownConsole);
		}
		#region Menu's functions
		#region Functions
		#region UI functions

		private string consoleInputText;

		/// <summary>
		/// Holds the line being typed. EnterConsole clears it after each non-empty line, and the
		/// history methods overwrite it with a recalled entry.
		/// </summary>
		public string ConsoleInputText
		{
			get
			{
				return this.consoleInputText;
			}
			set
			{
				if (string.Equals(this.consoleInputText, value, StringComparison.Ordinal))
				{
					return;
				}
				this.consoleInputText = value;
				this.OnPropertyChanged("ConsoleInputText");
			}
		}

		private ObservableCollection<string> consoleInputCommands;

		/// <summary>
		/// Only the setter is private. Callers can still add to or remove from the collection
		/// itself, which notifies through ObservableCollection rather than through this property.
		/// </summary>
		public ObservableCollection<string> ConsoleInputCommands
		{
			get
			{
				return this.consoleInputCommands;
			}
			private set
			{
				if (object.Equals(this.consoleInputCommands, value))
				{
					return;
				}
				this.consoleInputCommands = value;
				this.OnPropertyChanged("ConsoleInputCommands");
			}
		}

		private int consoleInputCommandsIndex;

		/// <summary>
		/// Cursor into ConsoleInputCommands. It starts at 0 on an empty history and is set to the
		/// last index after each entry. Each up or down press moves it one step, staying within 0
		/// to Count - 1.
		/// </summary>
		public int ConsoleInputCommandsIndex
		{
			get
			{
				return this.consoleInputCommandsIndex;
			}
			private set
			{
				if (consoleInputCommandsIndex == value)
				{
					return;
				}
				consoleInputCommandsIndex = value;
				OnPropertyChanged("ConsoleInputCommandsIndex");
			}
		}

		private ICommand openCloseComPortSettingsCommand;

		public ICommand OpenCloseComPortSettingsCommand
		{
			get
			{
				return this.openCloseComPortSettingsCommand;
			}
			set
			{
				if (object.Equals(this.openCloseComPortSettingsCommand, value))
				{
					return;
				}
				this.openCloseComPortSettingsCommand = value;
				this.OnPropertyChanged("OpenCloseComPortSettingsCommand");
			}
		}

		private ICommand openCloseTerminalSettingsCommand;

		public ICommand OpenCloseTerminalSettingsCommand
		{
			get
			{
				return this.openCloseTerminalSettingsCommand;
			}
			set
			{
				if (object.Equals(this.openCloseTerminalSettingsCommand, value))
				{
					return;
				}
				this.openCloseTerminalSettingsCommand = value;
				this.OnPropertyChanged("OpenCloseTerminalSettingsCommand");
			}
		}

		private ICommand openCloseConsoleCommand;

		public ICommand OpenCloseConsoleCommand
		{
			get
			{
				return this.openCloseConsoleCommand;
			}
			set
			{
				if (object.Equals(this.openCloseConsoleCommand, value))
				{
					return;
				}
				this.openCloseConsoleCommand = value;
				this.OnPropertyChanged("OpenCloseConsoleCommand");
			}
		}

		private ICommand openHelpCommand;

		public ICommand OpenHelpCommand
		{
			get
			{
				return this.openHelpCommand;
			}
			set
			{
				if (object.Equals(this.openHelpCommand, value))
				{
					return;
				}
				this.openHelpCommand = value;
				this.OnPropertyChanged("OpenHelpCommand");
			}
		}

		private ICommand closeHelpCommand;

		public ICommand CloseHelpCommand
		{
			get
			{
				return this.closeHelpCommand;
			}
			set
			{
				if (object.Equals(this.closeHelpCommand, value))
				{
					return;
				}
				this.closeHelpCommand = value;
				this.OnPropertyChanged("CloseHelpCommand");
			}
		}

		private ICommand openCloseHelpCommand;

		public ICommand OpenCloseHelpCommand
		{
			get
			{
				return this.openCloseHelpCommand;
			}
			set
			{
				if (object.Equals(this.openCloseHelpCommand, value))
				{
					return;
				}
				this.openCloseHelpCommand = value;
				this.OnPropertyChanged("OpenCloseHelpCommand");
			}
		}

		private ICommand escapeCommand;

		public ICommand EscapeCommand
		{
			get
			{
				return this.escapeCommand;
			}
			set
			{
				if (object.Equals(this.escapeCommand, value))
				{
					return;
				}
				this.escapeCommand = value;
				this.OnPropertyChanged("EscapeCommand");
			}
		}

		private ICommand enterConsoleCommand;

		public ICommand EnterConsoleCommand
		{
			get
			{
				return this.enterConsoleCommand;
			}
			set
			{
				if (object.Equals(this.enterConsoleCommand, value))
				{
					return;
				}
				this.enterConsoleCommand = value;
				this.OnPropertyChanged("EnterConsoleCommand");
			}
		}

		private ICommand pressUpConsoleCommand;

		public ICommand PressUpConsoleCommand
		{
			get
			{
				return this.pressUpConsoleCommand;
			}
			set
			{
				if (object.Equals(this.pressUpConsoleCommand, value))
				{
					return;
				}
				this.pressUpConsoleCommand = value;
				this.OnPropertyChanged("PressUpConsoleCommand");
			}
		}

		private ICommand pressDownConsoleCommand;

		public ICommand PressDownConsoleCommand
		{
			get
			{
				return this.pressDownConsoleCommand;
			}
			set
			{
				if (object.Equals(this.pressDownConsoleCommand, value))
				{
					return;
				}
				this.pressDownConsoleCommand = value;
				this.OnPropertyChanged("PressDownConsoleCommand");
			}
		}

		private void OpenCloseComPortSettings()
		{
			ComPortSettingsIsOpen = !ComPortSettingsIsOpen;
		}

		private void OpenCloseTerminalSettings()
		{
			TerminalSettingsIsOpen = !TerminalSettingsIsOpen;
		}

		private void OpenCloseConsole()
		{
			ConsoleIsOpen = !ConsoleIsOpen;
		}


		/// <summary>
		/// Calling it twice leaves HelpIsOpen true and raises nothing the second time.
		/// </summary>
		private void OpenHelp()
		{
			HelpIsOpen = true;
		}

		private void CloseHelp()
		{
			HelpIsOpen = false;
		}
		private void OpenCloseHelp()
		{
			HelpIsOpen = !HelpIsOpen;
		}

		/// <summary>
		/// Closes only the help and console panels. The settings panels and the separate help flags
		/// keep their state.
		/// </summary>
		private void Escape()
		{
			HelpIsOpen = false;
			ConsoleIsOpen = false;
		}

		/// <summary>
		/// Matches the line by substring in a fixed order, and the first branch whose text appears
		/// wins, so "reset -p -a" runs the plotter reset, not reset all. Contains is ordinal and
		/// case-sensitive, so "RESET -P" falls through to the unknown-command message.
		/// </summary>
		private void EnterConsole()
		{
			// Null or empty input is ignored and is not added to the history.
			if (string.IsNullOrEmpty(ConsoleInputText))
			{
				return;
			}
			if (ConsoleInputText.Contains("reset -p") || ConsoleInputText.Contains("reset-p"))
			{
				// The plotter reset, reset all and the max-points change are refused while
				// ComPortIsOpen is true. The terminal reset and both help commands are not
				// refused.
				if (ComPortIsOpen)
				{
					// Text and type are written before IsReady turns true, the same order every
					// message branch below uses.
					MainConsoleMessage.Message = "\"Reset plotter\" command is not available when COM port is open!";
					MainConsoleMessage.Type = MessageType.ERROR;
					MainConsoleMessage.IsReady = true;
				}
				else
				{
					// MainConsoleCommand is written before ConnectionState, so a listener on
					// ConnectionState finds the command already set.
					MainConsoleCommand = ConsoleCommand.ConsoleResetPlotter;
					this.ConnectionState = ComPortConnectionState.ConsoleCommandReceived;
				}
			}
			else if (ConsoleInputText.Contains("reset -t") || ConsoleInputText.Contains("reset-t"))
			{
				MainConsoleCommand = ConsoleCommand.ConsoleResetTerminal;
				this.ConnectionState = ComPortConnectionState.ConsoleCommandReceived;
			}
			else if (ConsoleInputText.Contains("reset -a") || ConsoleInputText.Contains("reset-a"))
			{
				if (ComPortIsOpen)
				{
					MainConsoleMessage.Message = "\"Reset all\" command is not available when COM port is open!";
					MainConsoleMessage.Type = MessageType.ERROR;
					MainConsoleMessage.IsReady = true;
				}
				else
				{
					MainConsoleCommand = ConsoleCommand.ConsoleResetAll;
					this.ConnectionState = ComPortConnectionState.ConsoleCommandReceived;
				}
			}
			else if (ConsoleInputText.Contains("reset -h") || ConsoleInputText.Contains("reset-h"))
			{
				MainConsoleCommand = ConsoleCommand.ConsoleResetHelp;
				this.ConnectionState = ComPortConnectionState.ConsoleCommandReceived;
			}
			else if (ConsoleInputText.Contains("config -mpc") || ConsoleInputText.Contains("config-mpc"))
			{
				if (ComPortIsOpen)
				{
					MainConsoleMessage.Message = "\"Configuration Max Points Count\" command is not available when COM port is open!";
					MainConsoleMessage.Type = MessageType.ERROR;
					MainConsoleMessage.IsReady = true;
				}
				else
				{
					// The old limit is kept only for the success message.
					var tmp_old_value = PointsCountMaxGlobal;
					// Takes the number after the last space. For "config -mpc 500000" this gives "
					// 500000", and Int32.TryParse's default style allows the leading space, so
					// 500000 is stored. "config-mpc500000" has no space, so tmp_index is -1 and
					// the format error follows. "config -mpc" alone yields " -mpc", which fails to
					// parse.
					var tmp_index = ConsoleInputText.LastIndexOf(' ');
					int tmp_new_value = 0;
					if ((tmp_index > 0) && (Int32.TryParse(ConsoleInputText.Substring(tmp_index), out tmp_new_value)))
					{
						// The value is stored without a range check, so any value TryParse accepts
						// becomes the new limit, including 0 or a negative number. The change is
						// applied right here, so this branch never sets MainConsoleCommand or
						// ConnectionState.
						PointsCountMaxGlobal = tmp_new_value;
						// The D format prints whole numbers without separators, for example "from
						// 2000000 to 500000".
						MainConsoleMessage.Message = string.Format("Max Points Count successfully changed from {0:D} to {1:D}!", tmp_old_value, tmp_new_value);
						MainConsoleMessage.Type = MessageType.SUCCESS;
						MainConsoleMessage.IsReady = true;
					}
					else
					{
						MainConsoleMessage.Message = "\"Configuration Max Points Count:\" format error! Enter \"config -h\" for help.";
						MainConsoleMessage.Type = MessageType.ERROR;
						MainConsoleMessage.IsReady = true;
					}
				}
			}
			else if (ConsoleInputText.Contains("config -h") || ConsoleInputText.Contains("config-h"))
			{
				MainConsoleCommand = ConsoleCommand.ConsoleConfigHelp;
				this.ConnectionState = ComPortConnectionState.ConsoleCommandReceived;
			}
			else
			{
				// Echoes the whole input line inside quotes.
				MainConsoleMessage.Message = "\"" + ConsoleInputText + "\": Unknown command!";
				MainConsoleMessage.Type = MessageType.ERROR;
				MainConsoleMessage.IsReady = true;
			}
			// Runs for every non-empty line, whether it was accepted, refused or unknown, so
			// failed commands can also be recalled with the up and down keys.
			ConsoleInputCommands.Add(ConsoleInputText);
			if (ConsoleInputCommands.Count > 0)
			{
				// The Count check always holds right after Add, so the index lands on the newest
				// entry, for example 2 after the third line.
				ConsoleInputCommandsIndex = ConsoleInputCommands.Count - 1;
			}
			// The line is cleared only after it has been recorded, so the next up press brings it
			// back.
			ConsoleInputText = string.Empty;
		}

		/// <summary>
		/// Shows the entry at the current index, then steps back one. With history a, b, c and
		/// index 2: the first up shows c and moves to index 1, the next shows b and moves to 0, and
		/// every later press shows a while the index stays at 0.
		/// </summary>
		private void PressUpConsole()
		{
			if ((ConsoleInputCommands.Count > 0) && (ConsoleInputCommandsIndex >= 0))
			{
				ConsoleInputText = ConsoleInputCommands[ConsoleInputCommandsIndex];
			}
			if (ConsoleInputCommandsIndex > 0)
			{
				ConsoleInputCommandsIndex--;
			}
		}

		/// <summary>
		/// Shows the entry at the index, then steps forward, stopping at the last entry. Starting
		/// from index 0 on a, b, c: down shows a and moves to 1, then shows b and moves to 2, then
		/// shows c, and shows c again on every later press.
		/// </summary>
		private void PressDownConsole()
		{
			if ((ConsoleInputCommands.Count > 0) && (ConsoleInputCommandsIndex < ConsoleInputCommands.Count))
			{
				ConsoleInputText = ConsoleInputCommands[ConsoleInputCommandsIndex];
			}
			if (ConsoleInputCommandsIndex < ConsoleInputCommands.Count - 1)
			{
				ConsoleInputCommandsIndex++;
			}
		}

		#endregion UI functions
		#region Com port functions

		/// <summary>
		/// Does nothing for a null port or while ComPortIsOpen is true. Otherwise it records the
		/// port's ReadBufferSize as ValueInputBufferMax, keeps the port and signals ComOpen. It
		/// neither opens the port nor sets ComPortIsOpen.
		/// </summary>
		public void ComPortOpen(SerialPort serialPort)
		{
			if ((null == serialPort) || ComPortIsOpen)
			{
				return;
			}
			// Read from the incoming port, so a port left at SerialPort's default read buffer size
			// gives 4096.
			ValueInputBufferMax = serialPort.ReadBufferSize;
			MainComPort = serialPort;
			this.ConnectionState = ComPortConnectionState.ComOpen;
		}

		/// <summary>
		/// Signals ComClose only when ComPortIsOpen is true. MainComPort and ComPortIsOpen are left
		/// unchanged.
		/// </summary>
		public void ComPortClose()
		{
			if (!ComPortIsOpen)
			{
				return;
			}
			this.ConnectionState = ComPortConnectionState.ComClose;
		}

		#endregion Com port functions
		#region Terminal functions

		/// <summary>
		/// Channels 0 to 7 map to EnableChannel0 to EnableChannel7. Any other number changes no
		/// channel but still sets ConnectionState to ValueChanged.
		/// </summary>
		public void ChannelEnableConfig(int channel, bool state)
		{
			if (channel == 0)
			{
				EnableChannel0 = state;
			}
			else if (channel == 1)
			{
				EnableChannel1 = state;
			}
			else if (channel == 2)
			{
				EnableChannel2 = state;
			}
			else if (channel == 3)
			{
				EnableChannel3 = state;
			}
			else if (channel == 4)
			{
				EnableChannel4 = state;
			}
			else if (channel == 5)
			{
				EnableChannel5 = state;
			}
			else if (channel == 6)
			{
				EnableChannel6 = state;
			}
			else if (channel == 7)
			{
				EnableChannel7 = state;
			}
			// Runs even when the channel flag already had that value. The ConnectionState setter
			// stays silent, though, if ValueChanged is already the current state.
			this.ConnectionState = ComPortConnectionState.ValueChanged;
		}

		#endregion Terminal functions
		#region Config functions

		/// <summary>
		/// Writes the current settings as one indented JSON object that replaces the whole file.
		/// The monitor foreground, the font size value, the plotter scales, the hex-send flags and
		/// PointsCountMaxGlobal are not written.
		/// </summary>
		public void SaveConfiguration()
		{
			// Does not create the System folder. LoadDefaults does that when LoadConfiguration
			// finds the file missing.
			if (!File.Exists(ConfigurationFilePath))
			{
				// Create a file to write to.
				File.AppendAllText(ConfigurationFilePath, String.Empty);
			}

			// Key names must match LoadConfiguration and LoadDefaults letter for letter, including
			// "AnnotationMaximimEn", or the next load fails and falls back to defaults.
			JObject tmObjConfig = new JObject();

			tmObjConfig.Add("AllowAutoscroll", AllowAutoScroll);
			tmObjConfig.Add("FontSizePos", MonitorFontSizeSelectedIndex);
			tmObjConfig.Add("Background", MonitorBackground);

			tmObjConfig.Add("Ch0En", EnableChannel0);
			tmObjConfig.Add("Ch1En", EnableChannel1);
			tmObjConfig.Add("Ch2En", EnableChannel2);
			tmObjConfig.Add("Ch3En", EnableChannel3);
			tmObjConfig.Add("Ch4En", EnableChannel4);
			tmObjConfig.Add("Ch5En", EnableChannel5);
			tmObjConfig.Add("Ch6En", EnableChannel6);
			tmObjConfig.Add("Ch7En", EnableChannel7);

			tmObjConfig.Add("EnMainGridX", AxisXMainGridEnabled);
			tmObjConfig.Add("EnAdditionalGridX", AxisXAdditionalGridEnabled);
			tmObjConfig.Add("ScaleXPos", XScaleSelectedIndex);

			tmObjConfig.Add("EnMainGridY", AxisYMainGridEnabled);
			tmObjConfig.Add("EnAdditionalGridY", AxisYAdditionalGridEnabled);
			tmObjConfig.Add("ScaleYPos", YScaleSelectedIndex);

			// Vertical cursors map to the X key and horizontal cursors to the Y key.
			tmObjConfig.Add("EnCursorsX", IsCursorsVerticalEnable);
			tmObjConfig.Add("EnCursorsY", IsCursorsHorizontalEnable);

			tmObjConfig.Add("AnnotationSampleRateEn", IsAnnotationSampleRateShowEnable);
			tmObjConfig.Add("AnnotationMinimumEn", IsAnnotationMinimumShowEnable);
			tmObjConfig.Add("AnnotationMaximimEn", IsAnnotationMaximumShowEnable);
			tmObjConfig.Add("AnnotationTimeSpanEn", IsAnnotationTimeSpanShowEnable);

			tmObjConfig.Add("ComPortBaudRatePos", IndexOfComPortBaudRate);
			tmObjConfig.Add("ComPortDataBitsPos", IndexOfComPortDataBits);
			tmObjConfig.Add("ComPortParityPos", IndexOfComPortParity);
			tmObjConfig.Add("ComPortStopBitsPos", IndexOfComPortStopBits);

			// WriteAllText truncates and rewrites the file, so after a second save only the newest
			// object remains.
			File.WriteAllText(ConfigurationFilePath, tmObjConfig.ToString());
		}

		/// <summary>
		/// Reads the JSON file into the settings properties. When the file is missing, LoadDefaults
		/// first writes a default file, which the code below then reads back.
		/// </summary>
		public void LoadConfiguration()
		{
			if (!File.Exists(ConfigurationFilePath))
			{
				LoadDefaults();
			}

			// Any exception in this block abandons the load and calls LoadDefaults. This covers
			// file access errors, bad JSON, a missing key and a value of the wrong type.
			// Properties set before the failing key are then overwritten and the file is rewritten
			// with defaults, so one bad entry loses every saved setting.
			try
			{

				String objParams = File.ReadAllText(ConfigurationFilePath);

				// An empty file throws here because JObject.Parse needs a JSON object. The catch
				// then rewrites the file with defaults.
				JObject tmObjConfig = JObject.Parse(objParams);

				// GetValue returns null for an absent key, and the explicit bool or int conversion
				// of null throws, which sends control to the catch.
				AllowAutoScroll = (Boolean)tmObjConfig.GetValue("AllowAutoscroll");
				// Calling ToString on a null token throws a NullReferenceException, which the
				// catch below also handles.
				MonitorBackground = tmObjConfig.GetValue("Background").ToString();
				MonitorFontSizeSelectedIndex = (int)tmObjConfig.GetValue("FontSizePos");

				EnableChannel0 = (Boolean)tmObjConfig.GetValue("Ch0En");
				EnableChannel1 = (Boolean)tmObjConfig.GetValue("Ch1En");
				EnableChannel2 = (Boolean)tmObjConfig.GetValue("Ch2En");
				EnableChannel3 = (Boolean)tmObjConfig.GetValue("Ch3En");
				EnableChannel4 = (Boolean)tmObjConfig.GetValue("Ch4En");
				EnableChannel5 = (Boolean)tmObjConfig.GetValue("Ch5En");
				EnableChannel6 = (Boolean)tmObjConfig.GetValue("Ch6En");
				EnableChannel7 = (Boolean)tmObjConfig.GetValue("Ch7En");

				AxisXMainGridEnabled = (Boolean)tmObjConfig.GetValue("EnMainGridX");
				AxisXAdditionalGridEnabled = (Boolean)tmObjConfig.GetValue("EnAdditionalGridX");
				AxisYMainGridEnabled = (Boolean)tmObjConfig.GetValue("EnMainGridY");
				AxisYAdditionalGridEnabled = (Boolean)tmObjConfig.GetValue("EnAdditionalGridY");

				// The indices are taken as stored. Nothing checks them against the available
				// scales.
				XScaleSelectedIndex = (int)tmObjConfig.GetValue("ScaleXPos");
				YScaleSelectedIndex = (int)tmObjConfig.GetValue("ScaleYPos");

				IsAnnotationSampleRateShowEnable = (Boolean)tmObjConfig.GetValue("AnnotationSampleRateEn");
				IsAnnotationMinimumShowEnable = (Boolean)tmObjConfig.GetValue("AnnotationMinimumEn");
				IsAnnotationMaximumShowEnable = (Boolean)tmObjConfig.GetValue("AnnotationMaximimEn");
				IsAnnotationTimeSpanShowEnable = (Boolean)tmObjConfig.GetValue("AnnotationTimeSpanEn");

				IsCursorsVerticalEnable = (Boolean)tmObjConfig.GetValue("EnCursorsX");
				IsCursorsHorizontalEnable = (Boolean)tmObjConfig.GetValue("EnCursorsY");

				IndexOfComPortBaudRate = (int)tmObjConfig.GetValue("ComPortBaudRatePos");
				IndexOfComPortDataBits = (int)tmObjConfig.GetValue("ComPortDataBitsPos");
				IndexOfComPortParity = (int)tmObjConfig.GetValue("ComPortParityPos");
				IndexOfComPortStopBits = (int)tmObjConfig.GetValue("ComPortStopBitsPos");
			}
			catch (Exception)
			{
				LoadDefaults();
			}
		}

		/// <summary>
		/// Resets every persisted setting to the same values as the field initialisers, then writes
		/// them to the file in the layout SaveConfiguration uses. Values that already equal the
		/// current ones raise no PropertyChanged.
		/// </summary>
		public void LoadDefaults()
		{
			// CreateDirectory does nothing if the folder already exists. This branch only runs
			// when the settings file itself is absent.
			if (!File.Exists(ConfigurationFilePath))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(ConfigurationFilePath));
				File.AppendAllText(ConfigurationFilePath, String.Empty);
			}
			AllowAutoScroll = true;
			// Only the background is reset. MonitorForeground keeps whatever value it holds.
			MonitorBackground = "000000";
			MonitorFontSizeSelectedIndex = 3;

			EnableChannel0 = true;
			EnableChannel1 = true;
			EnableChannel2 = true;
			EnableChannel3 = true;
			EnableChannel4 = false;
			EnableChannel5 = false;
			EnableChannel6 = false;
			EnableChannel7 = false;

			AxisXMainGridEnabled = true;
			AxisXAdditionalGridEnabled = false;
			AxisYMainGridEnabled = true;
			AxisYAdditionalGridEnabled = false;

			XScaleSelectedIndex = 6;
			YScaleSelectedIndex = 6;

			IsAnnotationSampleRateShowEnable = true;
			IsAnnotationMinimumShowEnable = true;
			IsAnnotationMaximumShowEnable = true;
			IsAnnotationTimeSpanShowEnable = true;

			IsCursorsVerticalEnable = false;
			IsCursorsHorizontalEnable = false;

			IndexOfComPortBaudRate = 4;
			IndexOfComPortDataBits = 3;
			IndexOfComPortParity = 0;
			IndexOfComPortStopBits = 0;


			// Builds the same keys in the same order as SaveConfiguration, so both must change
			// together when a setting is added.
			JObject tmObjConfig = new JObject();

			tmObjConfig.Add("AllowAutoscroll", AllowAutoScroll);
			tmObjConfig.Add("FontSizePos", MonitorFontSizeSelectedIndex);
			tmObjConfig.Add("Background", MonitorBackground);

			tmObjConfig.Add("Ch0En", EnableChannel0);
			tmObjConfig.Add("Ch1En", EnableChannel1);
			tmObjConfig.Add("Ch2En", EnableChannel2);
			tmObjConfig.Add("Ch3En", EnableChannel3);
			tmObjConfig.Add("Ch4En", EnableChannel4);
			tmObjConfig.Add("Ch5En", EnableChannel5);
			tmObjConfig.Add("Ch6En", EnableChannel6);
			tmObjConfig.Add("Ch7En", EnableChannel7);

			tmObjConfig.Add("EnMainGridX", AxisXMainGridEnabled);
			tmObjConfig.Add("EnAdditionalGridX", AxisXAdditionalGridEnabled);
			tmObjConfig.Add("ScaleXPos", XScaleSelectedIndex);

			tmObjConfig.Add("EnMainGridY", AxisYMainGridEnabled);
			tmObjConfig.Add("EnAdditionalGridY", AxisYAdditionalGridEnabled);
			tmObjConfig.Add("ScaleYPos", YScaleSelectedIndex);

			tmObjConfig.Add("EnCursorsX", IsCursorsVerticalEnable);
			tmObjConfig.Add("EnCursorsY", IsCursorsHorizontalEnable);

			tmObjConfig.Add("AnnotationSampleRateEn", IsAnnotationSampleRateShowEnable);
			tmObjConfig.Add("AnnotationMinimumEn", IsAnnotationMinimumShowEnable);
			tmObjConfig.Add("AnnotationMaximimEn", IsAnnotationMaximumShowEnable);
			tmObjConfig.Add("AnnotationTimeSpanEn", IsAnnotationTimeSpanShowEnable);

			tmObjConfig.Add("ComPortBaudRatePos", IndexOfComPortBaudRate);
			tmObjConfig.Add("ComPortDataBitsPos", IndexOfComPortDataBits);
			tmObjConfig.Add("ComPortParityPos", IndexOfComPortParity);
			tmObjConfig.Add("ComPortStopBitsPos", IndexOfComPortStopBits);

			// In the missing-file case, LoadConfiguration reads and parses these defaults right
			// after this write.
			File.WriteAllText(ConfigurationFilePath, tmObjConfig.ToString());
		}


		#endregion Config functions
		#endregion Functions

		#region Statistics

		/// <summary>
		/// Rebuilds the statistics for channel 0. A new PointsChMonitor is created on every call
		/// instead of changing the existing one. PointsChMonitor does not override Equals, so the
		/// setter compares references. A fresh instance therefore always raises "PointsMonitors0".
		/// Its fields are filled after that, so the change is raised again at the end for the
		/// view to read the new values.
		/// </summary>
		public void UpdateSeries0Statistics(int pointsNum, double smRate, uint timeMicros)
		{
			PointsMonitors0 = new PointsChMonitor();
			PointsMonitors0.PointsMax = PointsCountMaxGlobal;
			// Only rates strictly above 1000 switch to Ksps. For example, 2500 gives "2.500 Ksps",
			// while exactly 1000 stays "1000.000 sps". The decimal mark follows
			// CultureInfo.CurrentCulture.
			if (smRate > 1000.0)
			{
				PointsMonitors0.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} Ksps", (smRate / 1000.0));
			}
			else
			{
				PointsMonitors0.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} sps", smRate);
			}
			// Splits the time into whole milliseconds and leftover microseconds. For example,
			// 83456789 µs gives Millis 83456 and Micros 789, shown as "01:23.456.789". The total
			// minutes are printed, so 3600000000 µs shows as "60:00.000.000".
			uint Millis = timeMicros / 1000;
			uint Micros = timeMicros % 1000;
			// The (int) cast truncates TotalMinutes, so 59999 ms shows as 00:59.999 rather than
			// rounding up to a full minute.
			PointsMonitors0.Time = String.Format(CultureInfo.CurrentCulture, "{0:D2}:{1:D2}.{2:D3}.{3:D3}", (int)TimeSpan.FromMilliseconds(Millis).TotalMinutes, TimeSpan.FromMilliseconds(Millis).Seconds, TimeSpan.FromMilliseconds(Millis).Milliseconds, Micros);
			PointsMonitors0.PointsCount = pointsNum;
			PointsMonitors0.PointsCountString = pointsNum.ToString();
			this.OnPropertyChanged("PointsMonitors0");
		}

		/// <summary>
		/// Same steps as UpdateSeries0Statistics, writing to PointsMonitors1 and raising
		/// "PointsMonitors1" twice.
		/// </summary>
		public void UpdateSeries1Statistics(int pointsNum, double smRate, uint timeMicros)
		{
			PointsMonitors1 = new PointsChMonitor();
			PointsMonitors1.PointsMax = PointsCountMaxGlobal;
			if (smRate > 1000.0)
			{
				PointsMonitors1.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} Ksps", (smRate / 1000.0));
			}
			else
			{
				PointsMonitors1.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} sps", smRate);
			}
			// The largest uint, 4294967295 µs, gives Millis 4294967 and Micros 295 and prints as
			// "71:34.967.295". The uint input therefore never needs more than two minute digits.
			uint Millis = timeMicros / 1000;
			uint Micros = timeMicros % 1000;
			PointsMonitors1.Time = String.Format(CultureInfo.CurrentCulture, "{0:D2}:{1:D2}.{2:D3}.{3:D3}", (int)TimeSpan.FromMilliseconds(Millis).TotalMinutes, TimeSpan.FromMilliseconds(Millis).Seconds, TimeSpan.FromMilliseconds(Millis).Milliseconds, Micros);
			PointsMonitors1.PointsCount = pointsNum;
			PointsMonitors1.PointsCountString = pointsNum.ToString();
			this.OnPropertyChanged("PointsMonitors1");
		}

		/// <summary>
		/// Channel 2 counterpart. Nothing compares pointsNum with PointsMax, so the stored count
		/// may exceed the limit.
		/// </summary>
		public void UpdateSeries2Statistics(int pointsNum, double smRate, uint timeMicros)
		{
			PointsMonitors2 = new PointsChMonitor();
			PointsMonitors2.PointsMax = PointsCountMaxGlobal;
			// An smRate of 0 or below takes the sps branch, so 0 prints "0.000 sps".
			if (smRate > 1000.0)
			{
				PointsMonitors2.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} Ksps", (smRate / 1000.0));
			}
			else
			{
				PointsMonitors2.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} sps", smRate);
			}
			uint Millis = timeMicros / 1000;
			uint Micros = timeMicros % 1000;
			PointsMonitors2.Time = String.Format(CultureInfo.CurrentCulture, "{0:D2}:{1:D2}.{2:D3}.{3:D3}", (int)TimeSpan.FromMilliseconds(Millis).TotalMinutes, TimeSpan.FromMilliseconds(Millis).Seconds, TimeSpan.FromMilliseconds(Millis).Milliseconds, Micros);
			PointsMonitors2.PointsCount = pointsNum;
			PointsMonitors2.PointsCountString = pointsNum.ToString();
			this.OnPropertyChanged("PointsMonitors2");
		}

		/// <summary>
		/// Channel 3 counterpart. A timeMicros of 0 prints "00:00.000.000".
		/// </summary>
		public void UpdateSeries3Statistics(int pointsNum, double smRate, uint timeMicros)
		{
			PointsMonitors3 = new PointsChMonitor();
			PointsMonitors3.PointsMax = PointsCountMaxGlobal;
			if (smRate > 1000.0)
			{
				PointsMonitors3.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} Ksps", (smRate / 1000.0));
			}
			else
			{
				PointsMonitors3.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} sps", smRate);
			}
			uint Millis = timeMicros / 1000;
			uint Micros = timeMicros % 1000;
			PointsMonitors3.Time = String.Format(CultureInfo.CurrentCulture, "{0:D2}:{1:D2}.{2:D3}.{3:D3}", (int)TimeSpan.FromMilliseconds(Millis).TotalMinutes, TimeSpan.FromMilliseconds(Millis).Seconds, TimeSpan.FromMilliseconds(Millis).Milliseconds, Micros);
			PointsMonitors3.PointsCount = pointsNum;
			PointsMonitors3.PointsCountString = pointsNum.ToString();
			this.OnPropertyChanged("PointsMonitors3");
		}

		/// <summary>
		/// Channel 4 counterpart. 1500000 µs splits into Millis 1500 and Micros 0 and prints
		/// "00:01.500.000".
		/// </summary>
		public void UpdateSeries4Statistics(int pointsNum, double smRate, uint timeMicros)
		{
			PointsMonitors4 = new PointsChMonitor();
			PointsMonitors4.PointsMax = PointsCountMaxGlobal;
			if (smRate > 1000.0)
			{
				PointsMonitors4.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} Ksps", (smRate / 1000.0));
			}
			else
			{
				PointsMonitors4.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} sps", smRate);
			}
			uint Millis = timeMicros / 1000;
			uint Micros = timeMicros % 1000;
			PointsMonitors4.Time = String.Format(CultureInfo.CurrentCulture, "{0:D2}:{1:D2}.{2:D3}.{3:D3}", (int)TimeSpan.FromMilliseconds(Millis).TotalMinutes, TimeSpan.FromMilliseconds(Millis).Seconds, TimeSpan.FromMilliseconds(Millis).Milliseconds, Micros);
			PointsMonitors4.PointsCount = pointsNum;
			PointsMonitors4.PointsCountString = pointsNum.ToString();
			this.OnPropertyChanged("PointsMonitors4");
		}

		/// <summary>
		/// Channel 5 counterpart. An smRate of 1234.5678 is above the threshold, is divided to
		/// 1.2345678 and prints "1.235 Ksps" after F3 rounding.
		/// </summary>
		public void UpdateSeries5Statistics(int pointsNum, double smRate, uint timeMicros)
		{
			PointsMonitors5 = new PointsChMonitor();
			PointsMonitors5.PointsMax = PointsCountMaxGlobal;
			if (smRate > 1000.0)
			{
				PointsMonitors5.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} Ksps", (smRate / 1000.0));
			}
			else
			{
				PointsMonitors5.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} sps", smRate);
			}
			uint Millis = timeMicros / 1000;
			uint Micros = timeMicros % 1000;
			PointsMonitors5.Time = String.Format(CultureInfo.CurrentCulture, "{0:D2}:{1:D2}.{2:D3}.{3:D3}", (int)TimeSpan.FromMilliseconds(Millis).TotalMinutes, TimeSpan.FromMilliseconds(Millis).Seconds, TimeSpan.FromMilliseconds(Millis).Milliseconds, Micros);
			PointsMonitors5.PointsCount = pointsNum;
			PointsMonitors5.PointsCountString = pointsNum.ToString();
			this.OnPropertyChanged("PointsMonitors5");
		}

		/// <summary>
		/// Channel 6 counterpart. A pointsNum of 0 gives PointsCount 0 and PointsCountString "0".
		/// </summary>
		public void UpdateSeries6Statistics(int pointsNum, double smRate, uint timeMicros)
		{
			PointsMonitors6 = new PointsChMonitor();
			PointsMonitors6.PointsMax = PointsCountMaxGlobal;
			if (smRate > 1000.0)
			{
				PointsMonitors6.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} Ksps", (smRate / 1000.0));
			}
			else
			{
				PointsMonitors6.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} sps", smRate);
			}
			uint Millis = timeMicros / 1000;
			uint Micros = timeMicros % 1000;
			PointsMonitors6.Time = String.Format(CultureInfo.CurrentCulture, "{0:D2}:{1:D2}.{2:D3}.{3:D3}", (int)TimeSpan.FromMilliseconds(Millis).TotalMinutes, TimeSpan.FromMilliseconds(Millis).Seconds, TimeSpan.FromMilliseconds(Millis).Milliseconds, Micros);
			PointsMonitors6.PointsCount = pointsNum;
			PointsMonitors6.PointsCountString = pointsNum.ToString();
			this.OnPropertyChanged("PointsMonitors6");
		}

		/// <summary>
		/// Channel 7 counterpart, the last of the eight. Nothing here loops over channels, so
		/// adding a channel needs a new method, field, property, EnableChannel flag and settings
		/// key.
		/// </summary>
		public void UpdateSeries7Statistics(int pointsNum, double smRate, uint timeMicros)
		{
			PointsMonitors7 = new PointsChMonitor();
			PointsMonitors7.PointsMax = PointsCountMaxGlobal;
			if (smRate > 1000.0)
			{
				PointsMonitors7.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} Ksps", (smRate / 1000.0));
			}
			else
			{
				PointsMonitors7.SampleRate = String.Format(CultureInfo.CurrentCulture, "{0:F3} sps", smRate);
			}
			uint Millis = timeMicros / 1000;
			uint Micros = timeMicros % 1000;
			PointsMonitors7.Time = String.Format(CultureInfo.CurrentCulture, "{0:D2}:{1:D2}.{2:D3}.{3:D3}", (int)TimeSpan.FromMilliseconds(Millis).TotalMinutes, TimeSpan.FromMilliseconds(Millis).Seconds, TimeSpan.FromMilliseconds(Millis).Milliseconds, Micros);
			PointsMonitors7.PointsCount = pointsNum;
			PointsMonitors7.PointsCountString = pointsNum.ToString();
			this.OnPropertyChanged("PointsMonitors7");
		}

		#endregion Statistics
		#endregion Menu's functions
	}
}
