#region

using System.IO.IsolatedStorage;

#endregion

namespace Framework.Wp7 {
  public class AppSetting {
    /// <summary>
    /// Gets the or set default.
    /// </summary>
    /// <typeparam name="T">Data type (number, date, string, boolean, float, etc)</typeparam>
    /// <param name="a_Key">The key.</param>
    /// <param name="a_Default">The default.</param>
    /// <returns></returns>
    public static T GetOrSetDefault<T>(string a_Key, T a_Default) {
      // Returns the stored value when the key exists; the cast throws if it was stored as another
      // type.
      if (IsolatedStorageSettings.ApplicationSettings.Contains(a_Key)) {
        return (T)IsolatedStorageSettings.ApplicationSettings[a_Key];
      } else {
        // Writes the default to settings on first read, so later reads get it back even if the
        // caller's default changes.
        Set(a_Key, a_Default);
        return a_Default;
      }
    }

    /// <summary>
    /// Gets the or default.
    /// </summary>
    /// <typeparam name="T">Data type (e.g. number, date, string, boolean, float, etc)</typeparam>
    /// <param name="a_Key">The key.</param>
    /// <returns></returns>
    public static T GetOrDefault<T>(string a_Key) {
      if (IsolatedStorageSettings.ApplicationSettings.Contains(a_Key)) {
        return (T)IsolatedStorageSettings.ApplicationSettings[a_Key];
      } else {
        // Unlike GetOrSetDefault, a missing key is not written, so it stays missing.
        return default(T);
      }
    }

    /// <summary>
    /// Sets the specified key.
    /// </summary>
    /// <param name="a_Key">The key.</param>
    /// <param name="a_Value">The value.</param>
    public static void Set(string a_Key, object a_Value) {
      // Updates an existing key or adds a new one; nothing is saved to storage here, as Save is
      // never called.
      if (IsolatedStorageSettings.ApplicationSettings.Contains(a_Key)) {
        IsolatedStorageSettings.ApplicationSettings[a_Key] = a_Value;
      } else {
        IsolatedStorageSettings.ApplicationSettings.Add(a_Key, a_Value);
      }
    }
  }
}
