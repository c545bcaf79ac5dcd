/*
 * Wraps a native stream-export listener so that native code can report export start, progress,
 * completion, cancellation and errors to C# overrides. The constructor creates and owns the native
 * object, then connects a delegate for each callback a subclass overrides. Each bridge converts
 * native arguments to managed types and calls the virtual method. Progress(int) and Progess(long,
 * long) are separate callbacks with separate slots. Dispose or the finalizer deletes the owned
 * native object once and then clears the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class IStreamExportSessionListener : global::System.IDisposable {
  /// <summary>
  /// Cleared before the native delete, so ownership is given up exactly once.
  /// </summary>
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;
  /// <summary>
  /// Delegate slots 0 to 5 line up with the six connect arguments. A null slot leaves that callback
  /// to the native side.
  /// </summary>
  private SwigDelegateIStreamExportSessionListener_0 swigDelegate0;
  private SwigDelegateIStreamExportSessionListener_1 swigDelegate1;
  private SwigDelegateIStreamExportSessionListener_2 swigDelegate2;
  private SwigDelegateIStreamExportSessionListener_3 swigDelegate3;
  private SwigDelegateIStreamExportSessionListener_4 swigDelegate4;
  private SwigDelegateIStreamExportSessionListener_5 swigDelegate5;

  protected internal IStreamExportSessionListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IStreamExportSessionListener obj) {
    // Returns a zero handle for null, so passing no listener to native code is allowed here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IStreamExportSessionListener() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Concurrent calls serialize on the instance lock, and the zero-handle check makes later calls
    // return without doing anything.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_IStreamExportSessionListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public IStreamExportSessionListener() : this(ArchiveUtilsPINVOKE.new_IStreamExportSessionListener(), true) {
    // The native object must exist before its callbacks can be connected.
    SwigDirectorConnect();
  }

  public virtual void Progress(int percentage) {
    // Calls the native implementation directly. A subclass that overrides this method replaces it
    // for native callers once it has been connected.
    ArchiveUtilsPINVOKE.IStreamExportSessionListener_Progress(swigCPtr, percentage);
  }

  public virtual void ExportComplete() {
    ArchiveUtilsPINVOKE.IStreamExportSessionListener_ExportComplete(swigCPtr);
  }

  public virtual void ExportStarted() {
    ArchiveUtilsPINVOKE.IStreamExportSessionListener_ExportStarted(swigCPtr);
  }

  public virtual void ExportCancelled() {
    ArchiveUtilsPINVOKE.IStreamExportSessionListener_ExportCancelled(swigCPtr);
  }

  public virtual void ExportError(PlatformError error, ulong timestamp, string message) {
    // The PlatformError is sent as an int and the ulong timestamp is passed through unchanged. Any
    // pending exception is rethrown after the call.
    ArchiveUtilsPINVOKE.IStreamExportSessionListener_ExportError(swigCPtr, (int)error, timestamp, message);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This name differs from Progress, and its callback is registered separately, through slot 5.
  /// </summary>
  public virtual void Progess(long bytesExported, long totalExpectedBytes) {
    ArchiveUtilsPINVOKE.IStreamExportSessionListener_Progess(swigCPtr, bytesExported, totalExpectedBytes);
  }

  private void SwigDirectorConnect() {
    // Each check is done by name and exact parameter types. Overriding Progress(int) does not fill
    // the Progess slot, and overriding Progess does not fill the Progress slot.
    if (SwigDerivedClassHasMethod("Progress", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIStreamExportSessionListener_0(SwigDirectorMethodProgress);
    if (SwigDerivedClassHasMethod("ExportComplete", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIStreamExportSessionListener_1(SwigDirectorMethodExportComplete);
    if (SwigDerivedClassHasMethod("ExportStarted", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIStreamExportSessionListener_2(SwigDirectorMethodExportStarted);
    if (SwigDerivedClassHasMethod("ExportCancelled", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateIStreamExportSessionListener_3(SwigDirectorMethodExportCancelled);
    if (SwigDerivedClassHasMethod("ExportError", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateIStreamExportSessionListener_4(SwigDirectorMethodExportError);
    if (SwigDerivedClassHasMethod("Progess", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateIStreamExportSessionListener_5(SwigDirectorMethodProgess);
    // All six slots are handed over together, in a fixed positional order.
    ArchiveUtilsPINVOKE.IStreamExportSessionListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5);
  }

  private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
    global::System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // The result is false when the method found is still declared by this class, meaning no
    // subclass overrides it.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IStreamExportSessionListener));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodProgress(int percentage) {
    Progress(percentage);
  }

  private void SwigDirectorMethodExportComplete() {
    ExportComplete();
  }

  private void SwigDirectorMethodExportStarted() {
    ExportStarted();
  }

  private void SwigDirectorMethodExportCancelled() {
    ExportCancelled();
  }

  /// <summary>
  /// The message is marshalled as a wide (UTF-16) string, matching the attribute on delegate 4. The
  /// int error is cast back to PlatformError without any check.
  /// </summary>
  private void SwigDirectorMethodExportError(int error, ulong timestamp, [MarshalAs(UnmanagedType.LPWStr)] string message) {
    ExportError((PlatformError)error, timestamp, message);
  }

  /// <summary>
  /// Forwards the byte counts exactly as native code sends them. Nothing here checks them against
  /// each other.
  /// </summary>
  private void SwigDirectorMethodProgess(long bytesExported, long totalExpectedBytes) {
    Progess(bytesExported, totalExpectedBytes);
  }

  private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] { typeof(int) };
  private static global::System.Type[] swigMethodTypes1 = new global::System.Type[] {  };
  private static global::System.Type[] swigMethodTypes2 = new global::System.Type[] {  };
  private static global::System.Type[] swigMethodTypes3 = new global::System.Type[] {  };
  /// <summary>
  /// ExportError is matched on PlatformError, ulong and string in that order. The delegate uses int
  /// in place of the enum.
  /// </summary>
  private static global::System.Type[] swigMethodTypes4 = new global::System.Type[] { typeof(PlatformError), typeof(ulong), typeof(string) };
  private static global::System.Type[] swigMethodTypes5 = new global::System.Type[] { typeof(long), typeof(long) };
  public delegate void SwigDelegateIStreamExportSessionListener_0(int percentage);
  public delegate void SwigDelegateIStreamExportSessionListener_1();
  public delegate void SwigDelegateIStreamExportSessionListener_2();
  public delegate void SwigDelegateIStreamExportSessionListener_3();
  /// <summary>
  /// This attribute must match the one on the bridge method, so both sides marshal the message the
  /// same way.
  /// </summary>
  public delegate void SwigDelegateIStreamExportSessionListener_4(int error, ulong timestamp, [MarshalAs(UnmanagedType.LPWStr)] string message);
  public delegate void SwigDelegateIStreamExportSessionListener_5(long bytesExported, long totalExpectedBytes);
}

}
