using System;
using System.Runtime.InteropServices;

namespace AndroidAccessorySDK {

  /// <summary>
  /// Lists the USB devices attached to this machine and asks a device to switch into Android
  /// accessory mode. Lists are filled into a USBDeviceList that the caller creates and disposes.
  /// </summary>
  public class USBDeviceManager : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal USBDeviceManager(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(USBDeviceManager obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~USBDeviceManager() {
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
            AndroidAccessorySDKPINVOKE.delete_USBDeviceManager(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    public USBDeviceManager() : this(AndroidAccessorySDKPINVOKE.new_USBDeviceManager(), true) {
    }

    /// <summary>
    /// Fills devices with the attached devices whose vendor and product IDs both match.
    /// </summary>
    public void ListDevices(int vendorId, int productId, USBDeviceList devices) {
      AndroidAccessorySDKPINVOKE.USBDeviceManager_ListDevices(swigCPtr, vendorId, productId, USBDeviceList.getCPtr(devices));
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Fills devices with the attached devices that are in accessory mode.
    /// </summary>
    public void ListAccessories(USBDeviceList devices) {
      AndroidAccessorySDKPINVOKE.USBDeviceManager_ListAccessories(swigCPtr, USBDeviceList.getCPtr(devices));
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Sends the identifiers to the device and asks it to restart in accessory mode. Returns false
    /// when the device does not support accessory mode or is no longer attached.
    /// </summary>
    public bool EnableAccessoryMode(USBDevice device, AccessoryIdentifiers identifiers) {
      bool ret = AndroidAccessorySDKPINVOKE.USBDeviceManager_EnableAccessoryMode(swigCPtr, USBDevice.getCPtr(device), AccessoryIdentifiers.getCPtr(identifiers));
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }
}
