using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
/// <summary>
/// 
/// Version 3.0 von SLCAN
/// 
/// 
/// </summary>
public static class SlCan
{
    #region GetProperty für DeviceList

    /// <summary>
    /// INFO_INDEX_LINKNAME
    /// </summary>
    public const int PROPERTY_INDEX_LINKNAME = 0;
    /// <summary>
    /// INFO_INDEX_INSTANCEID
    /// </summary>
    public const int PROPERTY_INDEX_INSTANCEID = 1;
    /// <summary>
    /// INFO_INDEX_DEVICEDESC
    /// </summary>
    public const int PROPERTY_INDEX_DEVICEDESC = 2;
    /// <summary>
    /// INFO_INDEX_FRIENDLYNAME
    /// </summary>
    public const int PROPERTY_INDEX_FRIENDLYNAME = 3;
    /// <summary>
    /// INFO_INDEX_PHOBJECTNAME
    /// </summary>
    public const int PROPERTY_INDEX_PHOBJECTNAME = 4;
    /// <summary>
    /// INFO_INDEX_MFG
    /// </summary>
    public const int PROPERTY_INDEX_MFG = 5;
    /// <summary>
    /// INFO_INDEX_LOCATIONINFO
    /// </summary>
    public const int PROPERTY_INDEX_LOCATIONINFO = 6;
    /// <summary>
    /// INFO_INDEX_ENUMERATOR
    /// </summary>
    public const int PROPERTY_INDEX_ENUMERATOR = 7;
    /// <summary>
    /// INFO_INDEX_CLASS
    /// </summary>
    public const int PROPERTY_INDEX_CLASS = 8;
    /// <summary>
    /// INFO_INDEX_CLASSGUID
    /// </summary>
    public const int PROPERTY_INDEX_CLASSGUID = 9;
    /// <summary>
    /// INFO_INDEX_SERVICE
    /// </summary>
    public const int PROPERTY_INDEX_SERVICE = 10;
    /// <summary>
    /// INFO_INDEX_DRIVER
    /// </summary>
    public const int PROPERTY_INDEX_DRIVER = 11;
    /// <summary>
    /// INFO_INDEX_PORTNAME
    /// </summary>
    public const int PROPERTY_INDEX_PORTNAME = 12;
    /// <summary>
    /// INFO_INDEX_PRODUCT
    /// </summary>
    public const int PROPERTY_INDEX_PRODUCT = 13;
    /// <summary>
    /// INFO_INDEX_MANUFACTURER
    /// </summary>
    public const int PROPERTY_INDEX_MANUFACTURER = 14;
    /// <summary>
    /// INFO_INDEX_CONFIGURATION
    /// </summary>
    public const int PROPERTY_INDEX_CONFIGURATION = 15;
    /// <summary>
    /// INFO_INDEX_INTERFACE
    /// </summary>
    public const int PROPERTY_INDEX_INTERFACE = 16;
    /// <summary>
    /// INFO_INDEX_SERIAL
    /// </summary>
    public const int PROPERTY_INDEX_SERIAL = 17;
    /// <summary>
    /// INFO_INDEX_ALIAS
    /// </summary>
    public const int PROPERTY_INDEX_ALIAS = 18;
	/// <summary>
	/// INFO_INDEX_CHANNELLINK
	/// </summary>
	public const int PROPERTY_INDEX_CHANNELLINK = 19;
	/// <summary>
	/// INFO_INDEX_SERIAL_ID
	/// </summary>
	public const int PROPERTY_INDEX_SERIALID = 20;
	#endregion GetProperty für DeviceList

    #region Modes
    /// <summary>
    /// MODE_CONFIG
    /// </summary>
    public const int MODE_CONFIG = 0;
    /// <summary>
    /// MODE_NORMAL
    /// </summary>
    public const int MODE_NORMAL = 1;
    /// <summary>
    /// MODE_LISTENONLY
    /// </summary>
    public const int MODE_LISTENONLY = 2;
    /// <summary>
    /// MODE_LOOPBACK
    /// </summary>
    public const int MODE_LOOPBACK = 3;
    /// <summary>
    /// MODE_SLEEP
    /// </summary>
    public const int MODE_SLEEP = 4;
    #endregion Modes

    #region BitRate Index
    /// <summary>
    /// BR_CIA_1000K
    /// </summary>
    public const ushort BR_CIA_1000K = 0x8000;
    /// <summary>
    /// BR_CIA_800K
    /// </summary>
    public const ushort BR_CIA_800K = 0x8001;
    /// <summary>
    /// BR_CIA_500K 
    /// </summary>
    public const ushort BR_CIA_500K = 0x8002;
    /// <summary>
    /// BR_CIA_250K 
    /// </summary>
    public const ushort BR_CIA_250K = 0x8003;
    /// <summary>
    /// BR_CIA_125K 
    /// </summary>
    public const ushort BR_CIA_125K = 0x8004;
    /// <summary>
    /// BR_CIA_50K 
    /// </summary>
    public const ushort BR_CIA_50K = 0x8005;
    /// <summary>
    /// BR_CIA_20K 
    /// </summary>
    public const ushort BR_CIA_20K = 0x8006;
    /// <summary>
    /// BR_CIA_10K 
    /// </summary>
    public const ushort BR_CIA_10K = 0x8007;
    /// <summary>
    /// BR_400K
    /// </summary>
    public const ushort BR_400K = 0x8008;
    /// <summary>
    /// BR_200K
    /// </summary>
    public const ushort BR_200K = 0x8009;
    /// <summary>
    /// BR_100K 
    /// </summary>
    public const ushort BR_100K = 0x800A;
    /// <summary>
    /// BR_83333
    /// </summary>
    public const ushort BR_83333 = 0x800B;
    /// <summary>
    /// BR_33333
    /// </summary>
    public const ushort BR_33333 = 0x800C;
    /// <summary>
    /// BR_25K
    /// </summary>
    public const ushort BR_25K = 0x800D;
    /// <summary>
    /// BR_5K
    /// </summary>
    public const ushort BR_5K = 0x800E;
    /// <summary>
    /// BR_30K  
    /// </summary>
    public const ushort BR_30K = 0x800F;
    /// <summary>
    /// BR_300K
    /// </summary>
    public const ushort BR_300K = 0x8010;

    /// <summary>
    /// BR_LASTINDEX
    /// </summary>
    public const ushort BR_LASTINDEX = 0x8010;
    #endregion BitRate Index

    #region Capability values
		#region Modes
		/// <summary>
		/// CAP_MODE_NORMAL 
		/// </summary>
		public const byte CAP_MODE_NORMAL = 0x01;
		/// <summary>
		/// CAP_MODE_LISTEN_ONLY 
		/// </summary>
		public const byte CAP_MODE_LISTEN_ONLY = 0x02;
		/// <summary>
		/// CAP_MODE_LOOP_BACK 
		/// </summary>
		public const byte CAP_MODE_LOOP_BACK = 0x04;
		/// <summary>
		/// CAP_MODE_SLEEP 
		/// </summary>
		public const byte CAP_MODE_SLEEP = 0x08;
		#endregion Modes

		#region TX-Modes
		/// <summary>
		/// CAP_TXMODE_ONE_SHOT
		/// </summary>
		public const byte CAP_TXMODE_ONE_SHOT = 0x01;
		/// <summary>
		/// CAP_TXMODE_TIMESTAMP
		/// </summary>
		public const byte CAP_TXMODE_TIMESTAMP = 0x02;
		#endregion TX-Modes

		#region Hardware-Controllers
		/// <summary>
		/// CAP_CONTR_EXTERNAL 
		/// </summary>
		public const byte CAP_CONTR_EXTERNAL = 0x00;
		/// <summary>
		/// CAP_CONTR_MCP2515 
		/// </summary>
		public const byte CAP_CONTR_MCP2515 = 0x01;
		/// <summary>
		/// CAP_CONTR_SJA1000 
		/// </summary>
		public const byte CAP_CONTR_SJA1000 = 0x02;
		/// <summary>
		/// CAP_CONTR_INTERNAL 
		/// </summary>
		public const byte CAP_CONTR_INTERNAL = 0x80;
		/// <summary>
		/// CAP_CONTR_LPC 
		/// </summary>
		public const byte CAP_CONTR_LPC = 0x81;
		/// <summary>
		/// CAP_CONTR_STM32 
		/// </summary>
		public const byte CAP_CONTR_STM32 = 0x82;
		/// <summary>
		/// CAP_CONTR_STM_8
		/// </summary>
		public const byte CAP_CONTR_STM8 = 0x83;
		/// <summary>
		/// CAP_CONTR_PIC 
		/// </summary>
		public const byte CAP_CONTR_PIC = 0x84;
		/// <summary>
		/// CAP_CONTR_PIC_ECAN 
		/// </summary>
		public const byte CAP_CONTR_PIC_ECAN = 0x85;
		#endregion Hardware-Controllers

		#region Physical Layer-Types
		/// <summary>
		/// CAP_PHYS_HS - High Speed CAN-BUS acc. ISO-11898 (max 1MBit/s)
		/// </summary>
		public const byte CAP_PHYS_HS = 0x01;
		/// <summary>
		/// CAP_PHYS_LS - Low Speed Single-Wire CAN-BUS acc. SAE J2411 (max. 125KBit/s)
		/// </summary>
		public const byte CAP_PHYS_LS = 0x02;
		/// <summary>
		/// CAP_PHYS_SW - Single Wire CAN (General Motor) (max. 33,3KBit/s)
		/// </summary>
		public const byte CAP_PHYS_SW = 0x04;
		/// <summary>
		/// CAP_PHYS_J1708 acc. SAE J1708 (max. 19,2 KBit/s)
		/// </summary>
		public const byte CAP_PHYS_J1708 = 0x08;
		/// <summary>
		/// CAP_PHYS_LIN - LIN-Bus (max. 20 KBit/s)
		/// </summary>
		public const byte CAP_PHYS_LIN = 0x10;
		/// <summary>
		/// CAP_PHYS_KLINE K-Line
		/// </summary>
		public const byte CAP_PHYS_KLINE = 0x20;
		#endregion Physical Layer-Types

		#region Physical Loads
		/// <summary>
		/// CAP_PHYS_LOAD - With internal load configurable (HS-CAN is always devicenet conform)
		/// </summary>
		public const byte CAP_PHYS_LOAD = 0x01;
		#endregion Physical Loads

		#region BitRates
		/// <summary>
		/// CAP_BITRATE_INDEX
		/// </summary>
		public const byte CAP_BITRATE_INDEX = 0x01;
		/// <summary>
		/// CAP_BITRATE_CUSTOM 
		/// </summary>
		public const byte CAP_BITRATE_CUSTOM = 0x02;
		/// <summary>
		/// CAP_BITRATE_AUTOMATIC 
		/// </summary>
		public const byte CAP_BITRATE_AUTOMATIC = 0x04;
    #endregion BitRates
    #endregion

    #region EVENT-values
		#region Event Level
		/// <summary>
		/// Bereich Level 0
		/// </summary>
		public const byte EVT_LEVEL_RX_MSG = 0x00;
		/// <summary>
		/// Timestamp only per meaningful events
		/// </summary>
		public const byte EVT_LEVEL_TIME_STAMP = 0x01;
		/// <summary>
		/// Conditions for new bit rate and TX-Modes
		/// </summary>
		public const byte EVT_LEVEL_TX_MSG = 0x02;

		/// <summary>
		/// all state changes Busmode
		/// </summary>
		public const byte EVT_LEVEL_BUS_STATE = 0x03;
		/// <summary>
		/// all state changes Busmode + Count
		/// </summary>
		public const byte EVT_LEVEL_COUNTS = 0x04;
		/// <summary>
		/// all state changes + Errors Busmode
		/// </summary>
		public const byte EVT_LEVEL_ERRORS = 0x05;
		#endregion Event Level

		#region Event Test
		/// <summary>
		/// A message was received from CANBUS
		/// </summary>
		public const byte EVT_TYPE_RX = 0x00;
		/// <summary>
		/// transmission start (current time stamp)
		/// </summary>
		public const byte EVT_TYPE_START_TX = 0x01;
		/// <summary>
		/// transmission end (current time stamp)
		/// </summary>
		public const byte EVT_TYPE_END_TX = 0x02;
		/// <summary>
		/// The transmitting message was cancelled due to arbitration loss
		/// </summary>
		public const byte EVT_TYPE_ABORT_TX = 0x03;
		/// <summary>
		/// The BUS status has changed (Event.BusMode is valid) only EVT_LEVEL_STATE
		/// </summary>
		public const byte EVT_TYPE_BUS_STATE = 0x04;
		/// <summary>
		/// The BUS Error Counter has changed (current message) only EVT_LEVEL_COUNTS
		/// </summary>
		public const byte EVT_TYPE_ERROR_COUNTS = 0x05;
		/// <summary>
		/// An error was detected (see EXT EventError[Arbitration] for details) only EVT_LEVEL_PROTO
		/// </summary>
		public const byte EVT_TYPE_BUS_ERROR = 0x06;

		/// <summary>
		/// Error that was detected in the arbitration phase
		/// </summary>
		public const byte EVT_TYPE_ARBITRATION_ERROR = 0x07;
		#endregion

		#region Event Types
		/// <summary>
		/// time stamp only
		/// </summary>
		public const byte EVT_STAMP_INC = 0x0F;
		#endregion Event Types

		#region Event Info (Bus Status)
		/// <summary>
		/// running in ERROR ACTIVE mode
		/// </summary>
		public const byte BUS_STATE_ERROR_ACTIVE = 0x00;
		/// <summary>
		/// running in ERROR ACTIVE mode, but with warnings
		/// </summary>
		public const byte BUS_STATE_ERROR_ACTIVE_WARN = 0x01;
		/// <summary>
		/// running in ERROR PASSIVE mode
		/// </summary>
		public const byte BUS_STATE_ERROR_PASSIVE = 0x02;
		/// <summary>
		/// running in BUSOFF mode
		/// </summary>
		public const byte BUS_STATE_BUSOFF = 0x03;
		#endregion Event Info (Bus Status)
	#endregion EVENT-values

    #region Message-values
		#region Message Info
		/// <summary>
		/// MES_INFO_EXT Message im erweiterten Format (extended ID) gesendet
		/// </summary>
		public const byte MES_INFO_EXT = 0x01;
		/// <summary>
		/// MES_INFO_RTR Message ist ein Remote-Request
		/// </summary>
		public const byte MES_INFO_RTR = 0x02;
		/// <summary>
		/// MES_INFO_ONESHOT Nachricht nur einmal senden (falls fehlgeschlagen, löschen)
		/// </summary>
		public const byte MES_INFO_ONESHOT = 0x04;
		#endregion Message Info
	#endregion Message-values

    #region DEVICE-OPERATIONS
		#region Connect-device-Operations
		/// <summary>
		/// DEVOP_CREATE
		/// </summary>
		public const int DEVOP_CREATE = 0;
		/// <summary>
		/// DEVOP_CREATEHANDLE
		/// </summary>
		public const int DEVOP_CREATEHANDLE = 1;
		/// <summary>
		/// DEVOP_OPEN
		/// </summary>
		public const int DEVOP_OPEN = 2;
		/// <summary>
		/// DEVOP_CLOSE
		/// </summary>
		public const int DEVOP_CLOSE = 3;
		/// <summary>
		/// DEVOP_DESTROYHANDLE
		/// </summary>
		public const int DEVOP_DESTROYHANDLE = 4;
		/// <summary>
		/// DEVOP_DESTROY
		/// </summary>
		public const int DEVOP_DESTROY = 5;
		#endregion Connect-device-Operations

		#region Mapped Errors HRESULT General SlCan 
		/// <summary>
		/// Mapped HRESULT from Error INVALID_HANDLE_VALUE
		/// </summary>
		public const uint INVALID_HANDLE_ERROR = 0xE002A001;
		/// <summary>
		/// Mapped HRESULT from Error INVALID_HANDLE_VALUE
		/// </summary>
		public const uint DEVICE_INVALID_HANDLE_ERROR = 0xE002A1E0;
		/// <summary>
		/// Mapped HRESULT from Error INVALID_HANDLE_VALUE
		/// </summary>
		public const uint HANDLE_INIT_ERROR = 0xE002A017;
		/// <summary>
		/// Mapped HRESULT from Error INVALID_HANDLE_VALUE
		/// </summary>
		public const uint DEVICE_NOTOPEN_ERROR = 0xE002A121;
		#endregion Mapped Errors HRESULT General SlCan 
		#endregion DEVICE-OPERATIONS

    #region TxStatus
    /// <summary>
    /// TxStatus - Transmitted ok
    /// </summary>
    public const byte TX_STATUS_OK = 0x00;
    /// <summary>
    /// TxStatus - Timeout (No Bus-connection)
    /// </summary>
    public const byte TX_STATUS_TIMEOUT = 0x01;
    /// <summary>
    /// TxStatus - Busoff
    /// </summary>
    public const byte TX_STATUS_BUSOFF = 0x02;
    /// <summary>
    /// TxStatus - Aborted (no arbitrationwin)
    /// </summary>
    public const byte TX_STATUS_ABORT = 0x03;
    /// <summary>
    /// TxStatus - No TXBuffer used. 
    /// </summary>
    public const byte TX_STATUS_NOT_ENA = 0x04;
    /// <summary>
    /// TxStatus - Tx Error one-shot.
    /// </summary>
    public const byte TX_STATUS_ERROR_ONE_SHOT = 0x05;
    /// <summary>
    /// TxStatus - Invalid Device-Mode (Config-Mode? / Loop-back doesn't send)
    /// </summary>
    public const byte TX_STATUS_INVALID_MODE = 0x06;
    /// <summary>
    /// TxStatus - Unknown Error
    /// </summary>
    public const byte TX_STATUS_UNKNOWN = 0x0F;
    #endregion

    #region EventErrorType 
    /// <summary>
    /// Bit Error
    /// </summary>
    public const byte EVT_ERR_TYPE_BIT = 0;
    /// <summary>
    /// Form Error
    /// </summary>
    public const byte EVT_ERR_TYPE_FORM = 1;
    /// <summary>
    /// Stuff Error
    /// </summary>
    public const byte EVT_ERR_TYPE_STUFF = 2;
    /// <summary>
    /// Other Errors
    /// </summary>
    public const byte EVT_ERR_TYPE_OTHER = 3;

    #endregion

    #region EventErrorFrame
    /// <summary>
    /// Bit Error during SEND
    /// </summary>
    public const byte EVT_ERR_DIR_TX = 0;
    /// <summary>
    /// Bit Error during RX
    /// </summary>
    public const byte EVT_ERR_DIR_RX = 1;
    #endregion

    #region EventErrorArbitration
    /// <summary>
    /// Values for Event.ErrFrame, named by the ErrorFrame enum. The codes are not consecutive:
    /// 0x00, 0x01, 0x10, 0x14 and 0x15 have no constant, so lookups must go by value, not by
    /// position.
    /// </summary>
    public const byte EVT_ERR_FRAME_SOF = 0x03;
    public const byte EVT_ERR_FRAME_ID28_ID21 = 0x02;
    public const byte EVT_ERR_FRAME_ID20_ID18 = 0x06;
    public const byte EVT_ERR_FRAME_SRTR = 0x04;
    public const byte EVT_ERR_FRAME_IDE = 0x05;
    public const byte EVT_ERR_FRAME_ID17_ID13 = 0x07;
    public const byte EVT_ERR_FRAME_ID12_ID5 = 0x0F;
    public const byte EVT_ERR_FRAME_ID4_ID0 = 0x0E;
    public const byte EVT_ERR_FRAME_RTR = 0x0C;
    public const byte EVT_ERR_FRAME_RSRV0 = 0x0D;
    public const byte EVT_ERR_FRAME_RSRV1 = 0x09;
    public const byte EVT_ERR_FRAME_DLC = 0x0B;
    public const byte EVT_ERR_FRAME_DATA = 0x0A;
    public const byte EVT_ERR_FRAME_CRC_SEQ = 0x08;
    public const byte EVT_ERR_FRAME_CRC_DEL = 0x18;
    public const byte EVT_ERR_FRAME_ACK_SLOT = 0x19;
    public const byte EVT_ERR_FRAME_ACK_DEL = 0x1B;
    public const byte EVT_ERR_FRAME_EOF = 0x1A;
    public const byte EVT_ERR_FRAME_INTER = 0x12;
    public const byte EVT_ERR_FRAME_AER_FLAG = 0x11;
    public const byte EVT_ERR_FRAME_PER_FLAG = 0x16;
    public const byte EVT_ERR_FRAME_TDB = 0x13;
    public const byte EVT_ERR_FRAME_ERR_DEL = 0x17;
    public const byte EVT_ERR_FRAME_OVER_FLAG = 0x1C;
    #endregion

    #region Purge
    /// <summary>
    /// Abort last request for transmit (TxTask)
    /// </summary>
    public const byte PURGE_TX_ABORT = 0x01;
    /// <summary>
    /// Abort last request for receive  (RxTask)   
    /// </summary>
    public const byte PURGE_RX_ABORT = 0x02;
    /// <summary>
    /// Clear pending messages for transmit (in TxTask)
    /// </summary>
    public const byte PURGE_TX_CLEAR = 0x04;
    /// <summary>
    /// Clear pending messages for receive (in RxTask)
    /// </summary>
    public const byte PURGE_RX_CLEAR = 0x08;
    #endregion

    #region Functions
    /// <summary>
    /// Returns INVALID_HANDLE_VALUE
    /// </summary>
    public const uint INVALID_HANDLE_VALUE = 0xFFFFFFFF;
		#region Initialization
		/// <summary>
		/// Initialization of the library.
		/// </summary>
		/// <param name="DeviceProc">
		/// Callback-Function for Device-Assing - supported from WDM Driver
		/// </param>
		/// <param name="DeviceListProc">
		/// Callback-Function for Device-Listing
		/// </param>
		/// <returns>
		/// true = successfull , false = Error (GetLastError).
		/// </returns>
		/// <remarks>
		/// System Error: HANDLE_INIT_ERROR
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_Load", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool Load([MarshalAs(UnmanagedType.FunctionPtr)] DeviceCallBack DeviceProc, [MarshalAs(UnmanagedType.FunctionPtr)] DeviceListCallBack DeviceListProc);

		/// <summary>
		/// Release the library.
		/// </summary>
		/// <param name="bDoCallBack">true = inform application about all devices
		/// </param>
		/// <returns>
		/// true = successfull , false = Error (GetLastError).
		/// </returns>
		/// <remarks>
		/// System Error: HANDLE_INIT_ERROR
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_Free", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool Free(bool bDoCallBack);

		/// <summary>
		/// Update all configuration settings
		/// </summary>
		/// <returns>
		/// true = successfull , false = Error (GetLastError). 
		/// </returns>
		/// <remarks>
		/// System Error:HANDLE_INIT_ERROR
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_Update", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool Update();
		#endregion
		#region Device Handling
		/// <summary>
		/// Returns the number of devices available.
		/// </summary>
		/// <returns>
		/// Number of Devices
		/// </returns>
		/// <remarks>
		/// System Error:HANDLE_INIT_ERROR 
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_GetDeviceCount", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern uint GetDeviceCount();

		/// <summary>
		/// Get the Device-Handle on Index
		/// </summary>
		/// <param name="dwIndex">
		/// Devie-Index
		/// </param>
		/// <returns>
		/// The handle of the device or INVALID_HANDLE_VALUE (GetLastError).
		/// </returns>
		/// <remarks>
		/// System Error: INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_GetDevice", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern IntPtr GetDevice(uint dwIndex);

		/// <summary>
		/// Get Device-List-Infos by PROPERTY_INDEX_...
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="dwIndex">
		/// Property-Index
		/// </param>
		/// <param name="pInfo">
		/// Returned Info as ASCIIZ
		/// </param>
		/// <param name="dwSize">
		/// Defined Size of pInfo on entry, Copy-Size on exit.
		/// </param>
		/// <returns>
		/// true = pInfo copied , false = Error (pInfo = n/a).
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetProperty", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern uint DeviceGetProperty(IntPtr hDevice,
			uint dwIndex,
			[MarshalAs(UnmanagedType.LPStr), Out] StringBuilder pInfo,
			int dwSize);

		/// <summary>
		/// Set Device-Context 
		/// </summary>
		/// <param name="hDevice"> 
		/// Device-Handle
		/// </param>
		/// <param name="pBuf">
		/// Pointer to buffer
		/// </param>
		/// <param name="dwBufSize">
		/// Reserved
		/// </param>
		/// <returns>Previous Context
		/// </returns>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceSetContext", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern IntPtr DeviceSetContext(IntPtr hDevice,
			IntPtr pBuf,
			uint dwBufSize);

		/// <summary>
		/// Get Device-Context 
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <returns>
		/// Pointer to context buffer
		/// </returns>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetContext", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern IntPtr DeviceGetContext(IntPtr hDevice);

		/// <summary>
		/// Get Device-Context 
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <returns>Size of context buffer
		/// </returns>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetContextSize", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern uint DeviceGetContextSize(IntPtr hDevice);

		/// <summary>
		/// Returns the capabilities of this device.
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="Cap">
		/// Reference to Capabilitiystructure in the Library
		/// </param>
		/// <returns>
		/// true = capabilities valid , false = Error.
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetCapabilities", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceGetCapabilities(
			IntPtr hDevice,
			[Out] out Capability Cap);

		/// <summary>
		/// Open the device if not already opened. Opening a not available device, without a system restart, 
		/// not possible. Use a valid handle from GetDevice.
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <returns>
		/// true = opened , false = Error.
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE, DEVICE_NOTOPEN_ERROR
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceOpen", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceOpen(IntPtr hDevice);

		/// <summary>
		/// Close the device.
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <returns>
		/// true = closed, false = Error.
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE, DEVICE_NOTOPEN_ERROR
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceClose", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceClose(IntPtr hDevice);

		/// <summary>
		/// Set the CAN-Device in a new Mode.
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="dwMode">
		/// Bus-mode
		/// </param>
		/// <returns>
		/// true = mode is set, false = Error.
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE, DEVICE_NOTOPEN_ERROR
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceSetMode", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceSetMode(IntPtr hDevice, uint dwMode);

		/// <summary>
		/// Returns the current mode from the device.
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="dwMode">
		/// Returned Mode
		/// </param>
		/// <returns>
		/// true = Mode valid , false = Error (Mode = n/a)
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE, DEVICE_NOTOPEN_ERROR
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetMode", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceGetMode(
			IntPtr hDevice,
			[Out] out uint dwMode);

		/// <summary>
		/// Returns the current state from the device.
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="dwState">
		/// Returned State: Open = 1 (true)
		/// </param>
		/// <returns>
		/// true = mode is set, false = Error (State = 0 = false).
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetState", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceGetState(IntPtr hDevice,
			[Out] out uint dwState);

		/// <summary>
		/// Set Write-Timeout for Device.
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="dwMilliseconds">
		/// Requested Timeout
		/// </param>
		/// <returns>
		/// true = Timeout is set, false = Error
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceSetTXTimeOut", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceSetTXTimeOut(IntPtr hDevice,
			uint dwMilliseconds);

		/// <summary>
		/// Return Write-Timeout for Device.
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="dwMilliseconds">
		/// Returned Timeout on Call
		/// </param>
		/// <returns>
		/// true = Timeout valid, false = Error (Timeout = n/a)
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetTXTimeOut", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceGetTXTimeOut(IntPtr hDevice,
				[Out] out uint dwMilliseconds);

		/// <summary>
		/// Returns the used bit-rate 
		/// </summary>
        /// <param name="hDevice">
        /// Device-Handle
        /// </param>
		/// <param name="bitrate">
		/// Registervalues
		/// </param>
		/// <returns>
		/// true = bitrate is valid, false = Error (bitrate values = n/a)
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetBitRate", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern bool DeviceGetBitRate(IntPtr hDevice,
				[Out] out BitRate bitrate);

		/// <summary>
		/// Set a new bit-rate
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="bitrate">
		/// Registervalues
		/// </param>
		/// <returns>
		/// true = bitrate is set, false = Error
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceSetBitRate", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceSetBitRate(IntPtr hDevice,
            [In] ref BitRate bitrate);

		/// <summary>
		/// Activate/Deactivate the internal 120R-Resistor
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="bValue">
		/// 1 = On, 0 = Off
		/// </param>
		/// <returns>
		/// true = 120R state is set, false = Error
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceEnaRec", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceEnaRec(IntPtr hDevice,
			byte bValue);

		/// <summary>
		/// Set a new CAN-Receive Latency
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="bValue">
		/// Latency (0..10ms)
		/// </param>
		/// <returns>
		/// true = latency is set, false = Error
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceSetLatency", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceSetLatency(IntPtr hDevice,
			byte bValue);

		/// <summary>
		/// Returns the used CAN-Receive Latency.
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="pbValue">
		/// Returned Latency in ms on Call
		/// </param>
		/// <returns>
		/// true = Latency time is valid , false = Error (Latency time = n/a).
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetLatency", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceGetLatency(IntPtr hDevice,
			[Out] out byte pbValue);

		/// <summary>
		/// Abort TxTask or Clear pending TxMessages (also RxTask by Purge).
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="bValue">
		/// Purge-Value (PURGE_...).
		/// </param>
		/// <returns>
		/// true = done, false = Error.
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DevicePurge", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DevicePurge(IntPtr hDevice,
			byte bValue);

		/// <summary>
		/// Set Event-Level
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="bValue">
		/// New Eventlevel (EVT_LEVEL_...). LEVEL_STATE is default. Use LEVEL_ERRORS for SLAnalyzer.
		/// </param>
		/// <returns>
		/// true = set, false = Error
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceSetEventLevel", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceSetEventLevel(IntPtr hDevice,
			byte bValue);

		/// <summary>
		/// Returns the Event-Level
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="pbValue">
		/// Current Eventlevel on Call (EVT_LEVEL_...)
		/// </param>
		/// <returns>
		/// true = Level is valid , false = Error (eventlevel = n/a).
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetEventLevel", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceGetEventLevel(IntPtr hDevice,
			[Out] out byte  pbValue);

		/// <summary>
		/// Set a new TimeStamp (bound to open / close).
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="Value">
		/// New TimeStamp >= 0, 0 = current time.
		/// </param>
		/// <returns>
		/// true = set, false = Error
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceSetStartTimeStamp", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceSetStartTimeStamp(IntPtr hDevice,
		[In] ref UInt64 Value);

		/// <summary>
		/// Returns the StartTimeStamp (0..234.000h).
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="pValue">
		/// Returned StartTimeStamp on Call
		/// </param>
		/// <returns>
		/// true = TimeStamp is valid , false = Error (TimeStamp = n/a).
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetStartTimeStamp", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceGetStartTimeStamp(IntPtr hDevice,
			[Out] out UInt64 pValue);

		/// <summary>
		/// Returns the current TimeStamp (0..234.000h).
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="pValue">
		/// Returned TimeStamp on Call
		/// </param>
		/// <returns>
		/// true = TimeStamp is valid , false = Error (TimeStamp = n/a).
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetTimeStamp", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceGetTimeStamp(IntPtr hDevice,
			[Out] out UInt64 pValue);

		/// <summary>
		/// Set the TimeStamp Repetitive Resolution from Events ( 0 = off)
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="lValue">
		/// Timestamp Rep. Resolution (0 ... MaxTimeStampClock/0xFFFF).
		/// </param>
		/// <returns>
		/// true = set, false = Error
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceSetTimeStampPeriod", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceSetTimeStampPeriod(IntPtr hDevice,
			int lValue);

		/// <summary>
		/// Get the TimeStamp Repetitive Resolution from DLL-Messages.
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="lValue">
		/// Current Timestamp Resolution on Call
		/// </param>
		/// <returns>
		/// true = Value is valid , false = Error (Value = n/a).
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetTimeStampPeriod", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceGetTimeStampPeriod(IntPtr hDevice,
			[Out] out int lValue);

		/// <summary>
		/// Activates the CAN extended mode
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="bValue">
		/// 0 = default, 1 = Exit Initiale, 0xFF= clean (With return FALSE!)
		/// </param>
		/// <returns>
		/// true = set, false = Error
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceSetExMode", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceSetEXMode(IntPtr hDevice,
			byte bValue);

		/// <summary>
		/// Get extended mode
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="pbValue">
		/// Current CAN extended mode on Call
		/// </param>
		/// <returns>
		/// true = Value is valid , false = Error (Extended mode = n/a).
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceGetExMode", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceGetExMode(IntPtr hDevice,
			[Out] out byte pbValue);
		#endregion
		#region Message Transmitting/Receiving
		/// <summary>
		/// Write CAN-Messages
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="pMsg">
		/// Reference to message array
		/// </param>
		/// <param name="dwCount">
		/// Count of Messages in Array
		/// </param>
		/// <param name="pbStatus">
		/// Returns TxStatus of each Message (in Array)
		/// </param>
		/// <returns>
		/// True = All Messages are sent, false = Error/Not Transmitted (TxStatus)
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceWriteMessages", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceWriteMessages(IntPtr hDevice,
				[In][Out] Message[] pMsg,
				UInt32 dwCount,
				[Out] byte[] pbStatus);

		/// <summary>
		/// Read CAN-Messages
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="dwTimeOut">
		/// Timeout of non-Blocking Read
		/// </param>
		/// <param name="pMsg">
		/// Reference to ReceiveMessages-Array
		/// </param>
		/// <param name="dwCount">
		/// Number of Messages in Array
		/// </param>
		/// <param name="pdwCount">
		/// Number of received Messages
		/// </param>
		/// <returns>
		/// true = All Messages received, false = Error
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceReadMessages", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceReadMessages(IntPtr hDevice,
				uint dwTimeOut,
				[In][Out] Message[] pMsg,
				uint dwCount,
				[Out] out uint pdwCount);

		/// <summary>
		/// Write CAN-Messages with TxStatusType for each Message
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="pMsg">
		/// Reference to TxMessages-Array
		/// </param>
		/// <param name="dwCount">
		/// Count of Array-Elements
		/// </param>
		/// <param name="pbStatus">
		/// Returns Extended Part of Message containing TxStatus for Each Array-Element
		/// </param>
		/// <param name="pdwCount">
		/// Count of successfully transmitted Messages. 
		/// </param>
		/// <returns>
		/// true = All Messages sent, false = not all Messages are sent (TxStatus) or Error.
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceWriteMessagesEx", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceWriteMessagesEx(IntPtr hDevice,
				[In][Out] TxMessage[] pMsg,
				UInt32 dwCount,
				[Out] byte[] pbStatus,
				[Out] out uint pdwCount);
		#endregion
		#region CAN-Bus Monitoring
		/// <summary>
		/// Read CAN-Events for Monitoring
		/// </summary>
		/// <param name="hDevice">
		/// Device-Handle
		/// </param>
		/// <param name="dwTimeOut">
		/// Timeout of non-Blocking Read
		/// </param>
		/// <param name="pEvent">
		/// Reference to Events-Array
		/// </param>
		/// <param name="dwCount">
		/// Number of Events in Array
		/// </param>
		/// <param name="pdwCount">
		/// Count of received Events
		/// </param>
		/// <returns>
		/// true = All Events received, false = Error.
		/// </returns>
		/// <remarks>
		/// Property-Error INVALID_HANDLE_VALUE
		/// </remarks>
		[DllImport("slcan.dll", EntryPoint = "SlCan_DeviceReadEvents", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern bool DeviceReadEvents(IntPtr hDevice,
			uint dwTimeOut,
			[In][Out] Event[] pEvent,
			uint dwCount,
			[Out] out UInt32 pdwCount);
		#endregion
		#region Additional Functions
	/// <summary>
	/// Get Device-List-Infos by PROPERTY_INDEX_...
	/// </summary>
	/// <param name="hDevice">
	/// Device-Handle
	/// </param>
	/// <param name="infoindex">
	/// Requested info from index
	/// </param>
	/// <returns>
	/// Returned Info as string if no error
	/// </returns>
		public static string DeviceGetProperty(IntPtr hDevice, uint infoindex)
		{
			// The native side is given a size of 250, leaving spare room in the 255-character
			// builder. Only the buffer contents are returned; the native status is not passed on.
			StringBuilder sb = new StringBuilder(255);
			DeviceGetProperty(hDevice, infoindex, sb, 250);

			return sb.ToString();

		}

        /// <summary>
        /// Use this funktion if you don't want get a device by Handle 
        /// and you get the serial from INI-File or user-Settings
        /// </summary>
        /// <param name="serial">
        /// Requested Interface-Adaptor
        /// </param>
        /// <returns>
        /// The static handle to the device found or INVALID_HANDLE_VALUE
        /// </returns>
        public static System.IntPtr GetDeviceBySerial(string serial)
        {
            // GetDeviceCount is called on every pass, so devices added or removed during the scan
            // change the bound.
            for (uint i = 0; i < GetDeviceCount(); i++)
            {
                IntPtr hDevice = GetDevice(i);
                // The first device whose serial matches wins. String == compares ordinally and is
                // case-sensitive.
                if (DeviceGetProperty(hDevice, SlCan.PROPERTY_INDEX_SERIAL) == serial)
                    return hDevice;
            }
            // The unchecked cast turns 0xFFFFFFFF into -1, so the IntPtr holds -1 on 32-bit and
            // 64-bit processes alike.
            return new IntPtr(unchecked((int)INVALID_HANDLE_VALUE));
        }
		#endregion
	#endregion Functions

    #region Enums
    /// <summary>
    /// Event types of Event.EventType (EVT_TYPE_...)
    /// </summary>
    public enum EventType : byte
    {
        /// <summary>
        /// Members equal the EVT_TYPE constants, so Event.EventType can be cast directly.
        /// EVT_STAMP_INC (0x0F) has no member and casts to an undefined value.
        /// </summary>
        ET_RX = EVT_TYPE_RX,
        ET_TX_BEGIN = EVT_TYPE_START_TX,
        ET_TX_END = EVT_TYPE_END_TX,
        ET_TX_ABORT = EVT_TYPE_ABORT_TX,
        ET_BUS_MODE = EVT_TYPE_BUS_STATE,
        ET_ERROR_COUNTERS = EVT_TYPE_ERROR_COUNTS,
        ET_ERROR = EVT_TYPE_BUS_ERROR,
        ET_ARBITRATION = EVT_TYPE_ARBITRATION_ERROR,
    }

    /// <summary>
    /// Bus modes of Event.BusMode (BUS_STATE_...)
    /// </summary>
    public enum BusMode : byte
    {
        /// <summary>
        /// Members equal the BUS_STATE constants (0 to 3), so Event.BusMode can be cast directly.
        /// </summary>
        BM_ON_ERROR_ACTIVE = BUS_STATE_ERROR_ACTIVE,
        BM_ON_ERROR_ACTIVE_WARN = BUS_STATE_ERROR_ACTIVE_WARN,
        BM_ON_ERROR_PASSIVE = BUS_STATE_ERROR_PASSIVE,
        BM_OFF = BUS_STATE_BUSOFF,
    }

    /// <summary>
    /// Error types of Event.ErrType (EVT_ERR_TYPE_...)
    /// </summary>
    public enum ErrorType : byte
    {
        ET_BIT_ERROR = EVT_ERR_TYPE_BIT,
        ET_FORM_ERROR = EVT_ERR_TYPE_FORM,
        ET_STUFF_ERROR = EVT_ERR_TYPE_STUFF,
        /// <summary>
        /// This member takes the value of EVT_ERR_TYPE_OTHER, which is 3.
        /// </summary>
        ET_CRC_OR_ACK_ERROR = EVT_ERR_TYPE_OTHER,
    }

    /// <summary>
    /// Frame fields of Event.ErrFrame (EVT_ERR_FRAME_...)
    /// </summary>
    public enum ErrorFrame : byte
    {
        /// <summary>
        /// Declaration order does not follow the values. Example: EF_SOFB is 0x03 and EF_I28_I21B
        /// is 0x02.
        /// </summary>
        EF_SOFB = EVT_ERR_FRAME_SOF,
        EF_I28_I21B = EVT_ERR_FRAME_ID28_ID21,
        EF_I20_I18B = EVT_ERR_FRAME_ID20_ID18,
        EF_SRB = EVT_ERR_FRAME_SRTR,
        EF_IDEB = EVT_ERR_FRAME_IDE,
        EF_I17_I13 = EVT_ERR_FRAME_ID17_ID13,
        EF_I12_I05 = EVT_ERR_FRAME_ID12_ID5,
        EF_I04_I00 = EVT_ERR_FRAME_ID4_ID0,
        EF_RTRB = EVT_ERR_FRAME_RTR,
        EF_R1B = EVT_ERR_FRAME_RSRV1,
        EF_R0B = EVT_ERR_FRAME_RSRV0,
        EF_DLCF = EVT_ERR_FRAME_DLC,
        EF_DATF = EVT_ERR_FRAME_DATA,
        EF_CRCS = EVT_ERR_FRAME_CRC_SEQ,
        EF_CRCB = EVT_ERR_FRAME_CRC_DEL,
        EF_ACKS = EVT_ERR_FRAME_ACK_SLOT,
        EF_ACKB = EVT_ERR_FRAME_ACK_DEL,
        EF_EOFB = EVT_ERR_FRAME_EOF,
        EF_ITMB = EVT_ERR_FRAME_INTER,
        EF_EAFB = EVT_ERR_FRAME_AER_FLAG,
        EF_EPFB = EVT_ERR_FRAME_PER_FLAG,
        EF_EDLB = EVT_ERR_FRAME_TDB,
        EF_EDB = EVT_ERR_FRAME_ERR_DEL,
        EF_OFB = EVT_ERR_FRAME_OVER_FLAG,
    }

    /// <summary>
    /// Operations of the DeviceCallBack (DEVOP_CREATEHANDLE on new Device inserted, DEVOP_DESTROYHANDLE on removed)
    /// </summary>
    public enum DeviceCallBackOperation : uint
    {
        /// <summary>
        /// Arrival is 1 and removal is 4, matching DEVOP_CREATEHANDLE and DEVOP_DESTROYHANDLE.
        /// </summary>
        CBO_DEVICE_ARRIVAL = DEVOP_CREATEHANDLE,
        CBO_DEVICE_REMOVAL = DEVOP_DESTROYHANDLE,
        /// <summary>
        /// DEVOP_DESTROY + 1 gives 6, and the implicit increment makes the next three members 7, 8
        /// and 9. A new DEVOP constant above 5 would collide with them.
        /// </summary>
        CBO_CONNECTION_LOST = DEVOP_DESTROY + 1,
        CBO_CONNECTION_RESTORED,
        CBO_DEVICE_INTERNAL_ERROR,
        CBO_DEVICE_HARDWARE_ERROR,
    }

    /// <summary>
    /// Device properties (PROPERTY_INDEX_...)
    /// </summary>
    public enum DeviceProperty : uint
    {
        /// <summary>
        /// The only member, equal to PROPERTY_INDEX_DEVICEDESC (2).
        /// </summary>
        DP_INFO_TYPE = PROPERTY_INDEX_DEVICEDESC,
    }

    /// <summary>
    /// Device modes (MODE_...)
    /// </summary>
    public enum DeviceMode : uint
    {
        /// <summary>
        /// DM_STARTED equals MODE_NORMAL (1), and DM_WAITED equals MODE_CONFIG (0).
        /// </summary>
        DM_STARTED = MODE_NORMAL,
        DM_WAITED = MODE_CONFIG,
    }
    #endregion Enums

    #region Structurs

		#region Callback-Delegates
			/// <summary>
			/// Callback Procedure of Plug&amp;Play Devices
			/// </summary>
			/// <param name="hDevice">
			/// A Handle of inserted/removed Device. Use on DEVOP_CREATEHANDLE only.
			/// </param>
			/// <param name="dwIndex">
			/// Index of the Device if opened. -1 if not opened.
			/// </param>
			/// <param name="dwOperation">
			/// One of the DEVOP_ Operations.
			/// </param>
			/// <param name="pContext">
			/// Current Device-Context. Use DeviceSetContext to set a new Context.
			/// </param>
			/// <param name="dwContextSize">
			/// Size of pContext.
			/// </param>
			/// <remarks>
			/// Operations: DEVOP_CREATEHANDLE on new Device inserted, DEVOP_DESTROYHANDLE on removed. 
			/// DEVOP_OPEN on Device open. DEVOP_CLOSE on Device closed.
			/// DEVOP_CREATE after Initialization.
			/// </remarks>
			public delegate void DeviceCallBack(IntPtr hDevice, uint dwIndex, uint dwOperation, IntPtr pContext, uint dwContextSize);

			/// <summary>
			/// Callback procedure of Device-List
			/// </summary>
			/// <param name="hDevice">
			/// A Handle of Device to inform device-properties
			/// </param>
			/// <param name="dwIndex">
			/// Index in the List of Devices
			/// </param>
			/// <param name="pContext">
			/// Pointer to Informationbuffer
			/// </param>
			/// <param name="dwContextSize">
			/// Size of Informationbuffer
			/// </param>
			/// <remarks>
			/// Use Property-Index values for pack of Data into pContext to get Access on device properties
			/// </remarks>
			public delegate void DeviceListCallBack(IntPtr hDevice, uint dwIndex, IntPtr pContext, uint dwContextSize);
		#endregion Callback-Delegates

		#region Bitrate
			/// <summary>
			/// Registervalues for non-standard Bitrates
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack=1)]
			public struct BitRate
			{
				/// <summary>
				/// BitRatePrescaler (BRP) value
				/// </summary>
				public UInt16 BRP;
				/// <summary>
				/// TSeg 1
				/// </summary>
				public byte TSEG1;
				/// <summary>
				/// TSeg2
				/// </summary>
				public byte TSEG2;
				/// <summary>
				/// Synchronisationsjump Width
				/// </summary>
				public byte SJW;
				/// <summary>
				/// Sampling-Rate SAM 3 = 3  Samples, 1= 1 Sample
				/// </summary>
				public byte SAM;
			}
		#endregion Bitrate
		#region Capability
        /// <summary>
		/// Capabilities: CAN device type and allowed Operations (for resource definition)
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct Capability
		{
			/// <summary>
			/// supported bus Modes (BusOFF-State not required)
			/// </summary>
			public byte bModes;
			/// <summary>
			/// supported TxModes (OneShot, TimeStamp)
			/// </summary>
			public byte bTXModes;
			/// <summary>
			/// highest supported EventLevel
			/// </summary>
			public byte bMaxEventLevel;
			/// <summary>
			/// used CAN-Controller
			/// </summary>
			public byte bController;
			/// <summary>
			/// supported Physical Layer
			/// </summary>
			public byte bPhysical;
			/// <summary>
			/// Internal physical Load (120E)
			/// </summary>
			public byte bPhysicalLoad;
			/// <summary>
			/// supported BitRates (API-Defs, API, NonStandard)
			/// </summary>
			public byte bBitrates;
			/// <summary>
			/// device supports advanced operation modes (Save)
			/// </summary>
			public byte bAdvancedModes;
			/// <summary>
			/// CAN Base Clock Frequency in Hz
			/// </summary>
			public UInt32 dwCanBaseClk;
			/// <summary>
			/// TimeStamp Frequency (0=none, Freq in Hz)
			/// </summary>
			public UInt32 dwTimeStampClk;
			/// <summary>
			/// highest Baudrate-Prescaler
			/// </summary>
			public UInt16 wMaxBRP;
		}
		#endregion Capability

		#region CAN-Message
		/// <summary>
		/// CAN Message-Structure defines the layout of each Message 
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct Message
		{
			/// <summary>
			/// MES_INFO_...
			/// </summary>
			public byte Info;
			/// <summary>
			/// CAN-ID 11 or 29 Bit
			/// </summary>
			public UInt32 ID;
			/// <summary>
			/// Count of DataBytes (Data0..Data7)
			/// </summary>
			public byte DataCount;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data0;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data1;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data2;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data3;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data4;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data5;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data6;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data7;
		}
		#endregion CAN-Message

		#region BusState
		/// <summary>
		/// Binary Representation of the CAN-BUS states
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct State
		{
			/// <summary>
			/// EVT_INFO_BUS_STATE: (BUS_STATE_ERROR_ACTIVE, BUS_STATE_ERROR_ACTIVE_WARN, BUS_STATE_ERROR_PASSIVE, BUS_STATE_BUSOFF)
			/// </summary>
			public byte BusMode;
			/// <summary>
			/// Dummy1
			/// </summary>
			public byte Dummy1;
			/// <summary>
			/// EVT_INFO_ERROR_COUNTS: RX Error Count
			/// </summary>
			public byte ErrCountRX;
			/// <summary>
			/// EVT_INFO_ERROR_COUNTS: TX Error Count
			/// </summary>
			public byte ErrCountTX;
		}
		#endregion BusState

		#region Event (CAN-BUS Monitor)
		/// <summary>
		/// used by all EventLevels (DLLMonitoring)
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Pack=1, Size=19)]
		public struct Event
		{
			/// <summary>
			/// EVT_TYPE_...
			/// </summary>
			[FieldOffset(0)]
			public byte EventType;
			/// <summary>
			///  4ms timebase 
			/// </summary>
			[FieldOffset(1)]
			public UInt32 TimeStampLo;
			/// <summary>
			/// valid for all events Compatibility to SLCAN2
			/// </summary>
			[FieldOffset(5)]
			public byte Info;
			/// <summary>
			/// CAN-ID
			/// </summary>
			[FieldOffset(6)]
			public UInt32 ID;
			/// <summary>
			/// Count of databytes
			/// </summary>
			[FieldOffset(10)]
			public byte DataCount;
			/// <summary>
			/// Message data Byte 0
			/// </summary>
			[FieldOffset(11)]
			public byte Data0;
			/// <summary>
			/// Message data Byte 1
			/// </summary>
			[FieldOffset(12)]
			public byte Data1;
			/// <summary>
			/// Message data Byte 2
			/// </summary>
			[FieldOffset(13)]
			public byte Data2;
			/// <summary>
			/// Message data Byte 3
			/// </summary>
			[FieldOffset(14)]
			public byte Data3;
			/// <summary>
			/// Message data Byte 4
			/// </summary>
			[FieldOffset(15)]
			public byte Data4;
			/// <summary>
			/// Message data Byte 5
			/// </summary>
			[FieldOffset(16)]
			public byte Data5;
			/// <summary>
			/// Message data Byte 6
			/// </summary>
			[FieldOffset(17)]
			public byte Data6;
			/// <summary>
			/// Message data Byte 7
			/// </summary>
			[FieldOffset(18)]
			public byte Data7;
			/// <summary>
			///  1ns timebase for system
			/// </summary>
			[FieldOffset(5)]
			public UInt64 TimeStamp;
			/// <summary>
			/// busmode States
			/// </summary>
			[FieldOffset(5)]
			public byte BusMode;
			/// <summary>
			/// do not use
			/// </summary>
			[FieldOffset(6)]
			public byte Dummy1;
			/// <summary>
			/// ErrCounterRx only (error counters)
			/// </summary>
			[FieldOffset(7)]
			public byte ErrCountRx;
			/// <summary>
			///  ErrCounterTx only
			/// </summary>
			[FieldOffset(8)]
			public byte ErrCountTx;
			/// <summary>
			/// all errors, that are detected directly from framehardware
			/// </summary>
			[FieldOffset(9)]
			public byte ErrType;
			/// <summary>
			/// all errors, that are detected directly from framehardware
			/// </summary>
			[FieldOffset(10)]
			public byte ErrDir;
			/// <summary>
			/// all errors, that are detected directly from framehardware
			/// </summary>
			[FieldOffset(11)]
			public byte ErrFrame;
			/// <summary>
			///  all errors, that are detected directly from framehardware
			/// </summary>
			[FieldOffset(12)]
			public byte ErrArbitration;
		}
		#endregion

		#region Extended Tx-Message
		/// <summary>
		/// CAN Message-Structure defines the layout of each Message to transmit with a TX-Status
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct TxMessage
		{
			/// <summary>
			/// reserved
			/// </summary>
			public int Delay;
			/// <summary>
			/// MES_INFO_...
			/// </summary>
			public byte Info;
			/// <summary>
			/// CAN-ID 11 or 29 Bit
			/// </summary>
			public UInt32 ID;
			/// <summary>
			/// Count of DataBytes (Data0..Data7)
			/// </summary>
			public byte DataCount;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data0;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data1;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data2;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data3;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data4;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data5;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data6;
			/// <summary>
			/// Data
			/// </summary>
			public byte Data7;
		}
		#endregion Extended Tx-Message

		#endregion Structurs
}
