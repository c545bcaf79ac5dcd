/*
 * Wraps a native file utility object with two operations. Each one forwards its path arguments to
 * a native call, then throws any exception the native side left pending. GetFileMetadata reports
 * through an ArchiveMetadata that the caller supplies. Disposal deletes the native object only
 * when this wrapper owns it.
 */
namespace BelteVia.ArchiveUtils {
using System;
using System.Runtime.InteropServices;

public class ArchiveFileUtils : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal ArchiveFileUtils(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ArchiveFileUtils obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ArchiveFileUtils() {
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
          ArchiveUtilsPINVOKE.delete_ArchiveFileUtils(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ArchiveFileUtils() : this(ArchiveUtilsPINVOKE.new_ArchiveFileUtils(), true) {
  }

  /// <summary>
  /// This returns nothing, and the native call receives the pointer of metadata, so the caller
  /// creates an ArchiveMetadata first. A null argument passes a zero pointer.
  /// </summary>
  public virtual void GetFileMetadata(string filename, ArchiveMetadata metadata) {
    ArchiveUtilsPINVOKE.ArchiveFileUtils_GetFileMetadata(swigCPtr, filename, ArchiveMetadata.getCPtr(metadata));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void TranslateLegacyDrive(string path, string output_path) {
    ArchiveUtilsPINVOKE.ArchiveFileUtils_TranslateLegacyDrive(swigCPtr, path, output_path);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
