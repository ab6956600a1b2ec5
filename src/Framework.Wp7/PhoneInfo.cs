/*
 * Reads user and device details from the phone's extended-property stores, each method looking up
 * one property by name. Text values come back as strings, or an empty string when the property is
 * absent. Memory figures come back as nullable ints, null when absent. The methods share no state
 * and can be called in any order.
 */
#region

using System;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Info;

#endregion

namespace Framework.Wp7 {
  public class PhoneInfo {
    public static String GetUserId() {
      object uid;
      if (UserExtendedProperties.TryGetValue("ANID", out uid) && null != uid) {
        string id = uid.ToString();
        // Keeps the text from index 2 up to the first '&'. For example, "A=XYZ&B=1" has '&' at
        // index 5, so Substring(2, 3) gives "XYZ". If there is no '&', IndexOf returns -1, the
        // length becomes -3 and Substring throws.
        return id.Substring(2, id.IndexOf('&') - 2);
      }
      return string.Empty;
    }

    public static String GetDeviceUniqueId() {
      object uid;
      if (DeviceExtendedProperties.TryGetValue("DeviceUniqueId", out uid)) {
        // The property holds raw bytes, so they are Base64-encoded to return the id as text.
        byte[] DeviceId = (byte[])uid;
        string DeviceIdB64 = Convert.ToBase64String(DeviceId);
        return DeviceIdB64;
      }
      return string.Empty;
    }

    public static String GetDeviceManufacturer() {
      object dm;
      if (DeviceExtendedProperties.TryGetValue("DeviceManufacturer", out dm)) {
        return dm.ToString();
      }
      return string.Empty;
    }

    public static String GetDeviceName() {
      object dn;
      if (DeviceExtendedProperties.TryGetValue("DeviceName", out dn)) {
        return dn.ToString();
      }
      return string.Empty;
    }

    public static String GetDeviceFirmwareVersion() {
      object dfwv;
      if (DeviceExtendedProperties.TryGetValue("DeviceFirmwareVersion", out dfwv)) {
        return dfwv.ToString();
      }
      return string.Empty;
    }

    public static String GetDeviceHardwareVersion() {
      object dhwv;
      if (DeviceExtendedProperties.TryGetValue("DeviceHardwareVersion", out dhwv)) {
        return dhwv.ToString();
      }
      return string.Empty;
    }

    public static int? GetDeviceTotalMemory() {
      object dtm;
      if (DeviceExtendedProperties.TryGetValue("DeviceTotalMemory", out dtm)) {
        // Convert.ToInt32 throws OverflowException if the stored value exceeds the int range.
        return Convert.ToInt32(dtm);
      }
      return null;
    }

    public static int? GetApplicationCurrentMemoryUsage() {
      object acmu;
      if (DeviceExtendedProperties.TryGetValue("ApplicationCurrentMemoryUsage", out acmu)) {
        return Convert.ToInt32(acmu);
      }
      return null;
    }

    public static int? GetApplicationPeakMemoryUsage() {
      object apmu;
      if (DeviceExtendedProperties.TryGetValue("ApplicationPeakMemoryUsage", out apmu)) {
        return Convert.ToInt32(apmu);
      }
      return null;
    }
  }
}
