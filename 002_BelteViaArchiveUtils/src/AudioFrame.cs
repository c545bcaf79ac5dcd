using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Managed wrapper over a native audio frame, the audio counterpart of RGBFrame.
/// </summary>
public class AudioFrame : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal AudioFrame(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(AudioFrame obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~AudioFrame() {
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
          ArchiveUtilsPINVOKE.delete_AudioFrame(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public AudioFrame() : this(ArchiveUtilsPINVOKE.new_AudioFrame__SWIG_0(), true) {
  }

  public virtual int GetNumChannels() {
    return ArchiveUtilsPINVOKE.AudioFrame_GetNumChannels(swigCPtr);
  }

  public virtual void SetNumChannels(int channels) {
    ArchiveUtilsPINVOKE.AudioFrame_SetNumChannels(swigCPtr, channels);
  }

  public virtual int GetSampleRate() {
    return ArchiveUtilsPINVOKE.AudioFrame_GetSampleRate(swigCPtr);
  }

  public virtual void SetSampleRate(int rate) {
    ArchiveUtilsPINVOKE.AudioFrame_SetSampleRate(swigCPtr, rate);
  }

  public virtual int GetBitsPerSample() {
    return ArchiveUtilsPINVOKE.AudioFrame_GetBitsPerSample(swigCPtr);
  }

  public virtual void SetBitsPerSample(int bits) {
    ArchiveUtilsPINVOKE.AudioFrame_SetBitsPerSample(swigCPtr, bits);
  }

  public virtual Int64 GetTimeStamp() {
    return ArchiveUtilsPINVOKE.AudioFrame_GetTimeStamp(swigCPtr);
  }

  public virtual void SetTimeStamp(Int64 ts) {
    ArchiveUtilsPINVOKE.AudioFrame_SetTimeStamp(swigCPtr, ts);
  }

  public virtual Int64 GetDisplayTimeStamp() {
    return ArchiveUtilsPINVOKE.AudioFrame_GetDisplayTimeStamp(swigCPtr);
  }

  public virtual byte[] GetBytes() {
    Byte[] returnArray = new byte[GetBytesLength()];
    Marshal.Copy(ArchiveUtilsPINVOKE.AudioFrame_GetBytes(swigCPtr), returnArray, 0, GetBytesLength());
    return returnArray;
  }

  public virtual int GetBytesLength() {
    return ArchiveUtilsPINVOKE.AudioFrame_GetBytesLength(swigCPtr);
  }

  public virtual void SetBytes(byte[] data) {
    unsafe {
      fixed (byte* p = data) {
        ArchiveUtilsPINVOKE.ArrayAndSizeBundle temp_data = new ArchiveUtilsPINVOKE.ArrayAndSizeBundle((IntPtr)p, (uint)data.Length);
        ArchiveUtilsPINVOKE.AudioFrame_SetBytes(swigCPtr, temp_data);
      }
    }
  }

  public AudioFrame(AudioFrame other) : this(ArchiveUtilsPINVOKE.new_AudioFrame__SWIG_1(AudioFrame.getCPtr(other)), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
