using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Receives the state of an event stream and the events it carries. Override the methods to receive the callbacks; only overridden methods are connected.
/// </summary>
public class IEventControllerListener : global::System.IDisposable {
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;
  /// <summary>
  /// These fields keep the delegates alive while native code holds their function pointers.
  /// </summary>
  private SwigDelegateIEventControllerListener_0 swigDelegate0;
  private SwigDelegateIEventControllerListener_1 swigDelegate1;

  protected internal IEventControllerListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IEventControllerListener obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IEventControllerListener() {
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
          ArchiveUtilsPINVOKE.delete_IEventControllerListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public IEventControllerListener() : this(ArchiveUtilsPINVOKE.new_IEventControllerListener(), true) {
    SwigDirectorConnect();
  }

  public virtual void OnStateChanged(StreamState state) {
    ArchiveUtilsPINVOKE.IEventControllerListener_OnStateChanged(swigCPtr, (int)state);
  }

  public virtual void OnEventReceived(SSEEvent sseEvent) {
    ArchiveUtilsPINVOKE.IEventControllerListener_OnEventReceived(swigCPtr, SSEEvent.getCPtr(sseEvent));
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("OnStateChanged", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIEventControllerListener_0(SwigDirectorMethodOnStateChanged);
    if (SwigDerivedClassHasMethod("OnEventReceived", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIEventControllerListener_1(SwigDirectorMethodOnEventReceived);
    ArchiveUtilsPINVOKE.IEventControllerListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
    global::System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IEventControllerListener));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodOnStateChanged(int state) {
    OnStateChanged((StreamState)state);
  }

  private void SwigDirectorMethodOnEventReceived(IntPtr sseEvent) {
    OnEventReceived(new SSEEvent(sseEvent, false));
  }

  private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] { typeof(StreamState) };
  private static global::System.Type[] swigMethodTypes1 = new global::System.Type[] { typeof(SSEEvent) };
  public delegate void SwigDelegateIEventControllerListener_0(int state);
  public delegate void SwigDelegateIEventControllerListener_1(IntPtr sseEvent);
}

}
