/*
 * Turns objects into XML text and back with XmlSerializer. Null or empty input short-circuits: no
 * XML is parsed and no object is written.
 */
#region

using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

#endregion

namespace Framework.Wp7.Serialize {
  public class XmlSerializeHelper {
    public static T Deserialize<T>(string a_strXML) {
      // An empty string gives default(T), so null for reference types and 0 for int.
      if (string.IsNullOrEmpty(a_strXML)) {
        return default(T);
      }
      using (StringReader oReader = new StringReader(a_strXML)) {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        return (T)xmlSerializer.Deserialize(oReader);
      }
    }

    public static object Deserialize(string a_strXML, Type a_Type) {
      if (string.IsNullOrEmpty(a_strXML)) {
        return null;
      }
      using (StringReader oReader = new StringReader(a_strXML)) {
        XmlSerializer xmlSerializer = new XmlSerializer(a_Type);
        return xmlSerializer.Deserialize(oReader);
      }
    }

    public static string Serialize(object a_Object2Serialize) {
      if (a_Object2Serialize == null) {
        return string.Empty;
      }

      StringBuilder sb = new StringBuilder();
      using (StringWriter writer = new StringWriter(sb)) {
        // Uses the runtime type rather than the declared type, so the members of a derived class
        // are written too.
        XmlSerializer serializer = new XmlSerializer(a_Object2Serialize.GetType());
        serializer.Serialize(writer, a_Object2Serialize);
      }
      return sb.ToString();
    }
  }
}
