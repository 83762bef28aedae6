using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections;

namespace SXML
{
	/// <summary>
	/// This class allows to serialize/deserialize an xml containing additional infomration like MajorVersionNumber and FileGUID. 
	/// This xml would be passed as AdditionalInfo parameter when you call EncryptPasswrod API function. 
	/// You can use this class to generate xml for AdditionalInfo parameter.
	/// </summary>
	[System.Serializable()] 
	public class KeyValueSerializer
	{

		//Valid keys supported currently
		public enum ALLOWED_TOKENS:int{MAJOR_VERSION_NUMBER=0,FILE_GUID_NUMBER};
		/// <summary>
		/// Position in this array matches the ALLOWED_TOKENS value: MAJOR_VERSION_NUMBER (0) is
		/// "MajorVersionNumber" and FILE_GUID_NUMBER (1) is "FileGUIDNumber".
		/// </summary>
		static string[] availableKeys = {"MajorVersionNumber","FileGUIDNumber"};

		private string keyAttrib;
		private string valueAttrib ;
		///<summary> Key can be one of the following "MajorVersionNumber"  or "FileGUIDNumber". 
		/// You should call GetAvailableKeys method to get full list of valid keys.
		/// </summary>
		public string Key
		{
			get{return keyAttrib;}
			set
			{
				// Unknown keys, null included, throw. Once set, Key always names an entry of
				// availableKeys. A new instance holds null until it is set.
				if(isKeyavailable(value) == true)
					keyAttrib = value;
				else
					throw new Exception("InvalidKey");
			}
		}

		/// <summary>
		/// Returns array of valid keys
		/// </summary>
		public static string[] GetAvailableKeys()
		{
			return availableKeys;

		}
		/// <summary>
		///  Value should be specified according to its corresponding key type
		/// </summary>
		public string Value
		{
			get{return valueAttrib;}
			set{valueAttrib = value;} 
		}

		/// <summary>
		/// Returns true if the key is present in list of valid keys 
		/// </summary>
		bool isKeyavailable(string str)
		{
			// The comparison is case-sensitive, so "majorversionnumber" does not match.
			for(int i=0;i<availableKeys.Length;i++)
				if(String.Compare(availableKeys[i],str)==0)
					return true;
			return false; //no key found
		}

		/// <summary>
		/// Serialzies array of keyValue objects
		/// </summary>
		public static  string Serialize(ArrayList additInfo)
		{
			XmlAttributeOverrides overrides = new XmlAttributeOverrides();
			StringBuilder sb  = new StringBuilder();
			Type[] typearr = new Type[1];
			typearr[0] = typeof(KeyValueSerializer);
			// KeyValueSerializer is listed as an extra type so that ArrayList items of that type
			// can be written. An item of any other type makes Serialize throw.
			XmlSerializer s = new XmlSerializer(typeof(ArrayList),typearr); 
			TextWriter writer = new StringWriter(sb) ;
			s.Serialize(writer,additInfo);  
			writer.Close();      
			return sb.ToString();
		}

		/// <summary>
		///  De-serializes array of keyValue objects
		/// </summary>
		public static ArrayList Deserialize(string xmlInfo)
		{
			
			Type[] TypeArray = new Type[1];
			TypeArray[0] = typeof(KeyValueSerializer);
			// This must list the same extra type as Serialize so that its output reads back as
			// KeyValueSerializer items.
			XmlSerializer m_Deserialize=new XmlSerializer(typeof(ArrayList),TypeArray);
			StringReader reader= new StringReader(xmlInfo);
			ArrayList AddInfo = new ArrayList();
			AddInfo=(ArrayList) m_Deserialize.Deserialize(reader);
			reader.Close();
			return AddInfo;
		}

		/// <summary>
		/// Initializes an empty KeyValueSerializer instance.
		/// </summary>
		public KeyValueSerializer()
		{
		}

		/// <summary>
		/// Initializes KeyValueSerializer class with key and value; 
		/// </summary>
		public KeyValueSerializer(string key,string value)
		{
			// This goes through the Key setter, so an unknown key throws here as well.
			Key = key;
			Value = value;
		}
	}
}
