/*
 * Stores any XmlSerializer-compatible object in PlayerPrefs as Base64 of its UTF-8 XML text, and
 * reverses the steps on load. Load returns default(T), which is null for classes, when the key is
 * absent, so callers can build a fresh object.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class PlayerPrefsSerializer {

	public static string Save<T>(string prefKey, T serializableObject) {

		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringWriter textWriter = new StringWriter()) {
			serializer.Serialize(textWriter, serializableObject);

			string r = textWriter.ToString();
			
			byte[] bytesToEncode = Encoding.UTF8.GetBytes(r);
			r = System.Convert.ToBase64String(bytesToEncode);

			PlayerPrefs.SetString(prefKey, r);
			return r;
		}
	}
	
	public static T Load<T>(string prefKey)
	{
		if(!PlayerPrefs.HasKey(prefKey)) {
			return default(T);
		}

		byte[] b = System.Convert.FromBase64String(PlayerPrefs.GetString(prefKey));
		string str = System.Text.Encoding.UTF8.GetString(b);


		StringReader stringReader = new StringReader(str);

		XmlReaderSettings readerSettings = new XmlReaderSettings();
		// Clearing the resolver stops the reader from fetching external resources referenced in
		// the stored XML.
		readerSettings.XmlResolver = null;
		XmlReader xmlReader = XmlReader.Create(stringReader, readerSettings);
		
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		return (T) serializer.Deserialize(xmlReader);
	}

	public static void deleteAll(){
		// Erases every PlayerPrefs key, not only the ones written by this class.
		PlayerPrefs.DeleteAll ();
	}
}
