/*
 * Wraps a native session-listener object so that native code can report state changes, performance
 * and progress updates, capability changes, errors and render-surface changes to C# overrides.
 * Construction creates and owns the native object, then registers a delegate for each overridden
 * callback. Enum arguments cross the boundary as ints and are cast back. Object arguments cross as
 * raw pointers, and the bridges wrap them in new managed objects with the ownership flag set.
 * Disposal deletes the native object at most once, either through Dispose or through the
 * finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class ISessionListener : global::System.IDisposable {
  /// <summary>
  /// True while this wrapper is responsible for deleting the native listener. Dispose clears it
  /// before deleting.
  /// </summary>
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;
  /// <summary>
  /// Six callback slots follow, in the order the connect call expects. A slot stays null when its
  /// method is not overridden, and each one stays referenced for the object's lifetime so native
  /// code can keep calling it.
  /// </summary>
  private SwigDelegateISessionListener_0 swigDelegate0;
  private SwigDelegateISessionListener_1 swigDelegate1;
  private SwigDelegateISessionListener_2 swigDelegate2;
  private SwigDelegateISessionListener_3 swigDelegate3;
  private SwigDelegateISessionListener_4 swigDelegate4;
  private SwigDelegateISessionListener_5 swigDelegate5;

  protected internal ISessionListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISessionListener obj) {
    // A null listener maps to a zero handle, so native calls receive a null pointer instead of an
    // exception.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISessionListener() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The handle check makes a second call do nothing. Ownership decides only whether the native
    // delete runs, not whether the handle is cleared.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_ISessionListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ISessionListener() : this(ArchiveUtilsPINVOKE.new_ISessionListener(), true) {
    // Connecting needs swigCPtr, so it runs only after the chained constructor has created the
    // native object.
    SwigDirectorConnect();
  }

  public virtual void OnStateChanged(MediaSessionState state) {
    // The enum is sent as its underlying int value.
    ArchiveUtilsPINVOKE.ISessionListener_OnStateChanged(swigCPtr, (int)state);
  }

  public virtual void OnPerformanceUpdate(PerformanceType type, PerformanceStats performance) {
    ArchiveUtilsPINVOKE.ISessionListener_OnPerformanceUpdate(swigCPtr, (int)type, PerformanceStats.getCPtr(performance));
    // Raises any exception left pending by the native call, once that call has returned.
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnProgressUpdate(SessionProgress progress) {
    ArchiveUtilsPINVOKE.ISessionListener_OnProgressUpdate(swigCPtr, SessionProgress.getCPtr(progress));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnCapabilitiesChanged(CapabilitiesMap capabilities) {
    ArchiveUtilsPINVOKE.ISessionListener_OnCapabilitiesChanged(swigCPtr, CapabilitiesMap.getCPtr(capabilities));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnSessionError(SessionError error) {
    ArchiveUtilsPINVOKE.ISessionListener_OnSessionError(swigCPtr, SessionError.getCPtr(error));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnRenderSurfaceChanged(RenderSurface surface) {
    ArchiveUtilsPINVOKE.ISessionListener_OnRenderSurfaceChanged(swigCPtr, RenderSurface.getCPtr(surface));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("OnStateChanged", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateISessionListener_0(SwigDirectorMethodOnStateChanged);
    if (SwigDerivedClassHasMethod("OnPerformanceUpdate", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateISessionListener_1(SwigDirectorMethodOnPerformanceUpdate);
    if (SwigDerivedClassHasMethod("OnProgressUpdate", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateISessionListener_2(SwigDirectorMethodOnProgressUpdate);
    if (SwigDerivedClassHasMethod("OnCapabilitiesChanged", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateISessionListener_3(SwigDirectorMethodOnCapabilitiesChanged);
    if (SwigDerivedClassHasMethod("OnSessionError", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateISessionListener_4(SwigDirectorMethodOnSessionError);
    if (SwigDerivedClassHasMethod("OnRenderSurfaceChanged", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateISessionListener_5(SwigDirectorMethodOnRenderSurfaceChanged);
    // The delegate order here must match the order of the native connect parameters, because each
    // slot is bound by position.
    ArchiveUtilsPINVOKE.ISessionListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5);
  }

  private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
    global::System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // True only when the method found for this name and these exact parameter types is declared in
    // a subclass. The base class itself yields false for every callback.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ISessionListener));
    return hasDerivedMethod;
  }

  /// <summary>
  /// The int from native code is cast without a range check, so a value outside the declared
  /// members still reaches the override as an unnamed MediaSessionState.
  /// </summary>
  private void SwigDirectorMethodOnStateChanged(int state) {
    OnStateChanged((MediaSessionState)state);
  }

  private void SwigDirectorMethodOnPerformanceUpdate(int type, IntPtr performance) {
    // The native pointer is wrapped in a new PerformanceStats with the ownership flag set to true.
    // The int and IntPtr order matches delegate 1.
    OnPerformanceUpdate((PerformanceType)type, new PerformanceStats(performance, true));
  }

  private void SwigDirectorMethodOnProgressUpdate(IntPtr progress) {
    // A new wrapper object is created on every callback with the ownership flag set to true, the
    // same pattern used by the three bridges below.
    OnProgressUpdate(new SessionProgress(progress, true));
  }

  private void SwigDirectorMethodOnCapabilitiesChanged(IntPtr capabilities) {
    OnCapabilitiesChanged(new CapabilitiesMap(capabilities, true));
  }

  private void SwigDirectorMethodOnSessionError(IntPtr error) {
    OnSessionError(new SessionError(error, true));
  }

  private void SwigDirectorMethodOnRenderSurfaceChanged(IntPtr surface) {
    OnRenderSurfaceChanged(new RenderSurface(surface, true));
  }

  /// <summary>
  /// These arrays must list each override's parameter types exactly and in order. An overload with
  /// a different signature is not detected and leaves its slot null.
  /// </summary>
  private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] { typeof(MediaSessionState) };
  private static global::System.Type[] swigMethodTypes1 = new global::System.Type[] { typeof(PerformanceType), typeof(PerformanceStats) };
  private static global::System.Type[] swigMethodTypes2 = new global::System.Type[] { typeof(SessionProgress) };
  private static global::System.Type[] swigMethodTypes3 = new global::System.Type[] { typeof(CapabilitiesMap) };
  private static global::System.Type[] swigMethodTypes4 = new global::System.Type[] { typeof(SessionError) };
  private static global::System.Type[] swigMethodTypes5 = new global::System.Type[] { typeof(RenderSurface) };
  /// <summary>
  /// The delegate signatures use the native view of each callback: ints for enums and IntPtr for
  /// objects.
  /// </summary>
  public delegate void SwigDelegateISessionListener_0(int state);
  public delegate void SwigDelegateISessionListener_1(int type, IntPtr performance);
  public delegate void SwigDelegateISessionListener_2(IntPtr progress);
  public delegate void SwigDelegateISessionListener_3(IntPtr capabilities);
  public delegate void SwigDelegateISessionListener_4(IntPtr error);
  public delegate void SwigDelegateISessionListener_5(IntPtr surface);
}

}
