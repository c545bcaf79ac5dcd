/*
 * Wraps a native SSEData object and reads its event type, timestamp, display string and
 * SSEEventList of events through ArchiveUtilsPINVOKE. An object built with the public constructor
 * owns its native object and deletes it once, on Dispose or finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class SSEData : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal SSEData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SSEData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SSEData() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_SSEData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public SSEData() : this(ArchiveUtilsPINVOKE.new_SSEData(), true) {
  }

  public virtual string GetEventType() {
    string ret = ArchiveUtilsPINVOKE.SSEData_GetEventType(swigCPtr);
    return ret;
  }

  public virtual Int64 GetTimestamp() {
    Int64 ret = ArchiveUtilsPINVOKE.SSEData_GetTimestamp(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Each call wraps the returned pointer in a new SSEEventList marked as owner. Disposing that
  /// list passes its pointer to delete_SSEEventList separately from this object's own Dispose.
  /// </summary>
  public virtual SSEEventList GetEvents() {
    SSEEventList ret = new SSEEventList(ArchiveUtilsPINVOKE.SSEData_GetEvents(swigCPtr), true);
    return ret;
  }

  public virtual string GetDisplayString() {
    string ret = ArchiveUtilsPINVOKE.SSEData_GetDisplayString(swigCPtr);
    return ret;
  }
}

}
