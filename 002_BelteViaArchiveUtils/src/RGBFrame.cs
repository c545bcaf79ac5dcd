/*
 * Wraps a native RGB frame object behind a managed handle and reads its size, format, aspect
 * ratio, timestamps and pixel buffer through calls into ArchiveUtilsPINVOKE. Every accessor passes
 * swigCPtr to the native side. The wrapper deletes the native object only when it owns it, and
 * only once, on Dispose or finalization. Pixel data can be read as a raw pointer or as a managed
 * copy, and can be replaced from a managed array.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class RGBFrame : IDisposable {
  /// <summary>
  /// HandleRef ties the native pointer to this wrapper, so the wrapper stays reachable until each
  /// native call that uses it returns.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. Both public constructors set it; the
  /// protected constructor takes it from the caller.
  /// </summary>
  protected bool swigCMemOwn;

  protected internal RGBFrame(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(RGBFrame obj) {
    // A null wrapper maps to a zero handle, so native calls receive a null pointer instead of
    // managed code throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~RGBFrame() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock stops an explicit Dispose and the finalizer from both deleting the native object.
  /// Clearing the ownership flag before the delete, and zeroing the handle after it, turn any later
  /// call into a no-op.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_RGBFrame(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public RGBFrame() : this(ArchiveUtilsPINVOKE.new_RGBFrame__SWIG_0(), true) {
  }

  public virtual int GetBytesPerPixel() {
    return ArchiveUtilsPINVOKE.RGBFrame_GetBytesPerPixel(swigCPtr);
  }

  public virtual RGBFormat GetFormat() {
    return (RGBFormat)ArchiveUtilsPINVOKE.RGBFrame_GetFormat(swigCPtr);
  }

  public virtual void SetWidth(int width) {
    ArchiveUtilsPINVOKE.RGBFrame_SetWidth(swigCPtr, width);
  }

  public virtual int GetWidth() {
    return ArchiveUtilsPINVOKE.RGBFrame_GetWidth(swigCPtr);
  }

  public virtual void SetHeight(int height) {
    ArchiveUtilsPINVOKE.RGBFrame_SetHeight(swigCPtr, height);
  }

  public virtual int GetHeight() {
    return ArchiveUtilsPINVOKE.RGBFrame_GetHeight(swigCPtr);
  }

  public virtual AspectRatio GetAspectRatio() {
    return (AspectRatio)ArchiveUtilsPINVOKE.RGBFrame_GetAspectRatio(swigCPtr);
  }

  public virtual Int64 GetTimeStamp() {
    return ArchiveUtilsPINVOKE.RGBFrame_GetTimeStamp(swigCPtr);
  }

  public virtual Int64 GetDisplayTimeStamp() {
    return ArchiveUtilsPINVOKE.RGBFrame_GetDisplayTimeStamp(swigCPtr);
  }

  public virtual void SetTimeStamp(Int64 ts) {
    ArchiveUtilsPINVOKE.RGBFrame_SetTimeStamp(swigCPtr, ts);
  }

  /// <summary>
  /// Returns the native buffer pointer as it comes back. Unlike GetBytes, no managed array is made.
  /// </summary>
  public virtual IntPtr GetDataPtr() {
    IntPtr cPtr = ArchiveUtilsPINVOKE.RGBFrame_GetDataPtr(swigCPtr);
    return cPtr;
  }

  /// <summary>
  /// Asks the native side for the length, allocates that many bytes and copies them from the
  /// pointer RGBFrame_GetBytes returns. For example, a length of 12 gives a 12-byte managed array
  /// filled from the first 12 native bytes.
  /// </summary>
  public virtual byte[] GetBytes() {
    Byte[] returnArray = new byte[GetBytesLength()];
    Marshal.Copy(ArchiveUtilsPINVOKE.RGBFrame_GetBytes(swigCPtr), returnArray, 0, GetBytesLength());
    return returnArray;
  }

  public virtual int GetBytesLength() {
    return ArchiveUtilsPINVOKE.RGBFrame_GetBytesLength(swigCPtr);
  }

  public virtual void SetBytes(byte[] data) {
    unsafe {
      // Pinning keeps the garbage collector from moving the array while the native call reads it.
      // An empty array pins as a null pointer and is passed with length 0.
      fixed (byte* p = data) {
        ArchiveUtilsPINVOKE.ArrayAndSizeBundle temp_data = new ArchiveUtilsPINVOKE.ArrayAndSizeBundle((IntPtr)p, (uint)data.Length);
        ArchiveUtilsPINVOKE.RGBFrame_SetBytes(swigCPtr, temp_data);
      }
    }
  }

  /// <summary>
  /// Builds a new owned native frame from the other frame's handle. A null other is passed as a
  /// zero handle, and any exception the native side recorded is rethrown here.
  /// </summary>
  public RGBFrame(RGBFrame other) : this(ArchiveUtilsPINVOKE.new_RGBFrame__SWIG_1(RGBFrame.getCPtr(other)), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
