/*
 * Wraps a native SessionProgress object that holds a start, an end and a current position. It also
 * reports an overall duration, a remaining duration and a completion percentage. Start, end and
 * position have setters; the durations and percentage are read-only here and come straight from
 * the native side. None of these calls checks for a pending native exception. The owned native
 * object is deleted once, on Dispose or finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class SessionProgress : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal SessionProgress(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SessionProgress obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SessionProgress() {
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
          ArchiveUtilsPINVOKE.delete_SessionProgress(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public SessionProgress() : this(ArchiveUtilsPINVOKE.new_SessionProgress(), true) {
  }

  /// <summary>
  /// Values pass through as 64-bit integers with no conversion. Their unit is set by the native
  /// side.
  /// </summary>
  public virtual Int64 GetOverallDuration() {
    return ArchiveUtilsPINVOKE.SessionProgress_GetOverallDuration(swigCPtr);
  }

  public virtual Int64 GetRemainingDuration() {
    return ArchiveUtilsPINVOKE.SessionProgress_GetRemainingDuration(swigCPtr);
  }

  /// <summary>
  /// Returned as a double from the native side, with no clamping or scaling applied here.
  /// </summary>
  public virtual double GetPercentageComplete() {
    return ArchiveUtilsPINVOKE.SessionProgress_GetPercentageComplete(swigCPtr);
  }

  public virtual Int64 GetStart() {
    return ArchiveUtilsPINVOKE.SessionProgress_GetStart(swigCPtr);
  }

  public virtual void SetStart(Int64 start) {
    ArchiveUtilsPINVOKE.SessionProgress_SetStart(swigCPtr, start);
  }

  public virtual Int64 GetEnd() {
    return ArchiveUtilsPINVOKE.SessionProgress_GetEnd(swigCPtr);
  }

  public virtual void SetEnd(Int64 end) {
    ArchiveUtilsPINVOKE.SessionProgress_SetEnd(swigCPtr, end);
  }

  public virtual Int64 GetCurrentPosition() {
    return ArchiveUtilsPINVOKE.SessionProgress_GetCurrentPosition(swigCPtr);
  }

  public virtual void SetCurrentPosition(Int64 position) {
    ArchiveUtilsPINVOKE.SessionProgress_SetCurrentPosition(swigCPtr, position);
  }
}

}
