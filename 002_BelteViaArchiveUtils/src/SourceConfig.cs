/*
 * Holds a native source configuration: a list of URIs, a username and password, a channel id, a
 * TCP-only flag and a surface handle. Each has a setter and a getter that call
 * ArchiveUtilsPINVOKE. Only the setters that pass strings or the URI list check for and rethrow a
 * pending native exception. The owned native object is deleted once, on Dispose or finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class SourceConfig : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal SourceConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SourceConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SourceConfig() {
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
          ArchiveUtilsPINVOKE.delete_SourceConfig(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public SourceConfig() : this(ArchiveUtilsPINVOKE.new_SourceConfig(), true) {
  }

  /// <summary>
  /// Passes the list by the handle from WideStringList.getCPtr, so a null list reaches the native
  /// side as a zero handle.
  /// </summary>
  public virtual void SetUris(WideStringList uris) {
    ArchiveUtilsPINVOKE.SourceConfig_SetUris(swigCPtr, WideStringList.getCPtr(uris));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call wraps the returned pointer in a new WideStringList marked as owner, so disposing it
  /// passes that pointer to the list's own delete call.
  /// </summary>
  public virtual WideStringList GetUris() {
    WideStringList ret = new WideStringList(ArchiveUtilsPINVOKE.SourceConfig_GetUris(swigCPtr), true);
    return ret;
  }

  public virtual void SetUsername(string username) {
    ArchiveUtilsPINVOKE.SourceConfig_SetUsername(swigCPtr, username);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The string getters return whatever the native side hands back and do not check for a pending
  /// exception.
  /// </summary>
  public virtual string GetUsername() {
    string ret = ArchiveUtilsPINVOKE.SourceConfig_GetUsername(swigCPtr);
    return ret;
  }

  public virtual void SetPassword(string password) {
    ArchiveUtilsPINVOKE.SourceConfig_SetPassword(swigCPtr, password);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual string GetPassword() {
    string ret = ArchiveUtilsPINVOKE.SourceConfig_GetPassword(swigCPtr);
    return ret;
  }

  public virtual void SetChannelId(int channel_id) {
    ArchiveUtilsPINVOKE.SourceConfig_SetChannelId(swigCPtr, channel_id);
  }

  public virtual int GetChannelId() {
    int ret = ArchiveUtilsPINVOKE.SourceConfig_GetChannelId(swigCPtr);
    return ret;
  }

  public virtual void SetTCPOnly(bool tcp_only) {
    ArchiveUtilsPINVOKE.SourceConfig_SetTCPOnly(swigCPtr, tcp_only);
  }

  public virtual bool GetTCPOnly() {
    bool ret = ArchiveUtilsPINVOKE.SourceConfig_GetTCPOnly(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The handle is an opaque IntPtr, stored and returned as given. Nothing here pins it or manages
  /// its lifetime.
  /// </summary>
  public virtual void SetSurfaceHandle(IntPtr surface_handle) {
    ArchiveUtilsPINVOKE.SourceConfig_SetSurfaceHandle(swigCPtr, surface_handle);
  }

  public virtual IntPtr GetSurfaceHandle() {
    IntPtr ret = ArchiveUtilsPINVOKE.SourceConfig_GetSurfaceHandle(swigCPtr);
    return ret;
  }
}

}
