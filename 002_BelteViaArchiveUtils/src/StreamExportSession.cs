/*
 * Wraps a native export session that is reached through a pointer. A constructor asks the native
 * layer to open one file path or a StringList of files, with an encryption mode, a channel number
 * and an optional password. StartExport then exports a time range into an output folder, and
 * registered listeners are passed to the native session. Calls that can raise native errors check
 * ArchiveUtilsPINVOKE.SWIGPendingException afterwards and rethrow it. The native object is freed
 * once, by Dispose or the finalizer, and after that every call passes a zero handle.
 */
namespace BelteVia.ArchiveUtils {

using System;
using System.Runtime.InteropServices;

public class StreamExportSession : IDisposable {
  /// <summary>
  /// HandleRef pairs the native pointer with this wrapper, which keeps the wrapper reachable until
  /// each platform invoke call returns. Disposal replaces it with a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. The public constructors set it; the
  /// internal constructor takes it from the caller.
  /// </summary>
  protected bool swigCMemOwn;

  protected internal StreamExportSession(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null session becomes a zero handle instead of throwing NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(StreamExportSession obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StreamExportSession() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Under a lock on this wrapper, deletes the native object only when the handle is nonzero and
  /// owned, and clears ownership first. It then zeroes the handle, so a second Dispose or a later
  /// finalizer run does nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_StreamExportSession(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The enum goes to native code as its int value, and ownership is set to true. A native
  /// constructor error is rethrown here.
  /// </summary>
  public StreamExportSession(string filepath, ArchiveEncryptionType mode, int channel_num, string password) : this(ArchiveUtilsPINVOKE.new_StreamExportSession__SWIG_0(filepath, (int)mode, channel_num, password), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public StreamExportSession(string filepath, ArchiveEncryptionType mode, int channel_num) : this(ArchiveUtilsPINVOKE.new_StreamExportSession__SWIG_1(filepath, (int)mode, channel_num), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public StreamExportSession(StringList files, ArchiveEncryptionType mode, int channel_num, string password) : this(ArchiveUtilsPINVOKE.new_StreamExportSession__SWIG_2(StringList.getCPtr(files), (int)mode, channel_num, password), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public StreamExportSession(StringList files, ArchiveEncryptionType mode, int channel_num) : this(ArchiveUtilsPINVOKE.new_StreamExportSession__SWIG_3(StringList.getCPtr(files), (int)mode, channel_num), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The two StartExport overloads differ only in filePrefix. The bool comes straight from native
  /// code, and the times are passed through unchecked.
  /// </summary>
  public virtual bool StartExport(long startTime, long endTime, string outputFolder) {
    bool ret = ArchiveUtilsPINVOKE.StreamExportSession_StartExport__SWIG_0(swigCPtr, startTime, endTime, outputFolder);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool StartExport(long startTime, long endTime, string outputFolder, string filePrefix) {
    bool ret = ArchiveUtilsPINVOKE.StreamExportSession_StartExport__SWIG_1(swigCPtr, startTime, endTime, outputFolder, filePrefix);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native result without checking for a pending exception.
  /// </summary>
  public virtual bool CancelExport() {
    return ArchiveUtilsPINVOKE.StreamExportSession_CancelExport(swigCPtr);
  }

  /// <summary>
  /// Only the listener's native handle is passed, and a null listener becomes a zero handle.
  /// </summary>
  public virtual void RegisterListener(IStreamExportSessionListener listener) {
    ArchiveUtilsPINVOKE.StreamExportSession_RegisterListener(swigCPtr, IStreamExportSessionListener.getCPtr(listener));
  }

  public virtual void UnregisterListener(IStreamExportSessionListener listener) {
    ArchiveUtilsPINVOKE.StreamExportSession_UnregisterListener(swigCPtr, IStreamExportSessionListener.getCPtr(listener));
  }
}

}
