/*
 * Strips a trailing or embedded US place name from text, using three data files read by Initialize
 * from one path prefix. Clean first finds a state abbreviation, then removes the first listed
 * city-state pattern for that state. If that yields nothing, it removes one of the most populous
 * city names from the end of the text; if that also yields nothing, it returns the input
 * unchanged. Until Initialize succeeds, Clean returns its input as is.
 */
using System;
using System.IO;
using System.Text;  // StringBuilder
using System.Collections; // Hashtable
using System.Collections.Generic;  // Generic List
using System.Text.RegularExpressions;

namespace OLB_Util
{
	internal class RemoverCityState
	{
		/// <summary>
		/// Only the first 999 entries of the population list are examined, because the counter is
		/// decremented before each test and the loop stops when it reaches zero.
		/// </summary>
		private int	NO_STATE___INCLUDE_THIS_MANY_TOP_CITIES_BY_POPULATION = 1000;
		/// <summary>
		/// State string mapped to a regex that needs whitespace before the state and a word
		/// boundary after it.
		/// </summary>
		private Hashtable m_MapRegexStatesByPopulation= null;
		/// <summary>
		/// State string mapped to a list of city-state regexes, kept in the order of the places
		/// file.
		/// </summary>
		private Hashtable m_MapRegexCityStatePatterns= null;
		private List< CityPattern > m_ListCitiesByPopulation= null;
		private bool m_bInitialized= false;
		private string m_strPath;

		//----------------------------------------------------
		public string Clean( string strText)
		{
			if( ! m_bInitialized)
			{
				return strText;
			}

			string strCleanedText= CleanCityAndState( strText);
			// An empty string counts as failure, so a replacement that removes the whole text also
			// falls through to the next step.
			if( strCleanedText == null || strCleanedText == "")
			{
				strCleanedText= CleanCityOnly( strText);
			}
			if( strCleanedText == null || strCleanedText == "")
			{
				strCleanedText= strText;
			}
			return strCleanedText;
		}

		//----------------------------------------------------
		private string CleanCityAndState( string strInput)
		{
			// Returns null when no state matches; a found state is assumed to have a pattern list.
			string strState= this.FindState( strInput);
			if( strState == null)
				return null;
			string strRET= "";
			// Only the first matching pattern is used, and Replace removes all of its matches.
			foreach( Regex pattern in m_MapRegexCityStatePatterns[ strState] as List<Regex>)
			{
				if( pattern.Matches( strInput).Count > 0)
				{
					strRET= pattern.Replace( strInput, "");
					break;
				}
			}
			return strRET;
		}

		//----------------------------------------------------
		private string CleanCityOnly( string strInput)
		{
			string strRET= "";
			int nNoWords= Regex.Split( strInput, @"\s+").Length;
			int nLength= strInput.Length;
			string strLC= strInput.ToLower();
			int nCount= NO_STATE___INCLUDE_THIS_MANY_TOP_CITIES_BY_POPULATION;
			foreach( CityPattern city in m_ListCitiesByPopulation)
			{
				if( (nCount= nCount - 1) == 0)
					break;
				// The text must be at least five characters longer than the city and have more
				// words, so the name alone is never stripped. For example, "ab cd springfield" (17
				// characters, 3 words) passes for "Springfield" (11 characters, 1 word) and
				// becomes "ab cd".
				if( nLength >= (city.getNameLength() + 5) && nNoWords > city.getNumberOfWords() && strLC.Contains( city.getNameLC()))
				{
					Regex pattern= city.getPattern1();
					if( pattern.Matches( strInput).Count > 0)
					{
						strRET= pattern.Replace( strInput, "");
						break;
					}
				}
			}
			return strRET;
		}

		//----------------------------------------------------
		protected string FindState( string strInput)
		{
			// Hashtable enumeration does not follow file order, so when several states match,
			// which one is returned is not fixed by the file.
			foreach( string strState in m_MapRegexStatesByPopulation.Keys)
			{
				if( ( m_MapRegexStatesByPopulation[ strState] as Regex).Matches( strInput).Count > 0)
				{
					return strState;
				}
			}
			return null;
		}

		//----------------------------------------------------
		private void ReadAllCitiesByPopulation()
		{
			StringBuilder builder= new StringBuilder();
			builder.Append( m_strPath);
			builder.Append( "citiesByPopulation.csv");
			StreamReader reader= new StreamReader( builder.ToString());
			string strOneLine;
			while( ( strOneLine= reader.ReadLine()) != null)
			{
				if( strOneLine.Trim().Length <= 0 || strOneLine.StartsWith( "#"))
				{
					continue;
				}
				// Each non-comment line is taken whole as one city name.
				CityPattern cityPattern= new CityPattern( strOneLine);
				m_ListCitiesByPopulation.Add( cityPattern);
			}
		}

		//----------------------------------------------------
		private void ReadAllStatesAndCities()
		{
			StringBuilder builder= new StringBuilder();
			builder.Append( m_strPath);
			builder.Append( "placesGreaterThan1000SortedByStateCityPop.csv");
			StreamReader reader= new StreamReader( builder.ToString());

			string strOneLine;
			while( ( strOneLine= reader.ReadLine()) != null)
			{
				if( strOneLine.Trim().Length <= 0 || strOneLine.StartsWith( "#"))
				{
					continue;
				}
				char[] arrSep= { ','};
				string[] arrWords= strOneLine.Split( arrSep);
				// Each line is "state,city"; extra fields are ignored.
				string strCity= arrWords[ 1];
				string strState= arrWords[ 0];
				int nLength= strCity.Length;
				List< Regex> list= m_MapRegexCityStatePatterns[ strState] as List< Regex>;
				bool bNewOne= false;
				if( list == null)
				{
					list= new List<Regex>();
					bNewOne= true;
				}
				// Names longer than five characters may also swallow letters glued to their front
				// through the \w+ alternative, for example "xyzspringfield, il".
				if( nLength > 5)
				{					
					// We have to include the pattern for 'cityState' twice.
					//	One w/o space b/w 'cityState' and one w/ space.
					list.Add( new Regex( @"(\b|,?\s+|\w+)" 
						+ strCity + @",?\s+" + strState + @"\b", RegexOptions.IgnoreCase | RegexOptions.Compiled));

					if( nLength > 7 && strCity.IndexOf( " ") > 0)
					{					//  One of 'Birmingham , AL', 'Wilkes Travel , NC'
						// For instance, "Ab Cdefgh" also gets a pattern for "AbCdefgh".
						string strCityWoutSpace= strCity.Replace( " ", "");
						list.Add( new Regex( @"(\b|,?\s+|\w+)" 
							+ strCityWoutSpace + @",?\s+" + strState + @"\b", RegexOptions.IgnoreCase | RegexOptions.Compiled));
					}
				}
				else
				{					// One of 'NY', 'AL'
					list.Add( new Regex( @"(\b|,?\s+)" 
						+ strCity + @",?\s+" + strState + @"\b", RegexOptions.IgnoreCase | RegexOptions.Compiled));
				}
				if( bNewOne)
				{
					m_MapRegexCityStatePatterns.Add( strState, list);
				}
			}			
		}

		//----------------------------------------------------
		private void ReadAllStatesByPopulation()
		{
			StringBuilder builder= new StringBuilder();
			builder.Append( m_strPath);
			builder.Append( "statesAndDCByPop.csv");
			StreamReader reader= new StreamReader( builder.ToString());
			string strOneLine;

			while( ( strOneLine= reader.ReadLine()) != null)
			{
				if( strOneLine.Trim().Length <= 0 || strOneLine.StartsWith( "#"))
				{
					continue;
				}
				m_MapRegexStatesByPopulation.Add( strOneLine, new Regex( @"\s" + strOneLine + @"\b", RegexOptions.IgnoreCase | RegexOptions.Compiled));
			}
		}

		//------------------------------------------------------------------------
		public bool Initialize( string strPath)
		{
			if( m_bInitialized)
			{
				return m_bInitialized;		// Already initialized.
			}
			try
			{
				m_strPath= strPath;
				// Initial capacity only; both tables grow if more keys arrive.
				m_MapRegexStatesByPopulation= new Hashtable( 51);
				m_MapRegexCityStatePatterns= new Hashtable( 51);
				m_ListCitiesByPopulation= new List<CityPattern>();

				// A failure in any of the three reads leaves the object uninitialized; a later
				// call rebuilds all collections and tries again.
				this.ReadAllCitiesByPopulation();
				this.ReadAllStatesAndCities();
				this.ReadAllStatesByPopulation();
				m_bInitialized= true;
			}
			catch( Exception ex)
			{
				ex.ToString();
				m_bInitialized= false;
			}
			return m_bInitialized;
		}
	} // End of class.
} // End of namespace.
