/*
 * Lets the native ArchiveUtils library raise managed exceptions and return managed strings through
 * callbacks that the managed side registers with it. When each helper class is first used, its
 * static constructor passes its delegates to the library. When native code fails, it calls one of
 * those delegates. The delegate builds the matching .NET exception and stores it for the calling
 * thread in SWIGPendingException, where it waits until the wrapper takes it out.
 * ArrayAndSizeBundle carries a buffer pointer and its length across the boundary as one struct.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils
{
    /// <summary>
    /// The runtime half of the wrapper's import class: the exception and string callbacks that the
    /// native side calls back into, the pending-exception store and the byte-array bundle.
    /// </summary>
    partial class ArchiveUtilsPINVOKE
    {
        /// <summary>
        /// Hands the native side one callback per managed exception type. The native wrapper calls
        /// one of them to record an exception, which the managed wrapper then rethrows through
        /// SWIGPendingException once the native call returns.
        /// </summary>
        protected class SWIGExceptionHelper
        {
            /// <summary>
            /// Native strings are marshaled to managed strings before these delegates run. The
            /// argument form also carries the name of the offending parameter.
            /// </summary>
            public delegate void ExceptionDelegate(string message);
            public delegate void ExceptionArgumentDelegate(string message, string paramName);

            /// <summary>
            /// The delegates sit in static fields so they stay reachable for as long as the native
            /// side holds function pointers made from them. A delegate collected by the GC would
            /// leave the native side calling into freed code.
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
            /// The three argument-exception callbacks also receive a parameter name, so they go
            /// through their own registration entry point.
            /// </summary>
            static ExceptionArgumentDelegate argumentDelegate = new ExceptionArgumentDelegate(SetPendingArgumentException);
            static ExceptionArgumentDelegate argumentNullDelegate = new ExceptionArgumentDelegate(SetPendingArgumentNullException);
            static ExceptionArgumentDelegate argumentOutOfRangeDelegate = new ExceptionArgumentDelegate(SetPendingArgumentOutOfRangeException);

            /// <summary>
            /// The native function takes the eleven delegates by position, so their order here and
            /// in the static constructor must match its parameter order.
            /// </summary>
            [DllImport("ArchiveUtils", EntryPoint = "SWIGRegisterExceptionCallbacks_ArchiveUtils")]
            public static extern void SWIGRegisterExceptionCallbacks_ArchiveUtils(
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
            /// The EntryPoint value, not the C# method name, chooses the native symbol, and the two
            /// spell the name in a different word order.
            /// </summary>
            [DllImport("ArchiveUtils", EntryPoint = "SWIGRegisterExceptionArgumentCallbacks_ArchiveUtils")]
            public static extern void SWIGRegisterExceptionCallbacksArgument_ArchiveUtils(
                ExceptionArgumentDelegate argumentDelegate,
                ExceptionArgumentDelegate argumentNullDelegate,
                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

            /// <summary>
            /// Each SetPending method first takes out any exception already pending on this thread
            /// and makes it the inner exception. Two errors raised during one native call therefore
            /// chain together instead of tripping the check in Set. For example, a pending
            /// IOException followed by an application error yields an ApplicationException whose
            /// InnerException is that IOException.
            /// </summary>
            static void SetPendingApplicationException(string message)
            {
                SWIGPendingException.Set(new ApplicationException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingArithmeticException(string message)
            {
                SWIGPendingException.Set(new ArithmeticException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingDivideByZeroException(string message)
            {
                SWIGPendingException.Set(new DivideByZeroException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingIndexOutOfRangeException(string message)
            {
                SWIGPendingException.Set(new IndexOutOfRangeException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingInvalidCastException(string message)
            {
                SWIGPendingException.Set(new InvalidCastException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingInvalidOperationException(string message)
            {
                SWIGPendingException.Set(new InvalidOperationException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingIOException(string message)
            {
                SWIGPendingException.Set(new System.IO.IOException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingNullReferenceException(string message)
            {
                SWIGPendingException.Set(new NullReferenceException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingOutOfMemoryException(string message)
            {
                SWIGPendingException.Set(new OutOfMemoryException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingOverflowException(string message)
            {
                SWIGPendingException.Set(new OverflowException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingSystemException(string message)
            {
                SWIGPendingException.Set(new SystemException(message, SWIGPendingException.Retrieve()));
            }

            static void SetPendingArgumentException(string message, string paramName)
            {
                SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
            }

            /// <summary>
            /// The (paramName, message) constructor has no inner-exception slot, so an earlier
            /// pending exception survives only as text. With message "bad" and a pending exception
            /// whose message is "disk full", the text becomes "bad Inner Exception: disk full".
            /// </summary>
            static void SetPendingArgumentNullException(string message, string paramName)
            {
                Exception e = SWIGPendingException.Retrieve();
                if (e != null) message = message + " Inner Exception: " + e.Message;
                SWIGPendingException.Set(new ArgumentNullException(paramName, message));
            }

            /// <summary>
            /// Uses the same text-only chaining as the argument-null case, because this constructor
            /// also takes no inner exception.
            /// </summary>
            static void SetPendingArgumentOutOfRangeException(string message, string paramName)
            {
                Exception e = SWIGPendingException.Retrieve();
                if (e != null) message = message + " Inner Exception: " + e.Message;
                SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
            }

            /// <summary>
            /// Runs once, on first use of the class, and registers both callback families. Before
            /// it runs, the native side has no way to report an error as a managed exception.
            /// </summary>
            static SWIGExceptionHelper()
            {
                SWIGRegisterExceptionCallbacks_ArchiveUtils(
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

                SWIGRegisterExceptionCallbacksArgument_ArchiveUtils(
                    argumentDelegate,
                    argumentNullDelegate,
                    argumentOutOfRangeDelegate);
            }
        }

        /// <summary>
        /// The exception recorded by the native side during the current call, one per thread. The
        /// wrappers check Pending after a call and throw what Retrieve hands back.
        /// </summary>
        public class SWIGPendingException
        {
            /// <summary>
            /// Each thread gets its own slot, so exceptions from native calls on different threads
            /// stay separate.
            /// </summary>
            [ThreadStatic]
            private static Exception pendingException = null;
            /// <summary>
            /// Shared by all threads, this counts exceptions that were set and not yet retrieved.
            /// Pending and Retrieve test it first and skip the thread-local read when it is zero.
            /// </summary>
            private static int numExceptionsPending = 0;
            private static object exceptionsLock = new object();

            public static bool Pending
            {
                get
                {
                    // Returns true only when some thread has an exception stored and this thread's
                    // own slot is non-null.
                    bool pending = false;
                    if (numExceptionsPending > 0)
                        if (pendingException != null)
                            pending = true;
                    return pending;
                }
            }

            public static void Set(Exception e)
            {
                // Set never overwrites. If this thread still holds an exception, Set throws an
                // ApplicationException naming that exception, with e as its inner exception, and
                // the stored exception stays in place.
                if (pendingException != null)
                    throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
                pendingException = e;
                // The counter is shared across threads, and ++ on it is not atomic, so it is
                // updated under the lock.
                lock (exceptionsLock)
                {
                    numExceptionsPending++;
                }
            }

            /// <summary>
            /// Hands back this thread's exception, clears the slot and decrements the count.
            /// Returns null when nothing is pending, which is the case the SetPending methods rely
            /// on when there is nothing to chain.
            /// </summary>
            public static Exception Retrieve()
            {
                Exception e = null;
                if (numExceptionsPending > 0)
                {
                    if (pendingException != null)
                    {
                        e = pendingException;
                        pendingException = null;
                        lock (exceptionsLock)
                        {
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
        protected class SWIGStringHelper
        {
            public delegate string SWIGStringDelegate(string message);
            static SWIGStringDelegate stringDelegate = new SWIGStringDelegate(CreateString);

            [DllImport("ArchiveUtils", EntryPoint = "SWIGRegisterStringCallback_ArchiveUtils")]
            public static extern void SWIGRegisterStringCallback_ArchiveUtils(SWIGStringDelegate stringDelegate);

            /// <summary>
            /// The marshaler has already turned the native char* into a managed string, so this
            /// callback only returns it.
            /// </summary>
            static string CreateString(string cString)
            {
                return cString;
            }

            static SWIGStringHelper()
            {
                SWIGRegisterStringCallback_ArchiveUtils(stringDelegate);
            }
        }

        /// <summary>
        /// Lets the native side build a managed string from a UTF-16 wchar_t* it returns.
        /// </summary>
        protected class SWIGWStringHelper
        {
            /// <summary>
            /// This return attribute makes the marshaler hand the result back to native code as a
            /// null-terminated UTF-16 pointer.
            /// </summary>
            [return: MarshalAs(UnmanagedType.LPWStr)]
            public delegate string SWIGWStringDelegate(IntPtr message);
            static SWIGWStringDelegate wstringDelegate = new SWIGWStringDelegate(CreateWString);

            [DllImport("ArchiveUtils", EntryPoint = "SWIGRegisterWStringCallback_ArchiveUtils")]
            public static extern void SWIGRegisterWStringCallback_ArchiveUtils(SWIGWStringDelegate wstringDelegate);

            static string CreateWString(IntPtr cString)
            {
                // Reads UTF-16 characters up to the first null character. A zero pointer yields
                // null.
                return Marshal.PtrToStringUni(cString);
            }

            static SWIGWStringHelper()
            {
                SWIGRegisterWStringCallback_ArchiveUtils(wstringDelegate);
            }
        }

        /// <summary>
        /// A pinned byte array and its length, passed by value to the SetBytes imports.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ArrayAndSizeBundle
        {
            public IntPtr array;
            public uint size;

            public ArrayAndSizeBundle(IntPtr array, uint size)
            {
                this.array = array;
                this.size = size;
            }
        }
    }
}
