/*
 * Wraps a native USB device object, exposing its vendor and product ids, descriptive strings,
 * location id and accessory-mode details. Each getter calls AndroidAccessorySDKPINVOKE on the
 * handle in swigCPtr, so values are read from native code every time and never cached in the
 * wrapper. Ownership and disposal follow the same handle and flag pattern as the list wrappers.
 */
using System;
using System.Runtime.InteropServices;

namespace AndroidAccessorySDK {

  public class USBDevice : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal USBDevice(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// A null device maps to a zero handle for native calls.
    /// </summary>
    internal static HandleRef getCPtr(USBDevice obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~USBDevice() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Zeroing the handle makes repeated calls harmless, and clearing swigCMemOwn first prevents a
    /// second delete; wrappers created with cMemoryOwn false never delete the native object.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            AndroidAccessorySDKPINVOKE.delete_USBDevice(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Creates a new native device object that this wrapper owns and deletes on disposal.
    /// </summary>
    public USBDevice() : this(AndroidAccessorySDKPINVOKE.new_USBDevice(), true) {
    }

    public int VendorId() {
      int ret = AndroidAccessorySDKPINVOKE.USBDevice_VendorId(swigCPtr);
      return ret;
    }

    public int ProductId() {
      int ret = AndroidAccessorySDKPINVOKE.USBDevice_ProductId(swigCPtr);
      return ret;
    }

    public string Manufacturer() {
      string ret = AndroidAccessorySDKPINVOKE.USBDevice_Manufacturer(swigCPtr);
      return ret;
    }

    public string Model() {
      string ret = AndroidAccessorySDKPINVOKE.USBDevice_Model(swigCPtr);
      return ret;
    }

    public string SerialNumber() {
      string ret = AndroidAccessorySDKPINVOKE.USBDevice_SerialNumber(swigCPtr);
      return ret;
    }

    public int LocationId() {
      int ret = AndroidAccessorySDKPINVOKE.USBDevice_LocationId(swigCPtr);
      return ret;
    }

    public int AccessoryProtocolVersion() {
      int ret = AndroidAccessorySDKPINVOKE.USBDevice_AccessoryProtocolVersion(swigCPtr);
      return ret;
    }

    public bool SupportsAccessoryMode() {
      bool ret = AndroidAccessorySDKPINVOKE.USBDevice_SupportsAccessoryMode(swigCPtr);
      return ret;
    }
  }
}
