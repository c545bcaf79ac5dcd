/*
 * Wraps a native database session object whose handle and ownership flag are set at construction.
 * Dispose or the finalizer deletes the native object only when this wrapper owns it, then zeroes
 * the handle. OpenDB, CloseDB, IsOpen and GetDBPath forward to native calls on that handle, and
 * only OpenDB checks for a pending native exception and rethrows it. The summary getters wrap each
 * returned pointer in a new RecSummary flagged as owning it.
 */
namespace BelteVia.ArchiveUtils {
using System;
using System.Runtime.InteropServices;

public class ArchiveDBSession : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal ArchiveDBSession(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ArchiveDBSession obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ArchiveDBSession() {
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
          // Ownership is cleared before the delete call, so a later pass, even after delete
          // throws, only zeroes the handle. Once the handle is zero, further Dispose calls do
          // nothing.
          ArchiveUtilsPINVOKE.delete_ArchiveDBSession(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ArchiveDBSession() : this(ArchiveUtilsPINVOKE.new_ArchiveDBSession(), true) {
  }

  public virtual bool OpenDB(string dbPath) {
    bool ret = ArchiveUtilsPINVOKE.ArchiveDBSession_OpenDB(swigCPtr, dbPath);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool CloseDB() {
    bool ret = ArchiveUtilsPINVOKE.ArchiveDBSession_CloseDB(swigCPtr);
    return ret;
  }

  public virtual bool IsOpen() {
    bool ret = ArchiveUtilsPINVOKE.ArchiveDBSession_IsOpen(swigCPtr);
    return ret;
  }

  public virtual string GetDBPath() {
    string ret = ArchiveUtilsPINVOKE.ArchiveDBSession_GetDBPath(swigCPtr);
    return ret;
  }

  public virtual RecSummary GetRecSummary() {
    RecSummary ret = new RecSummary(ArchiveUtilsPINVOKE.ArchiveDBSession_GetRecSummary(swigCPtr), true);
    return ret;
  }

  public virtual RecSummary GetConsolidatedRecSummary() {
    RecSummary ret = new RecSummary(ArchiveUtilsPINVOKE.ArchiveDBSession_GetConsolidatedRecSummary(swigCPtr), true);
    return ret;
  }

}

}
