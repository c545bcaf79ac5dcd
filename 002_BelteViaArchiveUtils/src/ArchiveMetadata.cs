/*
 * Wraps a native metadata object and exposes read-only getters, each a single native call on the
 * held handle with no exception check. An instance made with the public constructor owns its
 * native object and can be handed to ArchiveFileUtils.GetFileMetadata. Dispose or the finalizer
 * then deletes it once, because the zeroed handle stops a repeat.
 */
namespace BelteVia.ArchiveUtils {
using System;
using System.Runtime.InteropServices;

public class ArchiveMetadata : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal ArchiveMetadata(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ArchiveMetadata obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ArchiveMetadata() {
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
          ArchiveUtilsPINVOKE.delete_ArchiveMetadata(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The true flag makes this wrapper responsible for deleting the native object it creates.
  /// </summary>
  public ArchiveMetadata() : this(ArchiveUtilsPINVOKE.new_ArchiveMetadata(), true) {
  }

  public virtual long GetStartTimeUTC() {
    long ret = ArchiveUtilsPINVOKE.ArchiveMetadata_GetStartTimeUTC(swigCPtr);
    return ret;
  }

  public virtual long GetEndTimeUTC() {
    long ret = ArchiveUtilsPINVOKE.ArchiveMetadata_GetEndTimeUTC(swigCPtr);
    return ret;
  }

  public virtual long GetDuration() {
    long ret = ArchiveUtilsPINVOKE.ArchiveMetadata_GetDuration(swigCPtr);
    return ret;
  }

  public virtual string GetTimezone() {
    string ret = ArchiveUtilsPINVOKE.ArchiveMetadata_GetTimezone(swigCPtr);
    return ret;
  }

  public virtual int GetFramesPerSecond() {
    int ret = ArchiveUtilsPINVOKE.ArchiveMetadata_GetFramesPerSecond(swigCPtr);
    return ret;
  }

  public virtual string GetOutputFilename() {
    string ret = ArchiveUtilsPINVOKE.ArchiveMetadata_GetOutputFilename(swigCPtr);
    return ret;
  }

  public virtual string GetEncoderInformation() {
    string ret = ArchiveUtilsPINVOKE.ArchiveMetadata_GetEncoderInformation(swigCPtr);
    return ret;
  }

  public virtual string GetUUID() {
    string ret = ArchiveUtilsPINVOKE.ArchiveMetadata_GetUUID(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The native result comes back as an int and is cast to the enum. C# allows a value that matches
  /// no named member, so callers switching on it should handle a default case.
  /// </summary>
  public virtual ArchiveEncryptionType GetEncryptionMode() {
    ArchiveEncryptionType ret = (ArchiveEncryptionType)ArchiveUtilsPINVOKE.ArchiveMetadata_GetEncryptionMode(swigCPtr);
    return ret;
  }

}

}
