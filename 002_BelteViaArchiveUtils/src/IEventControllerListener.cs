/*
 * Wraps a native event-controller listener. The wrapper deletes the native object through
 * delete_IEventControllerListener on Dispose or finalization when it owns it, and clears the
 * pointer either way.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Receives the state of an event stream and the events it carries.
/// </summary>
public class IEventControllerListener : global::System.IDisposable {
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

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

  /// <summary>
  /// The stream state crosses as a plain 32-bit int. Each event arrives as a native pointer that
  /// the managed side has to wrap before it can read the event.
  /// </summary>
  public delegate void SwigDelegateIEventControllerListener_0(int state);
  public delegate void SwigDelegateIEventControllerListener_1(IntPtr sseEvent);
}

}
