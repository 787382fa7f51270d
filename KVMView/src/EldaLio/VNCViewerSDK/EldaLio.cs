/*
 * Binds managed code to two native libraries. The first class is a lazily created singleton: its
 * constructor calls the viewer SDK's initialize export once, turns each function pointer it gets
 * back into a delegate field, and fills a table of key-symbol replacements. Its static members all
 * go through GetInstance before touching those fields, and strings that come back from native code
 * are copied and then freed through ConvertAndFreeString. The second class has no state; it only
 * declares the enums, packed structs and P/Invoke entry points for the IMR library's client,
 * certificate and IDER session calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace EldaLio.VNCViewerSDK
{
    /// <summary>
    /// Callers never construct this class; every public member is static and reaches the single
    /// instance through GetInstance, so the first such call pays for native initialization.
    /// </summary>
    public class VNCViewerSDK
    {
        /// <summary>
        /// The all-ones uint value, returned for a key with no key symbol, both by the replacement
        /// table lookup and by the converter stubs.
        /// </summary>
        public const uint UnconvertibleKey = 0xffffffff;

        //========================================================================
        // Constructor and destructor.
        //========================================================================

        private VNCViewerSDK()
        {
            // VNCViewerSDKInitialize fills this struct in place with the version numbers and
            // function pointers that the rest of the constructor reads; its marshalled size is
            // passed along with it.
            Native.SDK sdk = new Native.SDK();

            int initResult = VNCViewerSDKInitialize(
                ref sdk, Marshal.SizeOf(typeof(Native.SDK)));
            
            // Throwing here means GetInstance never assigns instance, so the next static call
            // tries initialization again.
            if (initResult != 0)
                throw new System.ApplicationException("VNCViewerSDKInitialize failed");

            // Replaces the default Version that the field initializer set.
            version = new Version(
                sdk.versionMajor,
                sdk.versionMinor,
                sdk.versionPatch,
                sdk.versionBuild);

            // Each pointer from the struct is wrapped in a delegate of the matching Native type
            // and overwrites the stub the field initializer installed; from here on, calls through
            // these fields go to the native library.
            nativeViewerCreate =
                (Native.ViewerCreate)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerCreate, typeof(Native.ViewerCreate));
            nativeViewerDestroy =
                (Native.ViewerDestroy)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerDestroy, typeof(Native.ViewerDestroy));
            nativeViewerStart =
                (Native.ViewerStart)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerStart, typeof(Native.ViewerStart));
            nativeViewerStop =
                (Native.ViewerStop)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerStop, typeof(Native.ViewerStop));
            nativeViewerGetProperty =
                (Native.ViewerGetProperty)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerGetProperty, typeof(Native.ViewerGetProperty));
            nativeViewerGetParameter =
                (Native.ViewerGetParameter)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerGetParameter, typeof(Native.ViewerGetParameter));
            nativeViewerSetParameter =
                (Native.ViewerSetParameter)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerSetParameter, typeof(Native.ViewerSetParameter));
            nativeViewerSetPixelFormat =
                (Native.ViewerSetPixelFormat)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerSetPixelFormat, typeof(Native.ViewerSetPixelFormat));
            nativeViewerSendKeyEvent =
                (Native.ViewerSendKeyEvent)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerSendKeyEvent, typeof(Native.ViewerSendKeyEvent));
            nativeViewerSendPointerEvent =
                (Native.ViewerSendPointerEvent)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerSendPointerEvent, typeof(Native.ViewerSendPointerEvent));
            nativeViewerEnableDisplayUpdates =
                (Native.ViewerEnableDisplayUpdates)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerEnableDisplayUpdates, typeof(Native.ViewerEnableDisplayUpdates));
            nativeViewerSendClientCutText =
                (Native.ViewerSendClientCutText)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerSendClientCutText, typeof(Native.ViewerSendClientCutText));
            nativeViewerSetLicense =
                (Native.ViewerSetLicense)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerSetLicense, typeof(Native.ViewerSetLicense));
            nativeGenerateRSAKeys =
                (Native.GenerateRSAKeys)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncGenerateRSAKeys, typeof(Native.GenerateRSAKeys));
            nativeAllocString =
                (Native.AllocString)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncAllocString, typeof(Native.AllocString));
            nativeFreeString =
                (Native.FreeString)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncFreeString, typeof(Native.FreeString));
            nativeSpecialKeyToXKeySymbol =
                (Native.SpecialKeyToXKeySymbol)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncSpecialKeyToXKeySymbol, typeof(Native.SpecialKeyToXKeySymbol));
            nativeUnicodeToXKeySymbol =
                (Native.UnicodeToXKeySymbol)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncUnicodeToXKeySymbol, typeof(Native.UnicodeToXKeySymbol));
            // Kept so the finalizer can call it when the singleton is collected.
            nativeViewerSDKUninitialize =
                (Native.ViewerSDKUninitialize)Marshal.GetDelegateForFunctionPointer(
                    sdk.vncViewerSDKUninitialize, typeof(Native.ViewerSDKUninitialize));

            // Builds the lookup used by SpecialKeyToXKeySymbol while
            // useReplacementSpecialKeyToXKeySymbol is true: keys are the caller's special key
            // codes and values the key symbols returned for them. Any code not set here converts
            // to UnconvertibleKey.
            specialXKeySymbols[107] = 0xFFAB;
            specialXKeySymbols[093] = 0xFF67;
            specialXKeySymbols[008] = 0xFF08;
            specialXKeySymbols[003] = 0xFF6B;
            specialXKeySymbols[012] = 0xFF9D;
            specialXKeySymbols[017] = 0xFFE3;
            specialXKeySymbols[110] = 0xFFAE;
            specialXKeySymbols[046] = 0xFFFF;
            specialXKeySymbols[111] = 0xFFAF;
            specialXKeySymbols[040] = 0xFF54;
            specialXKeySymbols[035] = 0xFF57;
            specialXKeySymbols[027] = 0xFF1B;
            specialXKeySymbols[043] = 0xFF62;
            specialXKeySymbols[112] = 0xFFBE;
            specialXKeySymbols[121] = 0xFFC7;
            specialXKeySymbols[122] = 0xFFC8;
            specialXKeySymbols[123] = 0xFFC9;
            specialXKeySymbols[124] = 0xFFCA;
            specialXKeySymbols[125] = 0xFFCB;
            specialXKeySymbols[126] = 0xFFCC;
            specialXKeySymbols[127] = 0xFFCD;
            specialXKeySymbols[128] = 0xFFCE;
            specialXKeySymbols[129] = 0xFFCF;
            specialXKeySymbols[130] = 0xFFD0;
            specialXKeySymbols[113] = 0xFFBF;
            specialXKeySymbols[131] = 0xFFD1;
            specialXKeySymbols[132] = 0xFFD2;
            specialXKeySymbols[133] = 0xFFD3;
            specialXKeySymbols[134] = 0xFFD4;
            specialXKeySymbols[135] = 0xFFD5;
            specialXKeySymbols[114] = 0xFFC0;
            specialXKeySymbols[115] = 0xFFC1;
            specialXKeySymbols[116] = 0xFFC2;
            specialXKeySymbols[117] = 0xFFC3;
            specialXKeySymbols[118] = 0xFFC4;
            specialXKeySymbols[119] = 0xFFC5;
            specialXKeySymbols[120] = 0xFFC6;
            specialXKeySymbols[047] = 0xFF6A;
            specialXKeySymbols[036] = 0xFF50;
            specialXKeySymbols[028] = 0xFF23;
            specialXKeySymbols[029] = 0xFF22;
            specialXKeySymbols[045] = 0xFF63;
            specialXKeySymbols[021] = 0xFF2E;
            specialXKeySymbols[025] = 0xFF21;
            specialXKeySymbols[037] = 0xFF51;
            specialXKeySymbols[091] = 0xFFEB;
            specialXKeySymbols[018] = 0xFFE9;
            specialXKeySymbols[106] = 0xFFAA;
            specialXKeySymbols[034] = 0xFF56;
            specialXKeySymbols[096] = 0xFFB0;
            specialXKeySymbols[097] = 0xFFB1;
            specialXKeySymbols[098] = 0xFFB2;
            specialXKeySymbols[099] = 0xFFB3;
            specialXKeySymbols[100] = 0xFFB4;
            specialXKeySymbols[101] = 0xFFB5;
            specialXKeySymbols[102] = 0xFFB6;
            specialXKeySymbols[103] = 0xFFB7;
            specialXKeySymbols[104] = 0xFFB8;
            specialXKeySymbols[105] = 0xFFB9;
            specialXKeySymbols[019] = 0xFF13;
            specialXKeySymbols[033] = 0xFF55;
            specialXKeySymbols[013] = 0xFF0D;
            specialXKeySymbols[039] = 0xFF53;
            specialXKeySymbols[092] = 0xFFEC;
            specialXKeySymbols[041] = 0xFF60;
            specialXKeySymbols[108] = 0xFFAC;
            specialXKeySymbols[016] = 0xFFE2;
            specialXKeySymbols[044] = 0xFF61;
            specialXKeySymbols[109] = 0xFFAD;
            specialXKeySymbols[009] = 0xFF09;
            specialXKeySymbols[038] = 0xFF52;
            specialXKeySymbols[240] = 0xFF30;
            specialXKeySymbols[241] = 0xFF26;
            specialXKeySymbols[242] = 0xFF25;
            specialXKeySymbols[243] = 0xFF28;
            specialXKeySymbols[244] = 0xFF29;
            specialXKeySymbols[245] = 0xFF24;
        }

        /// <summary>
        /// Runs the uninitialize delegate; if the constructor threw before replacing it, this calls
        /// the do-nothing stub instead.
        /// </summary>
        ~VNCViewerSDK()
        {
            nativeViewerSDKUninitialize();
        }

        //========================================================================
        // Singleton machinery.
        //========================================================================

        private static VNCViewerSDK instance = null;

        /// <summary>
        /// Double-checked creation: the outer test skips the lock once the instance exists, and the
        /// inner test stops a thread that waited on the lock from building a second copy after
        /// another thread finished.
        /// </summary>
        private static VNCViewerSDK GetInstance()
        {
            if (instance == null)
            {
                lock(typeof(VNCViewerSDK))
                {
                    if (instance == null)
                    {
                        instance = new VNCViewerSDK();
                    }
                }
            }

            return instance;
        }

        //========================================================================
        // Win32 functions.
        //========================================================================

        [ DllImport("vncamt.dll") ]
        private static extern
        int VNCViewerSDKInitialize(ref Native.SDK pNativeSDK, int nativeSDKSize);

        //========================================================================
        // Handy VNC methods, safe because will only be used with script-support.
        //========================================================================

        internal string ConvertAndFreeString(IntPtr nativeString)
        {
            // Stays null when the native side hands back a zero pointer, so callers get null
            // rather than an empty string.
            string str = null;

            // nativeString==NULL on some functions
            if (nativeString != IntPtr.Zero)
            {
                // Copies the ANSI text into a managed string first, because the native buffer can
                // no longer be read once nativeFreeString releases it.
                str = Marshal.PtrToStringAnsi(nativeString);
                nativeFreeString(nativeString);
            }

            return str;
        }

        internal IntPtr AllocString(string s)
        {
            // Wraps s in a Native.StringParameter, converts it to IntPtr and passes its length as
            // a uint; a null s cannot succeed, since s.Length is read.
            return nativeAllocString((IntPtr)new Native.StringParameter(s), (uint)s.Length);
        }

        //========================================================================
        // SDK version.
        //========================================================================

        private Version version = new Version();  // default version.

        /// <summary>
        /// Reading this on first use triggers SDK initialization, so it can throw
        /// ApplicationException when the native initializer fails.
        /// </summary>
        public static Version Version
        {
            get
            {
                return GetInstance().version;
            }
        }

        //========================================================================
        // VNC functions implemented using native delegates.
        //========================================================================

        internal Native.ViewerCreate nativeViewerCreate =
            new Native.ViewerCreate(stubViewerCreate);

        /// <summary>
        /// Internal, unlike the delegates further down, so other types in the assembly can reach
        /// them through the instance; each stub the field starts with is overwritten in the
        /// constructor.
        /// </summary>
        internal Native.ViewerDestroy nativeViewerDestroy =
            new Native.ViewerDestroy(stubViewerDestroy);

        internal Native.ViewerStart nativeViewerStart =
            new Native.ViewerStart(stubViewerStart);

        internal Native.ViewerStop nativeViewerStop =
            new Native.ViewerStop(stubViewerStop);

        internal Native.ViewerGetProperty nativeViewerGetProperty =
            new Native.ViewerGetProperty(stubViewerGetProperty);

        internal Native.ViewerGetParameter nativeViewerGetParameter =
            new Native.ViewerGetParameter(stubViewerGetParameter);

        internal Native.ViewerSetParameter nativeViewerSetParameter =
            new Native.ViewerSetParameter(stubViewerSetParameter);

        internal Native.ViewerSetPixelFormat nativeViewerSetPixelFormat =
            new Native.ViewerSetPixelFormat(stubViewerSetPixelFormat);

        internal Native.ViewerSendKeyEvent nativeViewerSendKeyEvent =
            new Native.ViewerSendKeyEvent(stubViewerSendKeyEvent);

        internal Native.ViewerSendPointerEvent nativeViewerSendPointerEvent =
            new Native.ViewerSendPointerEvent(stubViewerSendPointerEvent);

        internal Native.ViewerEnableDisplayUpdates nativeViewerEnableDisplayUpdates =
            new Native.ViewerEnableDisplayUpdates(stubViewerEnableDisplayUpdates);

        internal Native.ViewerSendClientCutText nativeViewerSendClientCutText =
            new Native.ViewerSendClientCutText(stubViewerSendClientCutText);

        internal Native.ViewerSetLicense nativeViewerSetLicense =
            new Native.ViewerSetLicense(stubViewerSetLicense);

        //========================================================================
        // VNC functions implemented using random delegates.
        //========================================================================

        private Native.GenerateRSAKeys nativeGenerateRSAKeys =
            new Native.GenerateRSAKeys(stubGenerateRSAKeys);

        /// <summary>
        /// Used only by AllocString in this class.
        /// </summary>
        private Native.AllocString nativeAllocString =
            new Native.AllocString(stubAllocString);

        /// <summary>
        /// Used only by ConvertAndFreeString, which pairs every non-zero returned string with one
        /// call here.
        /// </summary>
        private Native.FreeString nativeFreeString =
            new Native.FreeString(stubFreeString);

        /// <summary>
        /// Consulted by SpecialKeyToXKeySymbol only when the replacement table is switched off.
        /// </summary>
        private Native.SpecialKeyToXKeySymbol nativeSpecialKeyToXKeySymbol =
            new Native.SpecialKeyToXKeySymbol(stubSpecialKeyToXKeySymbol);

        private Native.UnicodeToXKeySymbol nativeUnicodeToXKeySymbol =
            new Native.UnicodeToXKeySymbol(stubUnicodeToXKeySymbol);

        /// <summary>
        /// Called only from the finalizer.
        /// </summary>
        private Native.ViewerSDKUninitialize nativeViewerSDKUninitialize =
            new Native.ViewerSDKUninitialize(stubViewerSDKUninitialize);

        //========================================================================
        // VNC SDK functions.
        //========================================================================

        public static IVNCViewer CreateViewer(bool createDesktopWindow)
        {
            // Each call builds a new viewer around the same shared instance; creating that
            // instance on first use can throw ApplicationException.
            return new VNCViewer(
                GetInstance(), createDesktopWindow);
        }

        public static string GenerateRSAKeys()
        {
            // Called for its effect of making sure instance is set before the static field is read
            // on the next line.
            GetInstance();
            // The native key text is copied into a managed string and then freed; a zero pointer
            // from the native call yields null.
            return instance.ConvertAndFreeString(instance.nativeGenerateRSAKeys());
        }

        /// <summary>
        /// Defaults to true, so the managed table is used until a caller sets this to false; the
        /// flag lives on the singleton and so applies to every caller in the process.
        /// </summary>
        public static bool UseReplacementSpecialKeyToXKeySymbol
        {
            get { return GetInstance().useReplacementSpecialKeyToXKeySymbol; }
            set { GetInstance().useReplacementSpecialKeyToXKeySymbol = value; }
        }

        public static uint SpecialKeyToXKeySymbol(uint specialKey)
        {
            // With the flag on, a code found in the table is returned directly: 107 gives 0xFFAB,
            // as set in the constructor, while a code that is absent, such as 200, gives
            // UnconvertibleKey without any native call.
            if (GetInstance().useReplacementSpecialKeyToXKeySymbol)
            {
                uint keySymbol;

                if (!instance.specialXKeySymbols.TryGetValue(specialKey, out keySymbol))
                {
                    return UnconvertibleKey;
                }

                return keySymbol;
            }

            // With the flag off, the native converter decides the result, including which keys
            // count as unconvertible.
            return instance.nativeSpecialKeyToXKeySymbol(specialKey);
        }

        public static uint UnicodeToXKeySymbol(uint unicodeChar)
        {
            // Always native; there is no managed replacement for Unicode characters.
            return GetInstance().nativeUnicodeToXKeySymbol(unicodeChar);
        }

        /// <summary>
        /// Placeholder bodies matching each Native delegate signature; they do nothing but return
        /// zero, IntPtr.Zero or UnconvertibleKey, and serve only as initial field values.
        /// </summary>
        static IntPtr stubViewerCreate(ref Native.Callbacks pCallbacks, uint callbacksSize, int createDesktopWindow) { return IntPtr.Zero; }
        static void stubViewerDestroy(IntPtr pViewer) { }
        static void stubViewerStart(IntPtr pViewer, IntPtr serverName) { }
        static void stubViewerStop(IntPtr pViewer) { }
        static int stubViewerGetProperty(IntPtr pViewer, VNCViewerProperty property) { return 0; }
        static IntPtr stubViewerGetParameter(IntPtr pViewer, IntPtr parameter) { return IntPtr.Zero; }
        static int stubViewerSetParameter(IntPtr pViewer, IntPtr parameter, IntPtr newValue) { return 0; }
        static void stubViewerSetPixelFormat(IntPtr pViewer, ref VNCPixelFormat pPixelFormat) { }
        static void stubViewerSendKeyEvent(IntPtr pViewer, byte keyDown, uint keySymbol) { }
        static void stubViewerSendPointerEvent(IntPtr pViewer, VNCPointerDeviceButton buttonMask, ushort x, ushort y) { }
        static void stubViewerEnableDisplayUpdates(IntPtr pViewer, byte enable) { }
        static void stubViewerSendClientCutText(IntPtr pViewer, IntPtr clipboardText, uint clipboardTextLength) { }
        static void stubViewerSetLicense(IntPtr pViewer, string licenseKey, uint licenseKeyLength) { }
        static IntPtr stubGenerateRSAKeys() { return IntPtr.Zero; }
        static IntPtr stubAllocString(IntPtr s, uint length) { return IntPtr.Zero; }
        static void stubFreeString(IntPtr s) { }
        static uint stubSpecialKeyToXKeySymbol(uint platformSpecificKeySymbol) { return UnconvertibleKey; }
        static uint stubUnicodeToXKeySymbol(uint unicodeCharacter) { return UnconvertibleKey; }
        static void stubViewerSDKUninitialize() { }

        //==================================================
        // Replacement lookup into SpecialKeyToXKeySymbols.
        //==================================================

        private IDictionary<uint, uint> specialXKeySymbols = new SortedList<uint, uint>();

        /// <summary>
        /// Read and written only through the UseReplacementSpecialKeyToXKeySymbol property and
        /// SpecialKeyToXKeySymbol.
        /// </summary>
        private bool useReplacementSpecialKeyToXKeySymbol = true;
    }
}
 
namespace Intel.Manageability.IMR
{
  /// <summary>
  /// Holds only type declarations and static extern methods, so there is nothing to construct or
  /// initialize on the managed side; IMR_Init and IMR_Close are the native calls that bracket the
  /// library's use.
  /// </summary>
  public class IMRLibSDK
  {
    /// <summary>
    /// CLI_TCP is set to 1, so CLI_TLS is 2 and CLI_UNKNOWN is 3; zero is not a member.
    /// </summary>
    public enum ClientType {CLI_TCP = 1, CLI_TLS, CLI_UNKNOWN };
    
    public enum ProxyType {
            PROXY_NO_PROXY = 0,
            PROXY_SOCKS_V5
    };

    /// <summary>
    /// Values count up from IMR_RES_OK = 0 in declaration order, so the position of each member is
    /// its numeric code: IMR_RES_TIMEOUT is 18 and IMR_RES_COUNT is 35, the number of results
    /// before it.
    /// </summary>
    public enum IMRResult {
      IMR_RES_OK = 0,
      IMR_RES_ERROR,
      IMR_RES_INVALID_PARAMETER,
      IMR_RES_NOT_INITIALIZED,
      IMR_RES_ALREADY_INITIALIZED,
      IMR_RES_MEMALLOC_FAILED,
      IMR_RES_UNSUPPORTED,
      IMR_RES_CLIENT_NOT_FOUND,
      IMR_RES_DUPLICATE_CLIENT,
      IMR_RES_CLIENT_NOT_ACTIVE,
      IMR_RES_CLIENT_ACTIVE,
      IMR_RES_SESSION_ALREADY_OPEN,
      IMR_RES_SESSION_CLOSED,
      IMR_RES_SOCKET_ERROR,
      IMR_RES_UNKNOWN_PROTOCOL,
      IMR_RES_PROTOCOL_ALREADY_REGISTERED,
      IMR_RES_PENDING,
      IMR_RES_UNEXPECTED_PACKET,
      IMR_RES_TIMEOUT,
      IMR_RES_CORRUPT_PACKET,
      IMR_RES_OS_ERROR,
      IMR_RES_IDER_VERSION_NOT_SUPPORTED,
      IMR_RES_IDER_COMMAND_RUNNING,
      IMR_RES_STORAGE_FAILURE,
      IMR_RES_UNKNOWN,
      IMR_RES_AUTH_FAILED,
      IMR_RES_CLIENT_TYPE_UNKNOWN,
      IMR_RES_CLIENT_BUSY,
      IMR_RES_CLIENT_UNSUPPORTED,
      IMR_RES_CLIENT_ERROR,
      IMR_RES_NOT_ENOUGH_SPACE,
      IMR_RES_SESSION_LOOPBACK,
      IMR_RES_TLS_CONNECTION_FAILED,
      IMR_RES_SOCKS_ERROR,
      IMR_RES_SOCKS_AUTH_FAIL,
      IMR_RES_COUNT
    };

        /// <summary>
        /// Pack = 1 lays the fields out with no padding; IMR_GetClientInfo fills this struct in
        /// place through a ref parameter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ClientInfo {
            public ClientType type;
            /// <summary>
            /// Marshalled as an inline 128-character buffer, so a longer string is cut to fit
            /// together with its terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String ip;
            public Guid guid;
        };
      
        /// <summary>
        /// SetOperation and SetOption are paired per device in IDERDeviceCmd, one operation and one
        /// timing for the primary and one for the secondary.
        /// </summary>
        public enum SetOperation {
            IDER_ENABLE = 0,
            IDER_DISABLE,
            IDER_NOP
        }
    public enum SetOption {
            IDER_SET_ONRESET = 0,
            IDER_SET_GRACEFULLY,
            IDER_SET_IMMEDIATELY
    }
      
        /// <summary>
        /// Returned per device in IDERDeviceResult, zero meaning IDER_REJECTED.
        /// </summary>
        public enum SetResult {
            IDER_REJECTED = 0,
            IDER_DONE
        }

        public enum DeviceState {
            IDER_DISABLED = 0,
            IDER_ENABLED
        }

    /// <summary>
    /// Passed by ref to IMR_Init.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IMRVersion
    {
      public UInt16 major; 
      public UInt16 minor;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IDERStatistics
    {
      /// <summary>
      /// MarshalAs Bool makes each flag a 4-byte Win32 BOOL in the native layout rather than a
      /// single byte.
      /// </summary>
      [MarshalAs(UnmanagedType.Bool)]
      public Boolean error_state;
      [MarshalAs(UnmanagedType.Bool)]
      public Boolean data_transfer;
      public UInt16 num_reopen;
      public UInt32 num_error;
      public UInt32 num_reset;
      public UInt32 last_cmd_length;
      public UInt32 data_sent;
      public UInt32 data_received;
      public UInt32 packets_sent;
      public UInt32 packets_received; 
    };

    /// <summary>
    /// Three 16-bit values passed by ref to both open-session calls.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IDERTout {
            public UInt16 rx_timeout;
            public UInt16 tx_timeout;
            public UInt16 hb_timeout; 
        };  //IDERTout

        /// <summary>
        /// Filled by IMR_IDERGetDeviceState, with a default and a current state for the primary and
        /// secondary device.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IDERDeviceState {
            public DeviceState pri_default;
            public DeviceState pri_current;
            public DeviceState sec_default;
            public DeviceState sec_current;
        };

        /// <summary>
        /// Passed by ref to IMR_IDERSetDeviceState, which reports the outcome for each device in an
        /// IDERDeviceResult.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IDERDeviceCmd {
            public SetOperation pri_op;
            public SetOption pri_timing;
            public SetOperation sec_op;
            public SetOption sec_timing;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IDERDeviceResult {
            public SetResult pri_res;
            public SetResult sec_res;
        };
   
    /// <summary>
    /// Both strings are marshalled as pointers to ANSI strings, so unlike TCPSessionParamsEx they
    /// have no fixed length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TCPSessionParams
    {
      [MarshalAs(UnmanagedType.LPStr)]
      public String user_name; /* No max length */
      [MarshalAs(UnmanagedType.LPStr)]
      public String user_pswd; /* No max length */
    }; // TCPSessionParams
   
    /// <summary>
    /// The string fields are inline 128-character buffers, so the struct has a fixed size and any
    /// longer value is truncated.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TCPSessionParamsEx
    {
      public int version;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
      public String user_name;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
      public String user_pswd;
      public ProxyType proxy_type;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
      public String proxy_server;
      public Int32 proxy_port;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
      public String proxy_user;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
      public String proxy_pswd; 
    }; // TCPSessionParamsEx
    
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FeaturesSupported {
        [MarshalAs(UnmanagedType.Bool)]
        public Boolean ider_dev_pri;
        [MarshalAs(UnmanagedType.Bool)]
        public Boolean ider_dev_sec;
        /// <summary>
        /// Marshalled as exactly 30 inline bytes, so with the two 4-byte BOOLs and Pack = 1 the
        /// native struct is 38 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public Byte[] reserved;        
    };

    /// <summary>
    /// ini_file goes to native code as an ANSI string because of CharSet.Ansi.
    /// </summary>
    [DllImport ("imrsdk.dll", CharSet = CharSet.Ansi)]
    public static extern IMRResult IMR_Init(ref IMRVersion  version, string ini_file);

    [DllImport ("imrsdk.dll")]
    public static extern IMRResult IMR_Close();

    /// <summary>
    /// new_client_id receives the identifier that the other client_id parameters in this class
    /// take.
    /// </summary>
    [DllImport ("imrsdk.dll", CharSet = CharSet.Ansi)]
    public static extern IMRResult IMR_AddClient(ClientType new_client_type, 
                                                                [MarshalAs(UnmanagedType.LPStr)] String client_ip, ref Guid guid, out uint new_client_id);

    /// <summary>
    /// Takes an identifier produced by IMR_AddClient.
    /// </summary>
    [DllImport ("imrsdk.dll")]
    public static extern IMRResult IMR_RemoveClient(UInt32 client_id);

    [DllImport ("imrsdk.dll")]
    public static extern IMRResult IMR_RemoveAllClients();

    [DllImport ("imrsdk.dll")]
    public static extern IMRResult IMR_GetClientInfo(UInt32 client_id, ref ClientInfo info);

    [DllImport ("imrsdk.dll")]
    public static extern IMRResult IMR_IDERCloseSession(UInt32 client_id);

    /// <summary>
    /// drive0 and drive1 are passed as ANSI strings under CharSet.Ansi, and the timeouts are passed
    /// by ref.
    /// </summary>
    [DllImport ("imrsdk.dll", CharSet = CharSet.Ansi)]
    public static extern IMRResult IMR_IDEROpenTCPSession(UInt32 client_id, ref TCPSessionParams tcpParams, 
      ref IDERTout touts, String drive0, String drive1);
    /// <summary>
    /// No CharSet is given, and the default for DllImport is ANSI, so drive0 and drive1 marshal as
    /// they do in IMR_IDEROpenTCPSession.
    /// </summary>
    [DllImport ("imrsdk.dll")]
    public static extern IMRResult IMR_IDEROpenTCPSessionEx(UInt32 client_id, ref TCPSessionParamsEx tcpParams, 
      ref IDERTout touts, String drive0, String drive1);
      /// <summary>
      /// All three strings marshal as ANSI.
      /// </summary>
      [DllImport ("imrsdk.dll", CharSet = CharSet.Ansi)]
    public static extern IMRResult IMR_SetCertificateInfo(string root_cert, string private_cert, 
      string cert_pass );
    [DllImport ("imrsdk.dll")]
    public static extern IMRResult IMR_IDERGetDeviceState(UInt32 client_id, ref IDERDeviceState state);
      /// <summary>
      /// cmd is read as input and result is written by the native call, both through ref.
      /// </summary>
      [DllImport ("imrsdk.dll")]
      public static extern IMRResult IMR_IDERSetDeviceState(UInt32 client_id, ref IDERDeviceCmd cmd, ref IDERDeviceResult result);
    /// <summary>
    /// Fills stat in place for the given client.
    /// </summary>
    [DllImport ("imrsdk.dll")]
    public static extern IMRResult IMR_IDERGetSessionStatistics(UInt32 client_id, ref IDERStatistics stat);
    /// <summary>
    /// Fills supported in place; its fixed 30-byte reserved array has to match the native layout.
    /// </summary>
    [DllImport ("imrsdk.dll")]
    public static extern IMRResult IMR_IDERClientFeatureSupported(UInt32 client_id, ref FeaturesSupported supported);
 }
}
