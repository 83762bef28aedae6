/*
 * Regex cleanups that Cleaner runs on lowercased text before its file rules. It removes short
 * "xx:" tokens, strips digit runs stuck to letters or leading the text, and rejoins a split
 * possessive "s". Each method returns a trimmed result.
 */
using System.Text.RegularExpressions;

namespace OLB_Util
{
	internal class RemoverJunk
	{
		private Regex m_RegExApostrophes;
		private Regex m_RegExNumbers;
		private Regex m_RegExEFTandWire;
		/// <summary>
		/// Applied in order, each keeping only group 1: letters followed by digits, letters wrapped
		/// in optional stars around six or more digits, then three or more leading digits.
		/// </summary>
		private static string[] m_ArrStrNumLetters= { @"([a-zA-Z]{7,})\d{2,}",
												@"([a-zA-Z]{3,})\*?\d{6,}\*?",
												@"^\d{3,}(.*)" };
		private Regex[] m_ArrRegExNumLetters;
		//--------------------------------------
		public RemoverJunk()
		{
			// A word of four or more letters followed by a space or star and a lone s: "abcd s x"
			// becomes "abcd's x".
			m_RegExApostrophes= new Regex(@"([a-zA-Z]{4,})[\s\*][sS]\b", RegexOptions.Compiled);
			m_RegExNumbers= new Regex(@"\d+", RegexOptions.Compiled);
			m_RegExEFTandWire= new Regex(@"\s\S{2,4}\:", RegexOptions.Compiled);
			int nOfElements= m_ArrStrNumLetters.Length;
			m_ArrRegExNumLetters= new Regex[ nOfElements];
			for( int i= 0; i < nOfElements; i++)
			{
				m_ArrRegExNumLetters[ i]= new Regex( m_ArrStrNumLetters[ i], RegexOptions.Compiled);
			}
		}
							
		//-------------------------------------------------
		public string CleanApostrophes( string strInput)
		{
			string strCleanedText= strInput;
			strCleanedText= m_RegExApostrophes.Replace( strCleanedText, @"$1's ");			
			return strCleanedText.Trim();
		}

		//-----------------------------------------
		public string CleanNumberLetterCombinations( string strInput)
		{			
			string strCleanedText= strInput;
			foreach( Regex pattern in m_ArrRegExNumLetters)
			{
				strCleanedText= pattern.Replace( strCleanedText, @"$1");
			}
			// A single word longer than twelve characters after the patterns has every digit run
			// turned into a space.
			if( strCleanedText.IndexOf( " ") < 0 && strCleanedText.Length > 12)
			{
				strCleanedText= m_RegExNumbers.Replace( strCleanedText, " ");
			}
			return strCleanedText.Trim();
		}
		
		//----------------------------------------------------
		public string CleanEFTAndWire( string strInput)
		{			
			string strCleanedText= strInput;
			// For example, "pay abc: x" becomes "pay  x"; inner spaces are not collapsed.
			strCleanedText= m_RegExEFTandWire.Replace( strCleanedText, " ");
			return strCleanedText.Trim();
		}
	} // End of class.
} // End of namespace
