/*
 * Wraps a native recording-listener object behind a managed handle so that native code can report
 * recording start, stop and failure to C# overrides. The parameterless constructor creates the
 * native object and marks this wrapper as its owner. It then connects a delegate for each callback
 * that a subclass overrides, so native calls come back through the private SwigDirectorMethod
 * bridges and dispatch virtually. Dispose releases the native object once and zeroes the handle,
 * and the finalizer does the same if Dispose was never called.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class IRecordingListener : global::System.IDisposable {
  /// <summary>
  /// True when this wrapper must delete the native object. It is cleared before the delete call, so
  /// a second Dispose cannot delete the object again.
  /// </summary>
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;
  /// <summary>
  /// These delegates are kept in fields so they stay reachable for as long as native code may call
  /// through them. A null field means that callback is not overridden.
  /// </summary>
  private SwigDelegateIRecordingListener_0 swigDelegate0;
  private SwigDelegateIRecordingListener_1 swigDelegate1;
  private SwigDelegateIRecordingListener_2 swigDelegate2;

  protected internal IRecordingListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass this object to native calls. A null object becomes a zero handle
  /// instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr(IRecordingListener obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IRecordingListener() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking on the instance and zeroing the handle afterwards make repeated or concurrent
    // disposal a no-op. A wrapper built with cMemoryOwn false only drops its handle and never
    // deletes the native object.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_IRecordingListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public IRecordingListener() : this(ArchiveUtilsPINVOKE.new_IRecordingListener(), true) {
    // Must run after the native object exists, because the connect call needs swigCPtr.
    SwigDirectorConnect();
  }

  public virtual void RecordingStopped() {
    ArchiveUtilsPINVOKE.IRecordingListener_RecordingStopped(swigCPtr);
  }

  public virtual void RecordingStarted() {
    ArchiveUtilsPINVOKE.IRecordingListener_RecordingStarted(swigCPtr);
  }

  public virtual void RecordingFailed(string message) {
    ArchiveUtilsPINVOKE.IRecordingListener_RecordingFailed(swigCPtr, message);
    // Rethrows an exception that the native call left pending, so the caller sees it after the
    // call returns.
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("RecordingStopped", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIRecordingListener_0(SwigDirectorMethodRecordingStopped);
    if (SwigDerivedClassHasMethod("RecordingStarted", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIRecordingListener_1(SwigDirectorMethodRecordingStarted);
    if (SwigDerivedClassHasMethod("RecordingFailed", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIRecordingListener_2(SwigDirectorMethodRecordingFailed);
    // Null is passed for each callback the subclass does not override.
    ArchiveUtilsPINVOKE.IRecordingListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2);
  }

  private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
    global::System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // GetMethod returns the most-derived method with exactly these parameter types. If that method
    // is still declared by this class, nothing overrides it. For example, a subclass that
    // overrides only RecordingFailed(string) gets true on the third check only.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IRecordingListener));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodRecordingStopped() {
    RecordingStopped();
  }

  private void SwigDirectorMethodRecordingStarted() {
    RecordingStarted();
  }

  private void SwigDirectorMethodRecordingFailed(string message) {
    RecordingFailed(message);
  }

  /// <summary>
  /// Parameter lists that the overrides are matched against. RecordingFailed takes one string and
  /// the other two callbacks take none.
  /// </summary>
  private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] {  };
  private static global::System.Type[] swigMethodTypes1 = new global::System.Type[] {  };
  private static global::System.Type[] swigMethodTypes2 = new global::System.Type[] { typeof(string) };
  public delegate void SwigDelegateIRecordingListener_0();
  public delegate void SwigDelegateIRecordingListener_1();
  public delegate void SwigDelegateIRecordingListener_2(string message);
}

}
