using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Receives the state changes of a local viewer session, with the error that caused them. Override the methods to receive the callbacks; only overridden methods are connected.
/// </summary>
public class ILocalViewerSessionListener : global::System.IDisposable {
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;
  /// <summary>
  /// These fields keep the delegates alive while native code holds their function pointers.
  /// </summary>
  private SwigDelegateILocalViewerSessionListener_0 swigDelegate0;

  protected internal ILocalViewerSessionListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ILocalViewerSessionListener obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ILocalViewerSessionListener() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_ILocalViewerSessionListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ILocalViewerSessionListener() : this(ArchiveUtilsPINVOKE.new_ILocalViewerSessionListener(), true) {
    SwigDirectorConnect();
  }

  public virtual void StateChanged(SessionState state, LocalViewerSessionError error) {
    ArchiveUtilsPINVOKE.ILocalViewerSessionListener_StateChanged(swigCPtr, (int)state, (int)error);
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("StateChanged", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateILocalViewerSessionListener_0(SwigDirectorMethodStateChanged);
    ArchiveUtilsPINVOKE.ILocalViewerSessionListener_director_connect(swigCPtr, swigDelegate0);
  }

  private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
    global::System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ILocalViewerSessionListener));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodStateChanged(int state, int error) {
    StateChanged((SessionState)state, (LocalViewerSessionError)error);
  }

  private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] { typeof(SessionState), typeof(LocalViewerSessionError) };
  public delegate void SwigDelegateILocalViewerSessionListener_0(int state, int error);
}

}
