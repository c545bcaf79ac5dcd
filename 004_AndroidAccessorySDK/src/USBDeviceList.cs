using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AndroidAccessorySDK {

  /// <summary>
  /// A list of USB devices held in native memory. Each item read from it is a copy that the caller
  /// owns, so the items stay valid after the list is disposed.
  /// </summary>
  public class USBDeviceList : IDisposable, IEnumerable<USBDevice> {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal USBDeviceList(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(USBDeviceList obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~USBDeviceList() {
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
            AndroidAccessorySDKPINVOKE.delete_USBDeviceList(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    public USBDeviceList() : this(AndroidAccessorySDKPINVOKE.new_USBDeviceList__SWIG_0(), true) {
    }

    public USBDevice this[int index]  {
      get {
        return getitemcopy(index);
      }
    }

    public int Count {
      get {
        return (int)size();
      }
    }

    /// <summary>
    /// The count is taken once, so each step reads one more copy from the native list.
    /// </summary>
    public IEnumerator<USBDevice> GetEnumerator() {
      int count = Count;
      for (int i = 0; i < count; i++)
        yield return getitemcopy(i);
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    private uint size() {
      uint ret = AndroidAccessorySDKPINVOKE.USBDeviceList_size(swigCPtr);
      return ret;
    }

    private USBDevice getitemcopy(int index) {
      USBDevice ret = new USBDevice(AndroidAccessorySDKPINVOKE.USBDeviceList_getitemcopy(swigCPtr, index), true);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }
}
