/*
 * Loads a native licensing library at run time and exposes its exports as instance methods of a
 * lazily created singleton. The constructor finds the library through the in-process server path
 * registered for a COM class. It swaps the registered file name for the standalone library's name,
 * loads that file, and binds nineteen exports by ordinal to private delegate fields. Each public
 * wrapper forwards to its delegate and returns -1, or does nothing, when the delegate is
 * unassigned. The custom methods turn the native Check and Validate results into booleans for
 * fixed feature codes, and two products require a second feature as well.
 */
using System;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using log4net;
using System.IO;

namespace Alvavel.Libs.Utilities
{
    /// <summary>
    /// Callers reach this only through Instance, because the constructor has default private
    /// access. Instance can return null when the library cannot be found, loaded or bound, so
    /// callers must test it before use.
    /// </summary>
    public class AlvavelStandaloneDynLoad
    {
        // dynamic loading standalone license for unified CG packages
        // when new module or feature is added do not forget to add the
        // corresponding feature to the dynamic loading license file

        #region Constants

        private const string TALMEZO_CLSID = "{ea01689f-0dc8-333f-b5ee-005850c0c48a}";
        /// <summary>
        /// This name is substituted inside the registered path. If it does not occur there, Replace
        /// leaves the path unchanged and the registered library itself is loaded.
        /// </summary>
        private const string TALMEZO_DLL = "TalmeZo2.dll";

        // feature names (in licensing)
        private const string StereoLicenseFeature       = "ER0022";
        private const string ICubeLicenseFeature        = "ER0018";
        private const string Leonar3DoLicenseFeature    = "ER0037";
        private const string DynamicLoadLicenseFeature  = "ER0024";

        #endregion

        #region Static members

        /// <summary>
        /// The field is volatile so that a thread reading it outside the lock in Instance sees a
        /// fully published reference.
        /// </summary>
        private static volatile AlvavelStandaloneDynLoad instance;
        /// <summary>
        /// Guards creation of the singleton in Instance.
        /// </summary>
        private static object syncRoot = new Object();
        private static readonly ILog log =  
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Internal types

        /// <summary>
        /// The enums below only name integer codes. Every wrapper returns a raw int, so callers
        /// compare against or cast to these values themselves, and several enums reuse the same
        /// negative numbers.
        /// </summary>
        public enum EDaysLeft
        {
            NO_LIMIT = -1,
            COM_ERROR = -2
        }

        public enum EInitCode
        {
            OK = 0,
            COM_ERROR = -1,
            WRONG_VERSION = -2,
            LIC_FILE_PROBLEM = -3,
            DATE_TEMPERED = -4
        }

        public enum ECheckCode
        {
            NO_COPY_PROTECTION = -5,
            SERVER_NOT_REACHABLE = -6,
            UPLOAD_FAILED = -7
        }     

	    public enum EActivationStatus
	    {
		    NONE			=0,
		    IN_PROGRESS		=1,
		    DONE			=2,
		    ERROR			=3
	    }

	    public enum EUpdateLicense	
	    {
	        NOT_INITIALIZED =-1  ,	
            NOT_FOUND       =-2  ,
            NOT_ACTIVATED   =-3  ,
            NO_SERIAL_NO    =-4  
	    }

	    public enum EReactivate {	
            OK              =00,
		    FILE_ERROR      =-20	    
	    }

	    public enum ESetActivationCode	
	    {
	        OK                  =00	,
	        NOT_INITIALIZED     =-31,
	        VERIFICATION_FAILED =-32,
	        PARSE_ERROR         =-33
	    }

        public enum ESubscription
        {
            NOT_INITIALIZED = -1,
            NO_SERIAL_NO    = -2,
            NOT_ACTIVATED   = -3
        }

        /// <summary>
        /// Managed mirror of the Win32 SYSTEMTIME structure: eight 16-bit fields in sequential
        /// layout. Field order and types must stay as they are for marshalling. It is the
        /// next-check out parameter of CheckSubscription.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        public class SystemTime
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        #endregion

        #region External API

        /// <summary>
        /// The path is marshalled as an ANSI string. The returned handle is stored in handleModule
        /// and used for every export lookup.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string lpLibFileName);
        /// <summary>
        /// lpProcName is declared as a 16-bit value, so each call passes an export ordinal instead
        /// of a name. Windows treats a name argument whose high word is zero as an ordinal.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, ushort lpProcName);
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// The initial -1 is replaced by the LoadLibrary result in the constructor before any
        /// export is resolved.
        /// </summary>
        IntPtr handleModule = new IntPtr(-1);

        #endregion
        
        #region External API types

        /// <summary>
        /// Each delegate type must match its export's parameters and calling convention exactly,
        /// because the marshaller cannot verify them. Without an UnmanagedFunctionPointer
        /// attribute, the platform default convention is used.
        /// </summary>
        private delegate int DelegateInit(string szLicensePath);
        private DelegateInit init;

        private delegate int DelegateInit2(string szFeatureName, string szLicensePath);
        private DelegateInit2 init2;

        private delegate void DelegateReset();
        private DelegateReset reset;

        /// <summary>
        /// The StringBuilder is a caller-allocated output buffer that the native side writes into,
        /// so its capacity should cover bufferSize.
        /// </summary>
        private delegate int DelegateGetID(StringBuilder diskSerialBuffer, int bufferSize);
        private DelegateGetID getID;

        private delegate int DelegateGetMAC(StringBuilder MACBuffer, int bufferSize);
        private DelegateGetMAC getMAC;

        /// <summary>
        /// Besides the main result, the native call reports a secondary status through
        /// extendedReturnCode.
        /// </summary>
        private delegate int DelegateCheck(string szFeatureName, out int extendedReturnCode);
        private DelegateCheck check;

        private delegate int DelegateValidate(string szFeatureName, out int extendedReturnCode);
        private DelegateValidate validate;

        private delegate int DelegateGetExpireDate(string szFeatureName,
                                                   out short year, out short month, out short day);
        private DelegateGetExpireDate getExpireDate;
        
        private delegate int DelegateGetActivation(string szFeatureName);
        private DelegateGetActivation getActivation;

        private delegate int DelegateGetDaysLeft(string szFeatureName);
        private DelegateGetDaysLeft getDaysLeft;

        private delegate int DelegateTransferLicense();
        private DelegateTransferLicense transferLicense;

        /// <summary>
        /// The key goes in as a byte array with a separate length. The wrapper forwards keyLength
        /// as given, without comparing it to the array length.
        /// </summary>
        private delegate int DelegateSetActivationCode(string activationCode, byte[] activationKey, int keyLength);
        private DelegateSetActivationCode setActivationCode;

        private delegate void DelegateShowLicenseInfo();
        private DelegateShowLicenseInfo showLicenseInfo;

        private delegate int DelegateIsFirstTimeCheckout();
        private DelegateIsFirstTimeCheckout isFirstTimeCheckout;

        private delegate void DelegateSuppressActivationDialog();
        private DelegateSuppressActivationDialog suppressActivationDialog;

        /// <summary>
        /// Returns nothing, so the module name arrives only through the caller's buffer.
        /// </summary>
        private delegate void DelegateGetModuleName(string szFeatureName,
                                                    StringBuilder moduleName, int moduleNameBufferSize);
        private DelegateGetModuleName getModuleName;

        /// <summary>
        /// Two out parameters, a status integer and a SYSTEMTIME, are filled by the native side
        /// alongside the returned code.
        /// </summary>
        private delegate int DelegateCheckSubscription(string szFeatureName,
                                                      out int subscriptionStatus,
                                                      out SystemTime nextCheck);

        private DelegateCheckSubscription checkSubscription;

        private delegate int DelegateUpdateLicense(bool fullUpdate);
        private DelegateUpdateLicense updateLicense;

        private delegate int DelegateReactivate(string szOriginalEvalLicenseFile);
        private DelegateReactivate reactivate;


        #endregion

        #region Constructors

        /// <summary>
        /// Any failure here throws, and Instance then swallows it and returns null. A missing key
        /// makes OpenSubKey return null, and the next line throws. A zero address from
        /// GetProcAddress makes GetDelegateForFunctionPointer throw. Delegates bound before the
        /// failure are discarded with the half-built object.
        /// </summary>
        AlvavelStandaloneDynLoad()
        {
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey("CLSID\\" + TALMEZO_CLSID + "\\InProcServer32");
            // Passing a null name reads the key's default value, which holds the full path of the
            // registered library.
            String path = rk.GetValue(null) as String;
            // For example, a path ending in "\TalmeZo2.dll" becomes one ending in
            // "\ALVAVELStandaloneDynLoad.dll". Replace is case-sensitive, so a differently cased
            // file name is not substituted.
            String newPath = path.Replace(TALMEZO_DLL, "ALVAVELStandaloneDynLoad.dll");
            
            handleModule = LoadLibrary(newPath);

            // Ordinals 1 to 19 are bound in turn. The ordinal, not the field order above, decides
            // which export each delegate gets: showLicenseInfo is 12 and setActivationCode is 19.
            // Changing a number rebinds a delegate to a different export.
            IntPtr pAddress = GetProcAddress(handleModule, 1);
            init = (DelegateInit)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateInit));

            pAddress = GetProcAddress(handleModule, 2);
            init2 = (DelegateInit2)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateInit2));

            pAddress = GetProcAddress(handleModule, 3);
            reset = (DelegateReset)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateReset));

            pAddress = GetProcAddress(handleModule, 4);
            getID = (DelegateGetID)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateGetID));

            pAddress = GetProcAddress(handleModule, 5);
            getMAC = (DelegateGetMAC)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateGetMAC));

            pAddress = GetProcAddress(handleModule, 6);
            check = (DelegateCheck)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateCheck));

            pAddress = GetProcAddress(handleModule, 7);
            validate = (DelegateValidate)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateValidate));

            pAddress = GetProcAddress(handleModule, 8);
            getExpireDate = (DelegateGetExpireDate)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateGetExpireDate));

            pAddress = GetProcAddress(handleModule, 9);
            getActivation = (DelegateGetActivation)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateGetActivation));

            pAddress = GetProcAddress(handleModule, 10);
            getDaysLeft = (DelegateGetDaysLeft)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateGetDaysLeft));

            pAddress = GetProcAddress(handleModule, 11);
            transferLicense = (DelegateTransferLicense)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateTransferLicense));

            pAddress = GetProcAddress(handleModule, 12);
            showLicenseInfo = (DelegateShowLicenseInfo)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateShowLicenseInfo));

            pAddress = GetProcAddress(handleModule, 13);
            isFirstTimeCheckout = (DelegateIsFirstTimeCheckout)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateIsFirstTimeCheckout));

            pAddress = GetProcAddress(handleModule, 14);
            suppressActivationDialog = (DelegateSuppressActivationDialog)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateSuppressActivationDialog));

            pAddress = GetProcAddress(handleModule, 15);
            getModuleName = (DelegateGetModuleName)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateGetModuleName));

            pAddress = GetProcAddress(handleModule, 16);
            checkSubscription = (DelegateCheckSubscription)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateCheckSubscription));

            pAddress = GetProcAddress(handleModule, 17);
            updateLicense = (DelegateUpdateLicense)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateUpdateLicense));

            pAddress = GetProcAddress(handleModule, 18);
            reactivate = (DelegateReactivate)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateReactivate));

            pAddress = GetProcAddress(handleModule, 19);
            setActivationCode = (DelegateSetActivationCode)Marshal.GetDelegateForFunctionPointer(pAddress, typeof(DelegateSetActivationCode));

            
        }
        #endregion

        #region External methods

        /// <summary>
        /// Every int wrapper below follows this shape: -1 when the delegate is unassigned,
        /// otherwise the native result passed through unchanged.
        /// </summary>
        public int Init(string szLicensePath)
        {
            int ret = -1;

            if (init != null)
	        {
                ret = init(szLicensePath);
	        }

            return ret;
        }
        /// <summary>
        /// Same as Init, but it also names the feature to initialize for.
        /// </summary>
        public int Init2(string szFeatureName, string szLicensePath)
        {
            int ret = -1;

            if (init2 != null)
	        {
                ret = init2(szFeatureName, szLicensePath);
	        }

            return ret;
        }
        /// <summary>
        /// Does nothing when the delegate is unassigned, so the caller cannot tell whether a reset
        /// happened.
        /// </summary>
        public void Reset()
        {
            if (reset != null)
	        {
                reset();
	        }
        }

        /// <summary>
        /// bufferSize tells the native side how much room the buffer has. The buffer is left
        /// untouched when the delegate is unassigned.
        /// </summary>
        public int GetID(StringBuilder diskSerialBuffer, int bufferSize)
        {
            int ret = -1;

            if (getID != null)
	        {
                ret = getID(diskSerialBuffer, bufferSize);
	        }

            return ret;
        }


        public int GetMAC(StringBuilder MACBuffer, int bufferSize)
        {
            int ret = -1;

            if (getMAC != null)
	        {
                ret = getMAC(MACBuffer, bufferSize);
	        }

            return ret;
        }

        /// <summary>
        /// extendedReturnCode is preset to -1 so the out parameter is assigned even when the
        /// delegate is unassigned. Otherwise the native call overwrites it.
        /// </summary>
        public int Check(string szFeatureName, out int extendedReturnCode)
        {
            int ret = -1;
            extendedReturnCode = -1;

            if (check != null)
	        {
                ret = check(szFeatureName, out extendedReturnCode);
	        }

            return ret;
        }

        public int Validate(string szFeatureName, out int extendedReturnCode)
        {
            int ret = -1;
            extendedReturnCode = -1;

            if (validate != null)
	        {
                ret = validate(szFeatureName, out extendedReturnCode);
	        }

            return ret;
        }

        /// <summary>
        /// The date parts start at zero, so an unbound call yields a result of -1 with year, month
        /// and day all 0.
        /// </summary>
        public int GetExpireDate(string szFeatureName, out short year, out short month, out short day)
        {
            int ret = -1;
            year = 0;
            month = 0;
            day = 0;

            if (getExpireDate != null)
	        {
                ret = getExpireDate(szFeatureName, out year, out month, out day);
	        }

            return ret;
        }


        public int GetActivation(string szFeatureName)
        {
            int ret = -1;

            if (getActivation != null)
	        {
                ret = getActivation(szFeatureName);
	        }

            return ret;
        }


        /// <summary>
        /// An unbound call returns -1, the same number EDaysLeft names NO_LIMIT, so the fallback
        /// and that code look alike to callers.
        /// </summary>
        public int GetDaysLeft(string szFeatureName)
        {
            int ret = -1;

            if (getDaysLeft != null)
	        {
                ret = getDaysLeft(szFeatureName);
	        }

            return ret;

        }

        public int TransferLicense()
        {
            int ret = -1;

            if (transferLicense != null)
	        {
                ret = transferLicense();
	        }

            return ret;

        }

        /// <summary>
        /// activationCode, activationKey and keyLength are forwarded exactly as given.
        /// </summary>
        public int SetActivationCode(string activationCode, byte[] activationKey, int keyLength)
        {
            int ret = -1;

            if (setActivationCode != null)
	        {
                ret = setActivationCode(activationCode, activationKey, keyLength);
	        }

            return ret;
        }


        public void ShowLicenseInfo()
        {
            if (showLicenseInfo != null)
	        {
                showLicenseInfo();
	        }
        }

        public int IsFirstTimeCheckout()
        {
            int ret = -1;

            if (isFirstTimeCheckout != null)
	        {
                ret = isFirstTimeCheckout();
	        }

            return ret;
        }

        public void SuppressActivationDialog()
        {
            if (suppressActivationDialog != null)
	        {
                suppressActivationDialog();
	        }
        }

        /// <summary>
        /// When the delegate is unassigned, moduleName keeps whatever it held before the call.
        /// </summary>
        public void GetModuleName(string szFeatureName, StringBuilder moduleName, int moduleNameBufferSize)
        {
            if (getModuleName != null)
	        {
                getModuleName(szFeatureName, moduleName, moduleNameBufferSize);
	        }
        }

        /// <summary>
        /// nextCheck starts as a fresh all-zero SystemTime, so callers get a non-null object even
        /// when the call is skipped. The native call replaces it otherwise.
        /// </summary>
        public int CheckSubscription(string szFeatureName, 
                                     out int subscriptionStatus, 
                                     out SystemTime nextCheck)
        {
            int ret = -1;
            subscriptionStatus = -1;
            nextCheck = new SystemTime();

            if (checkSubscription != null)
	        {
                ret = checkSubscription(szFeatureName, out subscriptionStatus, out nextCheck);
	        }

            return ret;
        }



        public int UpdateLicense(bool fullUpdate)
        {
            int ret = -1;

            if (updateLicense != null)
	        {
                ret = updateLicense(fullUpdate);
	        }

            return ret;

            
        }

        public int Reactivate(string szOriginalEvalLicenseFile)
        {
            int ret = -1;

            if (reactivate != null)
	        {
                ret = reactivate(szOriginalEvalLicenseFile);
	        }

            return ret;
        }

        #endregion

        #region External properties

        /// <summary>
        /// Double-checked locking. The outer test avoids locking once the instance exists. The
        /// inner test stops two threads that both passed the outer test from loading the library
        /// twice. A failed construction leaves instance null, so every later access retries the
        /// registry lookup and load.
        /// </summary>
        public static AlvavelStandaloneDynLoad Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            try
                            {
                                instance = new AlvavelStandaloneDynLoad();
                            }
                            catch
                            {
                                instance = null;
                            }
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Fixed node-locked license file under the machine-wide application data folder. It is
        /// recomputed on every read and not checked for existence.
        /// </summary>
        public static string LicensePath
        {
            get
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
                        "ALVAVEL Reality\\Licenses\\8\\nodelocked.lic");
            }
        }

        #endregion

        #region External methods, custom

        /// <summary>
        /// Convert.ToBoolean maps 0 to false and any other value to true, so every nonzero Validate
        /// code counts as valid. The extended code is read and dropped.
        /// </summary>
        public bool ValidateLicense(string featureName)
        {
            bool ret = false;
            int extendedCode = 0;

            ret = Convert.ToBoolean(Validate(featureName, out extendedCode));

            return ret;
        }

        /// <summary>
        /// Applies the same zero-or-nonzero conversion to the Check result.
        /// </summary>
        public bool CheckLicense(string featureName)
        {
            bool ret = false;
            int extendedCode = 0;

            ret = Convert.ToBoolean(Check(featureName, out extendedCode));

            return ret;
        }

        public bool ValidateDynamicLoadLicense()
        {
            return ValidateLicense(DynamicLoadLicenseFeature);
        }

        public bool CheckDynamicLoadLicense()
        {
            return CheckLicense(DynamicLoadLicenseFeature);
        }

        public bool ValidateStereoLicense()
        {
            return ValidateLicense(StereoLicenseFeature);
        }

        public bool CheckStereoLicense()
        {
            return CheckLicense(StereoLicenseFeature);
        }

        /// <summary>
        /// Needs both the ICube feature and the stereo feature. Because &amp;&amp; short-circuits,
        /// stereo is not queried when the first validation fails.
        /// </summary>
        public bool ValidateIbenchMobileLicense()
        {
            return ValidateLicense(ICubeLicenseFeature) &&
                   ValidateStereoLicense();
        }

        /// <summary>
        /// The Check counterpart, with the same short-circuit: stereo is checked only if the ICube
        /// check passed.
        /// </summary>
        public bool CheckIbenchMobileLicense()
        {
            return CheckLicense(ICubeLicenseFeature) &&
                   CheckStereoLicense();
        }

        /// <summary>
        /// Pairs the Leonar3Do feature with stereo in the same way, stopping at the first false.
        /// </summary>
        public bool ValidateIdeskLicense()
        {
            return ValidateLicense(Leonar3DoLicenseFeature) &&
                   ValidateStereoLicense();
        }

        /// <summary>
        /// The Check counterpart of the iDesk validation, requiring both features.
        /// </summary>
        public bool CheckIdeskLicense()
        {
            return CheckLicense(Leonar3DoLicenseFeature) &&
                   CheckStereoLicense();
        }

        #endregion

    }
}
