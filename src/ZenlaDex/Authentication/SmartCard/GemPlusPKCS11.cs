/*
 * Declares the PKCS#11 (Cryptoki) constants, structures and native entry points that managed code
 * needs to talk to a smart card through gclib.dll. The class holds no state of its own. Every
 * session, login and search lives inside the native library and is reached through the uint
 * handles these functions return. Each import returns a CK_RV code to compare against CKR_OK and
 * the error constants below. Calls follow the standard order: C_Initialize, C_GetSlotList,
 * C_OpenSession and C_Login, then searches or attribute reads, and finally C_Logout,
 * C_CloseSession and C_Finalize.
 */
using System;
using System.Runtime.InteropServices;
using log4net;

namespace ZenlaDex.Authentication.SmartCard
{
    /// <summary>
    /// Class which wraps the PKCS#11 functions in the gclib.dll file (for Gemsafe and other Axalto cards)
    /// </summary>
    class GemPlusPKCS11
    {
        #region PKCS#11 defs (PKCS#11 document refers to header files to get exact values)
        // FROM: cryptoki.h
        //
        internal const byte CKR_FALSE = 0;
        /// <summary>
        /// CKR_TRUE and CKR_FALSE are single bytes matching CK_BBOOL, so they fit the tokenPresent
        /// argument of C_GetSlotList and the one-byte values of boolean attributes such as
        /// CKA_TOKEN or CKA_SIGN.
        /// </summary>
        internal const byte CKR_TRUE = 1;

        #region PKCS#11 enums
        /// <summary>
        /// CKR_OK is the only success code; any other return value from the imports below means the
        /// call failed and its outputs should not be used.
        /// </summary>
        internal const uint CKR_OK = 0x00000000;
        internal const uint CKR_CANCEL = 0x00000001;
        internal const uint CKR_HOST_MEMORY = 0x00000002;
        internal const uint CKR_SLOT_ID_INVALID = 0x00000003;
        #region States
        /// <summary>
        /// These are the values reported in CK_SESSION_INFO.state. RO or RW follows whether
        /// CKF_RW_SESSION was passed to C_OpenSession, and the user or SO variants appear only
        /// after a successful C_Login; for example, a RW session moves from 2 to 3 after a CKU_USER
        /// login.
        /// </summary>
        internal const uint CKS_RO_PUBLIC_SESSION = 0;
        internal const uint CKS_RO_USER_FUNCTIONS = 1;
        internal const uint CKS_RW_PUBLIC_SESSION = 2;
        internal const uint CKS_RW_USER_FUNCTIONS = 3;
        internal const uint CKS_RW_SO_FUNCTIONS = 4;
        #endregion States
        #region User types
        /// <summary>
        /// Groups the userType values passed to C_Login: CKU_SO logs in the security officer and
        /// CKU_USER the normal card holder.
        /// </summary>
        internal static class CK_USERTYPE
        {
        internal const uint CKU_SO = 0;
        internal const uint CKU_USER = 1;
        }
        #endregion User types
        #region Flags
        /// <summary>
        /// Flags are bits combined with OR, so a read-write serial session is opened with
        /// CKF_RW_SESSION | CKF_SERIAL_SESSION, which is 0x2 | 0x4 = 0x6.
        /// </summary>
        internal const uint CKF_BLOCK = 0x00000000;
        internal const uint CKF_DONT_BLOCK = 0x00000001;
        internal const uint CKF_RW_SESSION = 0x00000002;  //* False = RO; true = RW */
        internal const uint CKF_SERIAL_SESSION = 0x00000004;  //* false = fails for getFunctionStatus etc */
        #endregion Flags
        #region Object classes
        /// <summary>
        /// Object classes are the values stored in the CKA_CLASS attribute, so a template of
        /// CKA_CLASS pointing at CKO_CERTIFICATE restricts a search to certificates.
        /// </summary>
        internal const uint CKO_DATA = 0x00000000;
        internal const uint CKO_CERTIFICATE = 0x00000001;
        internal const uint CKO_PUBLIC_KEY = 0x00000002;
        internal const uint CKO_PRIVATE_KEY = 0x00000003;
        internal const uint CKO_SECRET_KEY = 0x00000004;
        internal const uint CKO_VENDOR_DEFINED = 0x80000000;
        #endregion Object classes
        #region Attributes
        /// <summary>
        /// Attribute types go into CK_ATTRIBUTE.type; for a certificate object CKA_VALUE holds the
        /// DER encoding of the certificate.
        /// </summary>
        internal const uint CKA_CLASS = 0x00000000, CKA_TOKEN = 0x00000001, CKA_PRIVATE = 0x00000002;
        internal const uint CKA_LABEL = 0x00000003;
        internal const uint CKA_APPLICATION = 0x00000010, CKA_VALUE = 0x00000011;
        internal const uint CKA_CERTIFICATE_TYPE = 0x00000080, CKA_ISSUER = 0x00000081, CKA_SERIAL_NUMBER = 0x00000082;
        internal const uint CKA_KEY_TYPE = 0x00000100, CKA_SUBJECT = 0x00000101, CKA_ID = 0x00000102;
        /// <summary>
        /// These capability attributes are one-byte CK_BBOOL values, so their valueLen is 1 and
        /// pValue points at CKR_TRUE or CKR_FALSE.
        /// </summary>
        internal const uint CKA_SENSITIVE = 0x00000103, CKA_ENCRYPT = 0x00000104, CKA_DECRYPT = 0x00000105, CKA_WRAP = 0x00000106, CKA_UNWRAP = 0x00000107, CKA_SIGN = 0x00000108;
        internal const uint CKA_SIGN_RECOVER = 0x00000109, CKA_VERIFY = 0x0000010A, CKA_VERIFY_RECOVER = 0x0000010B, CKA_DERIVE = 0x0000010C;
        internal const uint CKA_START_DATE = 0x00000110, CKA_END_DATE = 0x00000111;
        internal const uint CKA_MODULUS = 0x00000120, CKA_MODULUS_BITS = 0x00000121, CKA_PUBLIC_EXPONENT = 0x00000122, CKA_PRIVATE_EXPONENT = 0x00000123;
        internal const uint CKA_PRIME_1 = 0x00000124, CKA_PRIME_2 = 0x00000125, CKA_EXPONENT_1 = 0x00000126, CKA_EXPONENT_2 = 0x00000127, CKA_COEFFICIENT = 0x00000128;
        internal const uint CKA_PRIME = 0x00000130, CKA_SUBPRIME = 0x00000131, CKA_BASE = 0x00000132;
        internal const uint CKA_VALUE_BITS = 0x00000160, CKA_VALUE_LEN = 0x00000161;
        #endregion Attributes
        #region Error codes
        internal const uint CKR_GENERAL_ERROR = 0x00000005;
        internal const uint CKR_FUNCTION_FAILED = 0x00000006;
        internal const uint CKR_ARGUMENTS_BAD = 0x00000007;
        internal const uint CKR_NO_EVENT = 0x00000008;
        internal const uint CKR_NEED_TO_CREATE_THREADS = 0x00000009;
        internal const uint CKR_CANT_LOCK = 0x0000000A;
        internal const uint CKR_ATTRIBUTE_READ_ONLY = 0x00000010;
        internal const uint CKR_ATTRIBUTE_SENSITIVE = 0x00000011;
        internal const uint CKR_ATTRIBUTE_TYPE_INVALID = 0x00000012;
        internal const uint CKR_ATTRIBUTE_VALUE_INVALID = 0x00000013;
        internal const uint CKR_DATA_INVALID = 0x00000020;
        internal const uint CKR_DATA_LEN_RANGE = 0x00000021;
        internal const uint CKR_DEVICE_ERROR = 0x00000030;
        internal const uint CKR_DEVICE_MEMORY = 0x00000031;
        internal const uint CKR_DEVICE_REMOVED = 0x00000032;
        internal const uint CKR_ENCRYPTED_DATA_INVALID = 0x00000040;
        internal const uint CKR_ENCRYPTED_DATA_LEN_RANGE = 0x00000041;
        internal const uint CKR_FUNCTION_CANCELED = 0x00000050;
        internal const uint CKR_FUNCTION_NOT_PARALLEL = 0x00000051;
        internal const uint CKR_FUNCTION_NOT_SUPPORTED = 0x00000054;
        internal const uint CKR_KEY_HANDLE_INVALID = 0x00000060;
        internal const uint CKR_KEY_SIZE_RANGE = 0x00000062;
        internal const uint CKR_KEY_TYPE_INCONSISTENT = 0x00000063;
        internal const uint CKR_KEY_NOT_NEEDED = 0x00000064;
        internal const uint CKR_KEY_CHANGED = 0x00000065;
        internal const uint CKR_KEY_NEEDED = 0x00000066;
        internal const uint CKR_KEY_INDIGESTIBLE = 0x00000067;
        internal const uint CKR_KEY_FUNCTION_NOT_PERMITTED = 0x00000068;
        internal const uint CKR_KEY_NOT_WRAPPABLE = 0x00000069;
        internal const uint CKR_KEY_UNEXTRACTABLE = 0x0000006A;
        internal const uint CKR_MECHANISM_INVALID = 0x00000070;
        internal const uint CKR_MECHANISM_PARAM_INVALID = 0x00000071;
        internal const uint CKR_OBJECT_HANDLE_INVALID = 0x00000082;
        internal const uint CKR_OPERATION_ACTIVE = 0x00000090;
        internal const uint CKR_OPERATION_NOT_INITIALIZED = 0x00000091;
        /// <summary>
        /// PIN errors come back from C_Login; repeated CKR_PIN_INCORRECT results can end in
        /// CKR_PIN_LOCKED, after which the card refuses the PIN.
        /// </summary>
        internal const uint CKR_PIN_INCORRECT = 0x000000A0;
        internal const uint CKR_PIN_INVALID = 0x000000A1;
        internal const uint CKR_PIN_LEN_RANGE = 0x000000A2;
        internal const uint CKR_PIN_EXPIRED = 0x000000A3;
        internal const uint CKR_PIN_LOCKED = 0x000000A4;
        internal const uint CKR_SESSION_CLOSED = 0x000000B0;
        internal const uint CKR_SESSION_COUNT = 0x000000B1;
        internal const uint CKR_SESSION_HANDLE_INVALID = 0x000000B3;
        internal const uint CKR_SESSION_PARALLEL_NOT_SUPPORTED = 0x000000B4;
        internal const uint CKR_SESSION_READ_ONLY = 0x000000B5;
        internal const uint CKR_SESSION_EXISTS = 0x000000B6;
        /// <summary>
        /// A security officer login is refused with this code while any read-only session is open
        /// on the token.
        /// </summary>
        internal const uint CKR_SESSION_READ_ONLY_EXISTS = 0x000000B7;
        internal const uint CKR_SESSION_READ_WRITE_SO_EXISTS = 0x000000B8;
        internal const uint CKR_SIGNATURE_INVALID = 0x000000C0;
        internal const uint CKR_SIGNATURE_LEN_RANGE = 0x000000C1;
        internal const uint CKR_TEMPLATE_INCOMPLETE = 0x000000D0;
        internal const uint CKR_TEMPLATE_INCONSISTENT = 0x000000D1;
        internal const uint CKR_TOKEN_NOT_PRESENT = 0x000000E0;
        internal const uint CKR_TOKEN_NOT_RECOGNIZED = 0x000000E1;
        internal const uint CKR_TOKEN_WRITE_PROTECTED = 0x000000E2;
        internal const uint CKR_UNWRAPPING_KEY_HANDLE_INVALID = 0x000000F0;
        internal const uint CKR_UNWRAPPING_KEY_SIZE_RANGE = 0x000000F1;
        internal const uint CKR_UNWRAPPING_KEY_TYPE_INCONSISTENT = 0x000000F2;
        internal const uint CKR_USER_ALREADY_LOGGED_IN = 0x00000100;
        internal const uint CKR_USER_NOT_LOGGED_IN = 0x00000101;
        internal const uint CKR_USER_PIN_NOT_INITIALIZED = 0x00000102;
        internal const uint CKR_USER_TYPE_INVALID = 0x00000103;
        internal const uint CKR_USER_ANOTHER_ALREADY_LOGGED_IN = 0x00000104;
        internal const uint CKR_USER_TOO_MANY_TYPES = 0x00000105;
        internal const uint CKR_WRAPPED_KEY_INVALID = 0x00000110;
        internal const uint CKR_WRAPPED_KEY_LEN_RANGE = 0x00000112;
        internal const uint CKR_WRAPPING_KEY_HANDLE_INVALID = 0x00000113;
        internal const uint CKR_WRAPPING_KEY_SIZE_RANGE = 0x00000114;
        internal const uint CKR_WRAPPING_KEY_TYPE_INCONSISTENT = 0x00000115;
        internal const uint CKR_RANDOM_SEED_NOT_SUPPORTED = 0x00000120;
        internal const uint CKR_RANDOM_NO_RNG = 0x00000121;
        /// <summary>
        /// Returned when an output buffer is shorter than the data. The usual answer is to call
        /// again with a null buffer, read the required length, allocate and retry.
        /// </summary>
        internal const uint CKR_BUFFER_TOO_SMALL = 0x00000150;
        internal const uint CKR_SAVED_STATE_INVALID = 0x00000160;
        internal const uint CKR_INFORMATION_SENSITIVE = 0x00000170;
        internal const uint CKR_STATE_UNSAVEABLE = 0x00000180;
        /// <summary>
        /// Any call other than C_Initialize made before initialization, or after C_Finalize, fails
        /// with this code.
        /// </summary>
        internal const uint CKR_CRYPTOKI_NOT_INITIALIZED = 0x00000190;
        internal const uint CKR_CRYPTOKI_ALREADY_INITIALIZED = 0x00000191;
        internal const uint CKR_MUTEX_BAD = 0x000001A0;
        internal const uint CKR_MUTEX_NOT_LOCKED = 0x000001A1;
        internal const uint CKR_VENDOR_DEFINED = 0x80000000;
        #endregion Error codes
        #region Mechanisms
        /// <summary>
        /// Digest mechanisms take no parameter, so a CK_MECHANISM for CKM_SHA_1 passed to
        /// C_DigestInit uses IntPtr.Zero and a parameterLen of 0.
        /// </summary>
        internal const uint CKM_MD5 = 0x00000210;
        internal const uint CKM_SHA_1 = 0x00000220;
        #endregion Mechanisms
        #endregion PKCS#11 enums

        // structures
        internal struct CK_ATTRIBUTE
        {
            /// <summary>
            /// uint matches CK_ULONG because unsigned long is 32 bits on Windows, where gclib.dll
            /// is loaded; the same holds for every uint field and handle here.
            /// </summary>
            internal uint type;
            /// <summary>
            /// Points at caller-owned unmanaged memory, for instance from Marshal.AllocHGlobal,
            /// which must stay allocated until the native call returns and be freed afterwards.
            /// </summary>
            internal IntPtr pValue; // IntPtr =void
            /// <summary>
            /// On input this is the size of the pValue buffer in bytes; C_GetAttributeValue
            /// overwrites it with the actual length, so passing IntPtr.Zero first returns the size
            /// needed.
            /// </summary>
            internal uint valueLen;
        };
        internal struct CK_MECHANISM
        {
            internal uint mechanism;
            internal IntPtr pParameter;
            internal uint parameterLen;
        };
        internal struct CK_SESSION_INFO
        {
            internal uint slotID;
            internal uint state;
            internal uint flags;
            internal uint ulDeviceError;
        }
        #endregion PKCS#11 defs

        #region PKCS#11 DLL function imports
        // These functions are defined in the header file gclib.h
        //

        // General
        [DllImport("gclib.dll")]
        internal static extern uint C_Initialize(string initArgs);
        /// <summary>
        /// After C_Finalize every session and handle from this library is invalid until
        /// C_Initialize runs again.
        /// </summary>
        [DllImport("gclib.dll")]
        internal static extern uint C_Finalize(string initArgs);
        /// <summary>
        /// With a null pSlotList the call only stores the slot count in pulCount; a second call
        /// with a uint array of that length fills in the IDs. Passing CKR_TRUE for tokenPresent
        /// lists only slots that hold a card.
        /// </summary>
        [DllImport("gclib.dll")]
        internal static extern uint C_GetSlotList(byte tokenPresent, uint[] pSlotList, ref uint pulCount);

        // Session management
        [DllImport("gclib.dll")]
        internal static extern uint C_OpenSession(uint slotID, uint flags, IntPtr pApplication, IntPtr Notify, ref uint phSession);
        /// <summary>
        /// The session handle may not be used again once this call returns CKR_OK.
        /// </summary>
        [DllImport("gclib.dll")]
        internal static extern uint C_CloseSession(uint hSession);
        /// <summary>
        /// Closes every session the application has on the slot, not only those opened by one
        /// caller.
        /// </summary>
        [DllImport("gclib.dll")]
        internal static extern uint C_CloseAllSessions(uint slotID);

        // Login / logout
        [DllImport("gclib.dll")]
        internal static extern uint C_Login(uint hSession, uint userType, string pPin, uint pinLen);
        /// <summary>
        /// Logout applies to the token as a whole, so all of the application's sessions return to
        /// public state.
        /// </summary>
        [DllImport("gclib.dll")]
        internal static extern uint C_Logout(uint hSession);

        // Search
        [DllImport("gclib.dll")]
        internal static extern uint C_FindObjectsInit(uint hSession, ref CK_ATTRIBUTE pTemplate, uint count);
        /// <summary>
        /// Fills phObject with at most maxObjectCount handles and stores the number found in
        /// pObjectCount; a count of 0 means the search is exhausted. It is valid only between
        /// C_FindObjectsInit and C_FindObjectsFinal.
        /// </summary>
        [DllImport("gclib.dll")]
        internal static extern uint C_FindObjects(uint hSession, uint[] phObject, uint maxObjectCount, ref uint pObjectCount);
        /// <summary>
        /// Ends the search; until it is called, another C_FindObjectsInit on the same session fails
        /// with CKR_OPERATION_ACTIVE.
        /// </summary>
        [DllImport("gclib.dll")]
        internal static extern uint C_FindObjectsFinal(uint hSession);

        // Atributes
        [DllImport("gclib.dll")]
        internal static extern uint C_GetAttributeValue(uint hSession, uint hObject, ref CK_ATTRIBUTE pTemplate, uint count);

        // Digest
        [DllImport("gclib.dll")]
        internal static extern uint C_DigestInit(uint hSession, ref CK_MECHANISM mechanism);

        // Status
        [DllImport("gclib.dll")]
        internal static extern uint C_GetSessionInfo(uint hSession, ref CK_SESSION_INFO pInfo);

        #endregion

    }
}
