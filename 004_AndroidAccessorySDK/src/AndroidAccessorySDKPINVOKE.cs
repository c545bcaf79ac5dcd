/*
 * Connects managed code to the native accessory library: each static extern maps a managed call
 * onto one exported function found by its EntryPoint text. Native objects follow one lifecycle: a
 * new_ import returns an IntPtr, later imports receive it wrapped in a HandleRef, and the matching
 * delete_ import frees it. When this class initializes, its two static helper fields create one
 * instance of each helper type, whose static constructors hand the native side managed delegates
 * for building exceptions and strings. A native error reported through those delegates is parked
 * per thread in SWIGPendingException until the caller checks Pending and takes it with Retrieve.
 */
namespace AndroidAccessorySDK {
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// The imports of the native AndroidAccessorySDK library that the wrapper classes call, and the
  /// runtime pieces through which the native side reports errors. Every import names the library
  /// "AndroidAccessorySDK"; the runtime adds the platform's name forms (libAndroidAccessorySDK.so,
  /// AndroidAccessorySDK.dll) when it probes.
  /// </summary>
  class AndroidAccessorySDKPINVOKE {

    /// <summary>
    /// Hands the native side one callback per managed exception type. The native wrapper calls one
    /// of them to record an exception, which the managed wrapper rethrows through
    /// SWIGPendingException once the native call returns.
    /// </summary>
    protected class SWIGExceptionHelper {

      /// <summary>
      /// Native code passes the message, and for the argument group also the parameter name, as C
      /// strings that are marshalled to managed strings for these delegate signatures.
      /// </summary>
      public delegate void ExceptionDelegate(string message);
      public delegate void ExceptionArgumentDelegate(string message, string paramName);

      /// <summary>
      /// Held in static fields so the delegates stay reachable for the life of the process; the
      /// native side keeps only function pointers, which would dangle if the garbage collector
      /// reclaimed a delegate.
      /// </summary>
      static ExceptionDelegate applicationDelegate = new ExceptionDelegate(SetPendingApplicationException);
      static ExceptionDelegate arithmeticDelegate = new ExceptionDelegate(SetPendingArithmeticException);
      static ExceptionDelegate divideByZeroDelegate = new ExceptionDelegate(SetPendingDivideByZeroException);
      static ExceptionDelegate indexOutOfRangeDelegate = new ExceptionDelegate(SetPendingIndexOutOfRangeException);
      static ExceptionDelegate invalidCastDelegate = new ExceptionDelegate(SetPendingInvalidCastException);
      static ExceptionDelegate invalidOperationDelegate = new ExceptionDelegate(SetPendingInvalidOperationException);
      static ExceptionDelegate ioDelegate = new ExceptionDelegate(SetPendingIOException);
      static ExceptionDelegate nullReferenceDelegate = new ExceptionDelegate(SetPendingNullReferenceException);
      static ExceptionDelegate outOfMemoryDelegate = new ExceptionDelegate(SetPendingOutOfMemoryException);
      static ExceptionDelegate overflowDelegate = new ExceptionDelegate(SetPendingOverflowException);
      static ExceptionDelegate systemDelegate = new ExceptionDelegate(SetPendingSystemException);

      /// <summary>
      /// The three argument exceptions also carry the parameter name, so they register through a
      /// separate import.
      /// </summary>
      static ExceptionArgumentDelegate argumentDelegate = new ExceptionArgumentDelegate(SetPendingArgumentException);
      static ExceptionArgumentDelegate argumentNullDelegate = new ExceptionArgumentDelegate(SetPendingArgumentNullException);
      static ExceptionArgumentDelegate argumentOutOfRangeDelegate = new ExceptionArgumentDelegate(SetPendingArgumentOutOfRangeException);

      /// <summary>
      /// The native side matches the eleven delegates by position, so this parameter order and the
      /// argument order of the call in the static constructor must stay in step.
      /// </summary>
      [DllImport("AndroidAccessorySDK", EntryPoint="SWIGRegisterExceptionCallbacks_AndroidAccessorySDK")]
      public static extern void SWIGRegisterExceptionCallbacks_AndroidAccessorySDK(
                                  ExceptionDelegate applicationDelegate,
                                  ExceptionDelegate arithmeticDelegate,
                                  ExceptionDelegate divideByZeroDelegate,
                                  ExceptionDelegate indexOutOfRangeDelegate,
                                  ExceptionDelegate invalidCastDelegate,
                                  ExceptionDelegate invalidOperationDelegate,
                                  ExceptionDelegate ioDelegate,
                                  ExceptionDelegate nullReferenceDelegate,
                                  ExceptionDelegate outOfMemoryDelegate,
                                  ExceptionDelegate overflowDelegate,
                                  ExceptionDelegate systemExceptionDelegate);

      /// <summary>
      /// The managed name differs from the exported symbol; only the EntryPoint text is looked up
      /// in the library, so the method can be renamed without touching the native side but the
      /// EntryPoint must match the export.
      /// </summary>
      [DllImport("AndroidAccessorySDK", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_AndroidAccessorySDK")]
      public static extern void SWIGRegisterExceptionCallbacksArgument_AndroidAccessorySDK(
                                  ExceptionArgumentDelegate argumentDelegate,
                                  ExceptionArgumentDelegate argumentNullDelegate,
                                  ExceptionArgumentDelegate argumentOutOfRangeDelegate);

      /// <summary>
      /// Each setter first retrieves whatever this thread already has pending and makes it the
      /// inner exception, so two native errors in one call form a chain instead of tripping the
      /// fatal check in Set; Retrieve gives null when nothing is pending, leaving no inner
      /// exception.
      /// </summary>
      static void SetPendingApplicationException(string message) {
        SWIGPendingException.Set(new ApplicationException(message, SWIGPendingException.Retrieve()));
      }
      static void SetPendingArithmeticException(string message) {
        SWIGPendingException.Set(new ArithmeticException(message, SWIGPendingException.Retrieve()));
      }
      static void SetPendingDivideByZeroException(string message) {
        SWIGPendingException.Set(new DivideByZeroException(message, SWIGPendingException.Retrieve()));
      }
      static void SetPendingIndexOutOfRangeException(string message) {
        SWIGPendingException.Set(new IndexOutOfRangeException(message, SWIGPendingException.Retrieve()));
      }
      static void SetPendingInvalidCastException(string message) {
        SWIGPendingException.Set(new InvalidCastException(message, SWIGPendingException.Retrieve()));
      }
      static void SetPendingInvalidOperationException(string message) {
        SWIGPendingException.Set(new InvalidOperationException(message, SWIGPendingException.Retrieve()));
      }
      static void SetPendingIOException(string message) {
        // Fully qualified because only System is imported here.
        SWIGPendingException.Set(new System.IO.IOException(message, SWIGPendingException.Retrieve()));
      }
      static void SetPendingNullReferenceException(string message) {
        SWIGPendingException.Set(new NullReferenceException(message, SWIGPendingException.Retrieve()));
      }
      static void SetPendingOutOfMemoryException(string message) {
        SWIGPendingException.Set(new OutOfMemoryException(message, SWIGPendingException.Retrieve()));
      }
      static void SetPendingOverflowException(string message) {
        SWIGPendingException.Set(new OverflowException(message, SWIGPendingException.Retrieve()));
      }
      static void SetPendingSystemException(string message) {
        SWIGPendingException.Set(new SystemException(message, SWIGPendingException.Retrieve()));
      }

      /// <summary>
      /// ArgumentException has a constructor taking message, parameter name and inner exception, so
      /// the earlier error is chained normally here.
      /// </summary>
      static void SetPendingArgumentException(string message, string paramName) {
        SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
      }
      /// <summary>
      /// ArgumentNullException has no constructor taking both a parameter name and an inner
      /// exception, so an earlier error is kept only as text: message bad with pending x becomes
      /// bad Inner Exception: x. The parameter name comes first in this constructor.
      /// </summary>
      static void SetPendingArgumentNullException(string message, string paramName) {
        Exception e = SWIGPendingException.Retrieve();
        if (e != null) message = message + " Inner Exception: " + e.Message;
        SWIGPendingException.Set(new ArgumentNullException(paramName, message));
      }
      /// <summary>
      /// Same text-only chaining as for ArgumentNullException, for the same constructor reason;
      /// paramName again comes first.
      /// </summary>
      static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
        Exception e = SWIGPendingException.Retrieve();
        if (e != null) message = message + " Inner Exception: " + e.Message;
        SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
      }

      /// <summary>
      /// Runs once, on the helper type's first use, and registers the eleven plain exception
      /// callbacks first and the three argument callbacks second.
      /// </summary>
      static SWIGExceptionHelper() {
        SWIGRegisterExceptionCallbacks_AndroidAccessorySDK(
                                  applicationDelegate,
                                  arithmeticDelegate,
                                  divideByZeroDelegate,
                                  indexOutOfRangeDelegate,
                                  invalidCastDelegate,
                                  invalidOperationDelegate,
                                  ioDelegate,
                                  nullReferenceDelegate,
                                  outOfMemoryDelegate,
                                  overflowDelegate,
                                  systemDelegate);

        SWIGRegisterExceptionCallbacksArgument_AndroidAccessorySDK(
                                  argumentDelegate,
                                  argumentNullDelegate,
                                  argumentOutOfRangeDelegate);
      }
    }

    /// <summary>
    /// Creating an instance forces the helper's static constructor, so the callbacks are registered
    /// while this outer class initializes, ahead of any import call.
    /// </summary>
    protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

    /// <summary>
    /// The exception recorded by the native side during the current call, one per thread. The
    /// wrappers check Pending right after a call and throw what Retrieve hands back.
    /// </summary>
    public class SWIGPendingException {
      /// <summary>
      /// Thread-static so an error raised during one thread's native call is seen only by that
      /// thread; each thread's copy starts out null.
      /// </summary>
      [ThreadStatic]
      private static Exception pendingException = null;
      /// <summary>
      /// Shared across all threads: the number of exceptions set but not yet retrieved anywhere,
      /// which lets Pending skip the thread-static read when it is zero.
      /// </summary>
      private static int numExceptionsPending = 0;
      private static object exceptionsLock = new object();

      /// <summary>
      /// True only when the shared count is positive and this thread holds an exception; an
      /// exception pending on another thread alone gives false.
      /// </summary>
      public static bool Pending {
        get {
          bool pending = false;
          if (numExceptionsPending > 0)
            if (pendingException != null)
              pending = true;
          return pending;
        }
      }

      /// <summary>
      /// An exception still pending on this thread means an earlier one was never thrown, so Set
      /// throws an ApplicationException carrying the new one as inner. The SetPending helpers
      /// retrieve first, so through them this branch does not fire.
      /// </summary>
      public static void Set(Exception e) {
        if (pendingException != null)
          throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
        pendingException = e;
        // Locked because several threads can set or retrieve at once and ++ on a shared int is not
        // atomic.
        lock(exceptionsLock) {
          numExceptionsPending++;
        }
      }

      /// <summary>
      /// Hands back this thread's exception and clears it, so a second call returns null; the count
      /// drops by one only when something was actually taken.
      /// </summary>
      public static Exception Retrieve() {
        Exception e = null;
        if (numExceptionsPending > 0) {
          if (pendingException != null) {
            e = pendingException;
            pendingException = null;
            lock(exceptionsLock) {
              numExceptionsPending--;
            }
          }
        }
        return e;
      }
    }

    /// <summary>
    /// Lets the native side build a managed string from a char* it returns.
    /// </summary>
    protected class SWIGStringHelper {

      /// <summary>
      /// CreateString returns its argument unchanged; the conversion from the native char* happens
      /// in the marshalling of the delegate's string parameter and return value.
      /// </summary>
      public delegate string SWIGStringDelegate(string message);
      /// <summary>
      /// Static for the same reason as the exception delegates: the native side keeps only a
      /// pointer to it.
      /// </summary>
      static SWIGStringDelegate stringDelegate = new SWIGStringDelegate(CreateString);

      [DllImport("AndroidAccessorySDK", EntryPoint="SWIGRegisterStringCallback_AndroidAccessorySDK")]
      public static extern void SWIGRegisterStringCallback_AndroidAccessorySDK(SWIGStringDelegate stringDelegate);

      static string CreateString(string cString) {
        return cString;
      }

      /// <summary>
      /// Registers the callback on the helper's first use, which the field below forces.
      /// </summary>
      static SWIGStringHelper() {
        SWIGRegisterStringCallback_AndroidAccessorySDK(stringDelegate);
      }
    }

    static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

    /// <summary>
    /// Having a static constructor makes the helpers above register their callbacks before the
    /// first import of this class is called.
    /// </summary>
    static AndroidAccessorySDKPINVOKE() {
    }

    /// <summary>
    /// Imports named new_ return a raw IntPtr to a native object; the wrapper holds it and passes
    /// it back as a HandleRef, which keeps the managed owner reachable until the call returns, and
    /// the object is freed only by the matching delete_ import.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_new_AccessoryIdentifiers___")]
    public static extern IntPtr new_AccessoryIdentifiers(string jarg1, string jarg2, string jarg3, string jarg4, string jarg5, string jarg6);

    /// <summary>
    /// String results are marshalled into managed strings by the runtime; the HandleRef argument
    /// names the native object being read.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_AccessoryIdentifiers_Manufacturer___")]
    public static extern string AccessoryIdentifiers_Manufacturer(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_AccessoryIdentifiers_Model___")]
    public static extern string AccessoryIdentifiers_Model(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_AccessoryIdentifiers_Description___")]
    public static extern string AccessoryIdentifiers_Description(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_AccessoryIdentifiers_Version___")]
    public static extern string AccessoryIdentifiers_Version(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_AccessoryIdentifiers_URI___")]
    public static extern string AccessoryIdentifiers_URI(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_AccessoryIdentifiers_SerialNumber___")]
    public static extern string AccessoryIdentifiers_SerialNumber(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_delete_AccessoryIdentifiers___")]
    public static extern void delete_AccessoryIdentifiers(HandleRef jarg1);

    /// <summary>
    /// Takes no arguments, unlike new_AccessoryIdentifiers, which passes six managed strings that
    /// reach the native side as text.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_new_USBDevice___")]
    public static extern IntPtr new_USBDevice();

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDevice_VendorId___")]
    public static extern int USBDevice_VendorId(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDevice_ProductId___")]
    public static extern int USBDevice_ProductId(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDevice_Manufacturer___")]
    public static extern string USBDevice_Manufacturer(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDevice_Model___")]
    public static extern string USBDevice_Model(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDevice_SerialNumber___")]
    public static extern string USBDevice_SerialNumber(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDevice_LocationId___")]
    public static extern int USBDevice_LocationId(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDevice_AccessoryProtocolVersion___")]
    public static extern int USBDevice_AccessoryProtocolVersion(HandleRef jarg1);

    /// <summary>
    /// The bool result uses the runtime's default bool marshalling for imports, a four-byte value
    /// on the native side.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDevice_SupportsAccessoryMode___")]
    public static extern bool USBDevice_SupportsAccessoryMode(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_delete_USBDevice___")]
    public static extern void delete_USBDevice(HandleRef jarg1);

    /// <summary>
    /// The __SWIG_n suffix tells overloads apart; this list type has a single constructor import
    /// here, taking no arguments.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_new_USBDeviceList__SWIG_0___")]
    public static extern IntPtr new_USBDeviceList__SWIG_0();

    /// <summary>
    /// Size is a uint while item access takes an int index, so callers convert between the two; a
    /// size above int.MaxValue would not fit an index.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDeviceList_size___")]
    public static extern uint USBDeviceList_size(HandleRef jarg1);

    /// <summary>
    /// Returns an IntPtr for the element at the int index jarg2 of the list behind jarg1.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDeviceList_getitemcopy___")]
    public static extern IntPtr USBDeviceList_getitemcopy(HandleRef jarg1, int jarg2);

    /// <summary>
    /// Frees the native list behind the handle, pairing with new_USBDeviceList__SWIG_0.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_delete_USBDeviceList___")]
    public static extern void delete_USBDeviceList(HandleRef jarg1);

    /// <summary>
    /// The manager is a native object like the others: created here, used through HandleRef by
    /// ListDevices, ListAccessories and EnableAccessoryMode, and freed by delete_USBDeviceManager.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_new_USBDeviceManager___")]
    public static extern IntPtr new_USBDeviceManager();

    /// <summary>
    /// Both listing imports return void, so whatever they produce can only come back through the
    /// native objects whose handles they are given.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDeviceManager_ListDevices___")]
    public static extern void USBDeviceManager_ListDevices(HandleRef jarg1, int jarg2, int jarg3, HandleRef jarg4);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDeviceManager_ListAccessories___")]
    public static extern void USBDeviceManager_ListAccessories(HandleRef jarg1, HandleRef jarg2);

    /// <summary>
    /// Takes the manager and two further handles and reports its outcome as a bool.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_USBDeviceManager_EnableAccessoryMode___")]
    public static extern bool USBDeviceManager_EnableAccessoryMode(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_delete_USBDeviceManager___")]
    public static extern void delete_USBDeviceManager(HandleRef jarg1);

    /// <summary>
    /// The Int8List imports give a native list of sbyte values the operations of List&lt;T&gt;:
    /// indexing, ranges, insertion, removal, search and reversal, each taking the list's handle
    /// first.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_Clear___")]
    public static extern void Int8List_Clear(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_Add___")]
    public static extern void Int8List_Add(HandleRef jarg1, sbyte jarg2);

    /// <summary>
    /// Size and capacity come back as uint, and reserve takes a uint, while every index parameter
    /// is an int.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_size___")]
    public static extern uint Int8List_size(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_capacity___")]
    public static extern uint Int8List_capacity(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_reserve___")]
    public static extern void Int8List_reserve(HandleRef jarg1, uint jarg2);

    /// <summary>
    /// Three constructor overloads, told apart by suffix: no argument, another list's handle, or an
    /// int.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_new_Int8List__SWIG_0___")]
    public static extern IntPtr new_Int8List__SWIG_0();

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_new_Int8List__SWIG_1___")]
    public static extern IntPtr new_Int8List__SWIG_1(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_new_Int8List__SWIG_2___")]
    public static extern IntPtr new_Int8List__SWIG_2(int jarg1);

    /// <summary>
    /// getitemcopy and getitem both return the sbyte by value across the boundary.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_getitemcopy___")]
    public static extern sbyte Int8List_getitemcopy(HandleRef jarg1, int jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_getitem___")]
    public static extern sbyte Int8List_getitem(HandleRef jarg1, int jarg2);

    /// <summary>
    /// setitem returns nothing; the value is written into the native list behind the handle.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_setitem___")]
    public static extern void Int8List_setitem(HandleRef jarg1, int jarg2, sbyte jarg3);

    /// <summary>
    /// Range operations take another list's handle as the source of values.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_AddRange___")]
    public static extern void Int8List_AddRange(HandleRef jarg1, HandleRef jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_GetRange___")]
    public static extern IntPtr Int8List_GetRange(HandleRef jarg1, int jarg2, int jarg3);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_Insert___")]
    public static extern void Int8List_Insert(HandleRef jarg1, int jarg2, sbyte jarg3);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_InsertRange___")]
    public static extern void Int8List_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_RemoveAt___")]
    public static extern void Int8List_RemoveAt(HandleRef jarg1, int jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_RemoveRange___")]
    public static extern void Int8List_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

    /// <summary>
    /// Repeat takes no list handle: it takes a value and an int and returns an IntPtr like the
    /// constructors.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_Repeat___")]
    public static extern IntPtr Int8List_Repeat(sbyte jarg1, int jarg2);

    /// <summary>
    /// Two Reverse overloads: the whole list, or a part given by two ints.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_Reverse__SWIG_0___")]
    public static extern void Int8List_Reverse__SWIG_0(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_Reverse__SWIG_1___")]
    public static extern void Int8List_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_SetRange___")]
    public static extern void Int8List_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

    /// <summary>
    /// Contains and Remove answer with a bool, IndexOf and LastIndexOf with an int position.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_Contains___")]
    public static extern bool Int8List_Contains(HandleRef jarg1, sbyte jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_IndexOf___")]
    public static extern int Int8List_IndexOf(HandleRef jarg1, sbyte jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_LastIndexOf___")]
    public static extern int Int8List_LastIndexOf(HandleRef jarg1, sbyte jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_Int8List_Remove___")]
    public static extern bool Int8List_Remove(HandleRef jarg1, sbyte jarg2);

    /// <summary>
    /// Releases the native list; pairs with the new_Int8List overloads.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_delete_Int8List___")]
    public static extern void delete_Int8List(HandleRef jarg1);

    /// <summary>
    /// StringList has the same import set as Int8List with string elements, each marshalled between
    /// managed strings and native text on every call.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_Clear___")]
    public static extern void StringList_Clear(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_Add___")]
    public static extern void StringList_Add(HandleRef jarg1, string jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_size___")]
    public static extern uint StringList_size(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_capacity___")]
    public static extern uint StringList_capacity(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_reserve___")]
    public static extern void StringList_reserve(HandleRef jarg1, uint jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_new_StringList__SWIG_0___")]
    public static extern IntPtr new_StringList__SWIG_0();

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_new_StringList__SWIG_1___")]
    public static extern IntPtr new_StringList__SWIG_1(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_new_StringList__SWIG_2___")]
    public static extern IntPtr new_StringList__SWIG_2(int jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_getitemcopy___")]
    public static extern string StringList_getitemcopy(HandleRef jarg1, int jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_getitem___")]
    public static extern string StringList_getitem(HandleRef jarg1, int jarg2);

    /// <summary>
    /// Passing a managed string marshals it to native text for the call.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_setitem___")]
    public static extern void StringList_setitem(HandleRef jarg1, int jarg2, string jarg3);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_AddRange___")]
    public static extern void StringList_AddRange(HandleRef jarg1, HandleRef jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_GetRange___")]
    public static extern IntPtr StringList_GetRange(HandleRef jarg1, int jarg2, int jarg3);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_Insert___")]
    public static extern void StringList_Insert(HandleRef jarg1, int jarg2, string jarg3);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_InsertRange___")]
    public static extern void StringList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_RemoveAt___")]
    public static extern void StringList_RemoveAt(HandleRef jarg1, int jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_RemoveRange___")]
    public static extern void StringList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

    /// <summary>
    /// Like Int8List_Repeat, this takes a value, here a string, and an int but no list handle.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_Repeat___")]
    public static extern IntPtr StringList_Repeat(string jarg1, int jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_Reverse__SWIG_0___")]
    public static extern void StringList_Reverse__SWIG_0(HandleRef jarg1);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_Reverse__SWIG_1___")]
    public static extern void StringList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_SetRange___")]
    public static extern void StringList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

    /// <summary>
    /// Search and removal by value follow the Int8List pattern with a string argument.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_Contains___")]
    public static extern bool StringList_Contains(HandleRef jarg1, string jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_IndexOf___")]
    public static extern int StringList_IndexOf(HandleRef jarg1, string jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_LastIndexOf___")]
    public static extern int StringList_LastIndexOf(HandleRef jarg1, string jarg2);

    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_StringList_Remove___")]
    public static extern bool StringList_Remove(HandleRef jarg1, string jarg2);

    /// <summary>
    /// Frees a native string list created by the new_StringList overloads.
    /// </summary>
    [DllImport("AndroidAccessorySDK", EntryPoint="CSharp_AndroidAccessorySDK_delete_StringList___")]
    public static extern void delete_StringList(HandleRef jarg1);
  }

}
