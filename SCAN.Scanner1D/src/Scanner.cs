/*
 * Wraps a native 1D barcode scanner library through P/Invoke and turns its window-message
 * notifications into a .NET event. The native side is told this object's window handle at
 * construction, and then posts WM_READMSG to it when a scan completes. WndProc checks for the
 * data-ready code and plays the configured feedback. It then reads and resets the barcode, passes
 * it to subscribers, and in continuous mode waits and triggers the next scan. Feedback and
 * continuous-scan settings are static and shared by every instance, while Dispose disables
 * scanning and unregisters the window.
 */
using System;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.WindowsCE.Forms;

namespace SCAN.Scanner1D
{
	/// <summary>
	/// Deriving from MessageWindow supplies the Hwnd that the native library posts to; the same
	/// handle is used for registration and unregistration.
	/// </summary>
	public class Scanner : MessageWindow
	{
		/// <summary>
		/// 条码类型
		/// </summary>
		public enum BarcodeType
		{
			/// <summary>
			/// Values run consecutively from 0 to 31, with UNIDENTIFY last.
			/// </summary>
			CODE_39 = 0,
			CODABAR = 1,
			CODE_128 = 2,
			DISCRETE_2OF5 = 3,
			INTERLEAVED_2OF5 = 4,
			CODE_93 = 5,
			UPC_A = 6,
			UPC_A_2SUPPS = 7,
			UPC_A_5SUPPS = 8,
			UPC_E0 = 9,
			UPC_E0_2SUPPS = 10,
			UPC_E0_5SUPPS = 11,
			EAN_8 = 12,
			EAN_13 = 13,
			EAN_13_2SUPPS = 14,
			EAN_13_5SUPPS = 15,
			MSI_PLESSEY = 16,
			EAN_128 = 17,
			UPC_E1 = 18,
			UPC_E1_2SUPPS = 19,
			UPC_E1_5SUPPS = 20,
			TRIOPTIC_CODE_39 = 21,
			BOOKLAND_EAN = 22,
			COUPON_CODE = 23,
			RSS_14 = 24,
			RSS_LIMITED = 25,
			RSS_EXPANDED = 26,
			CODE_11 = 27,
			CODE_32 = 28,
			CODE_39_FULLASCII = 29,
			ISBT_128 = 30,
			UNIDENTIFY = 31
		}

		/// <summary>
		/// 条码扫描数据
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		public struct BARCODE
		{
			/// <summary>
			/// 条码类型
			/// </summary>
			public uint type;
			/// <summary>
			/// 条码长度
			/// </summary>
			public uint len;
			/// <summary>
			/// 条码数据
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string code;
		}

		/// <summary>
		/// 扫描器参数
		/// </summary>
		public struct SCANNER_PARAMS
		{
			/// <summary>
			/// Each field is a single byte in declaration order (structs default to sequential
			/// layout), so field order and count define the memory block that SSI_GetParams and
			/// SSI_SetParams read and write.
			/// </summary>
			public byte BeeperVolume;
			public byte BeeperTone;
			public byte BeeperFrequencyAdjustment;
			public byte LaserOnTime;
			public byte AimDuration;
			public byte ScanAngle;
			public byte PowerMode;
			public byte TriggerMode;
			public byte TimeoutBetweenSameSymbol;
			public byte BeepAfterGoodDecode;
			public byte TransmitNoReadMessage;
			public byte ParameterScanning;
			public byte LinearCodeTypeSecurityLevels;
			public byte BidirectionalRedundancy;
			public byte UPC_A;
			public byte UPC_E;
			public byte UPC_E1;
			public byte EAN_8;
			public byte EAN_13;
			public byte Bookland_EAN;
			public byte Decode_UPC_EAN_Supplementals;
			public byte Decode_UPC_EAN_SupplementalRedundancy;
			public byte Transmit_UPC_A_CheckDigit;
			public byte Transmit_UPC_E_CheckDigit;
			public byte Transmit_UPC_E1_CheckDigit;
			public byte UPC_A_Preamble;
			public byte UPC_E_Preamble;
			public byte UPC_E1_Preamble;
			public byte Convert_UPC_E_to_A;
			public byte Convert_UPC_E1_to_A;
			public byte EAN_8_ZeroExtend;
			public byte Convert_EAN_8_to_EAN_13_Type;
			public byte UPC_EAN_SecurityLevel;
			public byte UCC_CouponExtendCode;
			public byte Code128;
			public byte UCC_EAN_128;
			public byte ISBT_128;
			public byte Code39;
			public byte TriopticCode39;
			public byte Covert_Code39_to_Code32;
			public byte Code32Prefix;
			public byte SetLengthForCode39;
			public byte SetLengthForCode39_2;
			public byte Code39CheckDigitVerification;
			public byte TransmitCode39CheckDigit;
			public byte Code39FullAsciiConversion;
			public byte Code93;
			public byte SetLengthForCode93;
			public byte SetLengthForCode93_2;
			public byte Code11;
			public byte SetLengthForCode11;
			public byte SetLengthForCode11_2;
			public byte Code11CheckDigitVerification;
			public byte TransmitCode11CheckDigit;
			public byte Interleaved_2_5;
			public byte SetLengthFor_I2_5;
			public byte SetLengthFor_I2_5_2;
			public byte I2_5_CheckDigitVerification;
			public byte Transmit_I2_5_CheckDigit;
			public byte Convert_I2_5_to_EAN_13;
			public byte Descrete_2_5;
			public byte SetLengthFor_D2_5;
			public byte SetLengthFor_D2_5_2;
			public byte Chinese_2_5;
			public byte Codabar;
			public byte SetLengthsForCodabar;
			public byte SetLengthsForCodabar_2;
			public byte CISI_Editing;
			public byte NOTIS_Editing;
			public byte MSI;
			public byte SetLengthsForMSI;
			public byte SetLengthsForMSI_2;
			public byte MSICheckDigits;
			public byte TransmitMSICheckDigit;
			public byte MSICheckDigitAlgorithm;
			public byte RSS_14;
			public byte RSS_Limited;
			public byte RSS_Expanded;
			public byte Covert_RSS_to_UPC_EAN;
			public byte TransmitCodeIDCharacter;
			public byte Prefix;
			public byte Suffix1;
			public byte Suffix2;
			public byte ScanDataTransmissionFormat;
			public byte BaudRate;
			public byte Parity;
			public byte SoftwareHandshaking;
			public byte DecodeDataPacketFormat;
			public byte HostSerialResponseTimeout;
			public byte StopBitSelect;
			public byte InterCharacterDelay;
			public byte HostCharacterTimeout;
			public byte DecodeEvent;
			public byte BootupEvent;
			public byte ParameterEvent;
		}

		/// <summary>
		/// 新消息值
		/// </summary>
		public const int WM_READMSG = 0x400;

		/// <summary>
		/// 扫描消息类型
		/// </summary>
		public enum ScannerMessage
		{
			/// <summary>
			/// WndProc compares this value against the message's WParam.
			/// </summary>
			SM_DATAREADY = 2
		};

		/// <summary>
		/// 提示类型
		/// </summary>
		public enum ScannerOK
		{
			/// <summary>
			/// BothRemind (3) is numerically SoundRemind (1) combined with QuiverRemind (2).
			/// </summary>
			SoundRemind = 1,
			QuiverRemind = 2,
			BothRemind = 3
		}

		// BEGIN:System API 
		[DllImport("SSI2.dll", EntryPoint = "SSI_Register")]
		private static extern bool SSI_Register(IntPtr hWnd, UInt32 msgID);

		/// <summary>
		/// Takes the same hWnd and msgID that the constructor passes to SSI_Register.
		/// </summary>
		[DllImport("SSI2.dll", EntryPoint = "SSI_Unregister")]
		private static extern void SSI_Unregister(IntPtr hWnd, UInt32 msgID);

		/// <summary>
		/// Fills the caller's struct in place and reports success through its return value.
		/// </summary>
		[DllImport("SSI2.dll", EntryPoint = "SSI_GetData")]
		private static extern bool SSI_GetData([In][Out] ref BARCODE BarCode);

		[DllImport("SSI2.dll", EntryPoint = "SSI_GetBarcodeName")]
		private static extern bool SSI_GetBarcodeName(StringBuilder buffer, Int32 len);

		/// <summary>
		/// WndProc calls this after a successful read and before raising the event.
		/// </summary>
		[DllImport("SSI2.dll", EntryPoint = "SSI_ResetData")]
		public static extern void SSI_ResetData();

		[DllImport("SSI2.dll", EntryPoint = "SSI_IsDataReady")]
		public static extern bool SSI_IsDataReady();

		[DllImport("SSI2.dll", EntryPoint = "SSI_ReadOK")]
		private static extern void SSI_ReadOK(UInt32 type);

		[DllImport("SSI2.dll", EntryPoint = "SSI_EnableScan")]
		public static extern bool SSI_EnableScan();

		[DllImport("SSI2.dll", EntryPoint = "SSI_DisableScan")]
		public static extern bool SSI_DisableScan();

		/// <summary>
		/// Also used by WndProc to re-arm the scanner in continuous mode.
		/// </summary>
		[DllImport("SSI2.dll", EntryPoint = "SSI_StartScan")]
		public static extern bool SSI_StartScan();

		[DllImport("SSI2.dll", EntryPoint = "SSI_StopScan")]
		public static extern bool SSI_StopScan();

		[DllImport("SSI2.dll", EntryPoint = "SSI_SendCommandString")]
		private static extern bool SSI_SendCommandString([In] byte[] command, Int32 len);

		[DllImport("SSI2.dll", EntryPoint = "SSI_GetParams")]
		public static extern bool SSI_GetParams([In][Out] ref SCANNER_PARAMS Params);

		[DllImport("SSI2.dll", EntryPoint = "SSI_SetParams")]
		public static extern bool SSI_SetParams([In] ref SCANNER_PARAMS Params);

		[DllImport("SSI2.dll", EntryPoint = "SSI_GetFactoryDefault")]
		private static extern bool SSI_GetFactoryDefault(ref SCANNER_PARAMS Params);
		// END:System API 

		/// <summary>
		/// 声音提示
		/// </summary>
		public static bool IsSound
		{
			// Static, so the setting applies to every Scanner instance.
			get { return isSound; }
			set { isSound = value; }
		}
		/// <summary>
		/// Sound feedback is on by default.
		/// </summary>
		private static bool isSound = true;

		/// <summary>
		/// 振动提示
		/// </summary>
		public static bool IsShake
		{
			get { return isShake; }
			set { isShake = value; }
		}
		/// <summary>
		/// Vibration is off by default.
		/// </summary>
		private static bool isShake = false;

		/// <summary>
		/// 连续扫描
		/// 是否连续扫描(读取了之后自动开启下一次扫描)
		/// </summary>
		public static bool IsContinue
		{
			get { return isContinue; }
			set { isContinue = value; }
		}
		/// <summary>
		/// Off by default, so each trigger yields a single read.
		/// </summary>
		private static bool isContinue = false;

		/// <summary>
		/// 扫描时间间隔
		/// </summary>
		public static int ScanInterval
		{
			get { return scanInterval; }
			set { scanInterval = value; }
		}
		/// <summary>
		/// Milliseconds handed to Thread.Sleep before restarting a scan, 500 by default; the sleep
		/// blocks the window's message thread for that long.
		/// </summary>
		private static int scanInterval = 500;

		#region Scanner getter method

		/// <summary>
		/// 条码扫描单例模式
		/// </summary>
		/// <returns>条码扫描实例</returns>
		private static Scanner scanner1D = null;
		/// <summary>
		/// Lazily creates one shared Scanner on the first call and returns it on every later call.
		/// The constructor is public too, so other instances can still be built, and each registers
		/// its own window.
		/// </summary>
		public static Scanner Instance()
		{
			if (scanner1D == null)
			{
				scanner1D = new Scanner();
			}
			return scanner1D;
		}

		#endregion // Scanner getter method

		#region Constructor & destructor & Dispose

		/// <summary>
		/// 构造器
		/// </summary>
		public Scanner()
		{
			// WM_READMSG is 0x400 (WM_USER), so the native library posts a private message to this
			// window's handle.
			SSI_Register(this.Hwnd, WM_READMSG);
		}

		/// <summary>
		/// 析构器
		/// </summary>
		~Scanner()
		{
			// Passing false skips the native calls, which run only on an explicit Dispose.
			Dispose(false);
		}

		/// <summary>
		/// Set after the first Dispose, so repeated calls do nothing.
		/// </summary>
		private bool disposed;

		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Scanning is disabled before this window stops listening.
					SSI_DisableScan();
					SSI_Unregister(this.Hwnd, WM_READMSG);
				}
			}
			disposed = true;
		}

		/// <summary>
		/// 资源释放
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// The object is already released, so the finalizer is not needed.
			GC.SuppressFinalize(this);
		}

		#endregion // Constructor & destructor & Dispose

		#region Scanner reader

		public delegate void ScannerReader(BARCODE barCode);
		/// <summary>
		/// Holds the combined handlers; null when no one has subscribed.
		/// </summary>
		private ScannerReader scannerReader;

		public event ScannerReader OnScannerReader
		{
			// Synchronized locks on the instance, so concurrent add and remove calls cannot lose a
			// handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.scannerReader += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.scannerReader -= value;
			}
		}

		#endregion // Scanner reader

		/// <summary>
		/// Handles only WM_READMSG with WParam equal to SM_DATAREADY; every message, handled or
		/// not, still reaches base.WndProc.
		/// </summary>
		protected override void WndProc(ref Message msg)
		{
			if (msg.Msg == WM_READMSG)
			{
				if (msg.WParam == (IntPtr)(int)ScannerMessage.SM_DATAREADY)
				{
					// Starts zeroed, with type and len at 0 and code null, until SSI_GetData fills
					// it.
					BARCODE BarCode = new BARCODE();

					if (SSI_IsDataReady())
					{
						// Sound and vibration are checked separately, so with both flags set
						// SSI_ReadOK is called twice, with 1 and then 2.
						if (isSound)
						{
							SSI_ReadOK((UInt32)ScannerOK.SoundRemind);//声音
						}

						if (isShake)
						{
							SSI_ReadOK((UInt32)ScannerOK.QuiverRemind);//振动
						}

						if (SSI_GetData(ref BarCode))
						{
							// Data is reset before subscribers run, so the native buffer is
							// cleared even if a handler throws.
							SSI_ResetData();
							if (scannerReader != null)
							{
								// Handlers run synchronously on the window's thread; an exception
								// here skips the continuous-scan restart below.
								scannerReader(BarCode);
							}
							////判断是否是连续扫描
							if (isContinue)
							{
								// For example, with the 500 ms default the next scan begins about
								// half a second after the handlers return.
								Thread.Sleep(scanInterval);
								SSI_StartScan();
							}
						}
					}
				}
			}

			base.WndProc(ref msg);
		}
	}
}
