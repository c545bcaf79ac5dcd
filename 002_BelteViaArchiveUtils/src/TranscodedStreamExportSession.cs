/*
 * Wraps a native session that exports transcoded stream data. It follows the export session
 * pattern: open one path or a StringList of files with an encryption mode and channel number,
 * start or cancel an export over a time range, and attach listeners. The constructors also take a
 * source name and a channel name, plus an optional password. GetRecordingLengthInBytes queries the
 * native session for the size of a time range. Ownership and release work the same way: the first
 * Dispose or finalizer run deletes the native object, and later runs do nothing.
 */
namespace BelteVia.ArchiveUtils {

using System;
using System.Runtime.InteropServices;

public class TranscodedStreamExportSession : IDisposable {
  /// <summary>
  /// The native pointer paired with this wrapper so it stays reachable during each native call.
  /// Disposal replaces it with a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native session. The public constructors always pass
  /// true.
  /// </summary>
  protected bool swigCMemOwn;

  protected internal TranscodedStreamExportSession(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TranscodedStreamExportSession obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TranscodedStreamExportSession() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clears ownership before calling the native delete and zeroes the handle after, so the delete
  /// happens at most once even if Dispose and the finalizer both run.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_TranscodedStreamExportSession(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Strings and the channel number go to native code unchanged, and the enum is passed as its int
  /// value. A native constructor failure is rethrown after the wrapper is built.
  /// </summary>
  public TranscodedStreamExportSession(string filepath, ArchiveEncryptionType mode, int channel_num, string sourceName, string channelName, string password) : this(ArchiveUtilsPINVOKE.new_TranscodedStreamExportSession__SWIG_0(filepath, (int)mode, channel_num, sourceName, channelName, password), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public TranscodedStreamExportSession(string filepath, ArchiveEncryptionType mode, int channel_num, string sourceName, string channelName) : this(ArchiveUtilsPINVOKE.new_TranscodedStreamExportSession__SWIG_1(filepath, (int)mode, channel_num, sourceName, channelName), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null files list is passed as a zero handle. The list stays owned by the caller, and only its
  /// native pointer is handed over.
  /// </summary>
  public TranscodedStreamExportSession(StringList files, ArchiveEncryptionType mode, int channel_num, string sourceName, string channelName, string password) : this(ArchiveUtilsPINVOKE.new_TranscodedStreamExportSession__SWIG_2(StringList.getCPtr(files), (int)mode, channel_num, sourceName, channelName, password), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public TranscodedStreamExportSession(StringList files, ArchiveEncryptionType mode, int channel_num, string sourceName, string channelName) : this(ArchiveUtilsPINVOKE.new_TranscodedStreamExportSession__SWIG_3(StringList.getCPtr(files), (int)mode, channel_num, sourceName, channelName), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native success flag, and native errors are rethrown. The four-argument overload
  /// adds a filePrefix.
  /// </summary>
  public virtual bool StartExport(long startTime, long endTime, string outputFolder) {
    bool ret = ArchiveUtilsPINVOKE.TranscodedStreamExportSession_StartExport__SWIG_0(swigCPtr, startTime, endTime, outputFolder);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool StartExport(long startTime, long endTime, string outputFolder, string filePrefix) {
    bool ret = ArchiveUtilsPINVOKE.TranscodedStreamExportSession_StartExport__SWIG_1(swigCPtr, startTime, endTime, outputFolder, filePrefix);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native result without a pending-exception check.
  /// </summary>
  public virtual bool CancelExport() {
    return ArchiveUtilsPINVOKE.TranscodedStreamExportSession_CancelExport(swigCPtr);
  }

  /// <summary>
  /// A null listener becomes a zero handle before the call.
  /// </summary>
  public virtual void RegisterListener(IStreamExportSessionListener listener) {
    ArchiveUtilsPINVOKE.TranscodedStreamExportSession_RegisterListener(swigCPtr, IStreamExportSessionListener.getCPtr(listener));
  }

  public virtual void UnregisterListener(IStreamExportSessionListener listener) {
    ArchiveUtilsPINVOKE.TranscodedStreamExportSession_UnregisterListener(swigCPtr, IStreamExportSessionListener.getCPtr(listener));
  }

  /// <summary>
  /// Returns the native byte count for the range. The times pass through unchecked, and no pending
  /// exception is checked.
  /// </summary>
  public virtual long GetRecordingLengthInBytes(long startTime, long endTime) {
    return ArchiveUtilsPINVOKE.TranscodedStreamExportSession_GetRecordingLengthInBytes(swigCPtr, startTime, endTime);
  }
}

}
