/*
 * Holds one city name with its lowercase form, length and whitespace-separated word count. It also
 * holds a case-insensitive compiled regex that matches the name only at the very end of a string
 * when whitespace comes right before it.
 */
using System.Text.RegularExpressions;

namespace OLB_Util
{

	public class CityPattern
	{
		private string m_strName= null;
		private string m_strNameLC= null;
		private Regex m_Regex= null;
		private int m_NameLength= 0;
		private int m_NumberOfWords= 0;

		public int getNameLength()
		{
			return m_NameLength;
		}
		public string getName()
		{
			return m_strName;
		}

		public int getNumberOfWords()
		{
			return m_NumberOfWords;
		}

		public Regex getPattern1()
		{
			return m_Regex;
		}

		public CityPattern( string name)
		{
			m_strName= name;
			m_strNameLC= name.ToLower();		 
			m_Regex= new Regex( @"\s" + name + '$', RegexOptions.IgnoreCase | RegexOptions.Compiled);
			string[] arrStr= Regex.Split( name, @"\s+");
			m_NumberOfWords= arrStr.Length;
			m_NameLength= name.Length;
		}

		public string getNameLC()
		{
			return m_strNameLC;
		}
	}
}
