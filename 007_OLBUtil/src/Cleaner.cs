/*
 * A process-wide singleton that normalizes free text. ReadPatternFiles starts a background thread
 * that loads a rules file into an ordered list of regexes and three side tables keyed by those
 * regexes. CleanInput waits for that load, lowercases the text, runs RemoverJunk's fixed cleanups,
 * then applies each rule in file order. If ReadPatternFiles was never called, or loading failed,
 * CleanInput returns an empty string for any input of three or more trimmed characters.
 */
using System;
using System.IO;
using System.Text;  // StringBuilder
using System.Threading;
using System.Collections; // Hashtable
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace OLB_Util
{
	public sealed class Cleaner
	{  
		private static readonly Cleaner instance= new Cleaner();
		/// <summary>
		/// Appended directly to the path given to ReadPatternFiles, so that path must end with a
		/// directory separator, or be empty or null to read from the working directory.
		/// </summary>
		private static string m_strPatternsFile= "cleanRegEx.TXT";

		private RemoverJunk m_RemoverJunk;
		private List<Regex> m_Patterns;
		/// <summary>
		/// The three tables are keyed by the rule's own Regex object, which compares by reference,
		/// so each rule line owns at most one entry in each table.
		/// </summary>
		private Hashtable m_MapPatterns_if;
		private Hashtable m_MapPatterns_ifNot;
		private Hashtable m_MapPatterns_Replace;
		private volatile bool m_bInitialized= false;
		private string m_strPath;
		private	Thread m_Thread;
 
		//------------------------------------------------------------------------		
		private Cleaner()
		{	}
		public static Cleaner GetInstance
		{
			get
			{
				return instance;
			}
		}
		//--------------------------------------------------------------
		public bool DoesStringStartWith( string strInput, string strSubstring)
		{
			// A null input or substring makes the call throw, the exception is swallowed, and the
			// method returns false; the two helpers below behave the same way.
			bool bReturn= false;
			try
			{
				bReturn= strInput.StartsWith( strSubstring);						
			}
			catch( Exception ex)
			{
				ex.ToString();			
			}
			return bReturn;			
		}

		//--------------------------------------------------------------
		public bool DoesStringEndWith( string strInput, string strSubstring)
		{
			bool bReturn= false;
			try
			{
				bReturn= strInput.EndsWith( strSubstring);						
			}
			catch( Exception ex)
			{
				ex.ToString();			
			}
			return bReturn;			
		}

		//--------------------------------------------------------------
		public bool DoesStringContain( string strInput, string strSubstring)
		{
			bool bReturn= false;
			try
			{
				bReturn= strInput.Contains( strSubstring);						
			}
			catch( Exception ex)
			{
				ex.ToString();			
			}
			return bReturn;			
		}

		//--------------------------------------------------------------
		public string CleanInput( string strText)
		{ 
			System.String strCleaned= "";  
			
			if( string.IsNullOrEmpty( strText))
			{
				return strCleaned;
			}

			strCleaned= strText.Trim();
			// Text this short is returned trimmed without waiting for the rules to load.
			if( strCleaned.Length < 3)
			{
				return strCleaned;
			}

			if( ! this.Initialize())
			{
				return "";
			}

			// Rules run on the lowercased original, not on the trimmed copy checked above.
			String myText= strText.ToLower();

			myText= m_RemoverJunk.CleanEFTAndWire( myText);
			myText= m_RemoverJunk.CleanNumberLetterCombinations( myText);
			if (myText.Length < 3)				
				return myText.Trim();
							
			myText= m_RemoverJunk.CleanApostrophes( myText);
			// Snapshot taken before any rule runs; a rule that leaves under three characters rolls
			// the text back to here, undoing every earlier rule as well.
			string strCopy= myText;
			foreach( Regex pattern in m_Patterns)
			{
				bool bProcessed= true;
				// The Hashtable indexer yields null for a missing key, so a rule with no condition
				// always runs, and a rule with no replacement turns each match into a single
				// space.
				Regex condition_if= m_MapPatterns_if[ pattern] as Regex;
				Regex condition_ifNot= m_MapPatterns_ifNot[ pattern] as Regex;
				string replaceWith= m_MapPatterns_Replace[ pattern] as string;
				if( condition_if != null)
				{
					bProcessed= condition_if.IsMatch( myText);
				}
				else if( condition_ifNot != null)
				{
					bProcessed= ! condition_ifNot.IsMatch( myText);
				}

				if( bProcessed)
				{
					if( replaceWith != null)
					{
						myText= pattern.Replace( myText, replaceWith);
					}
					else
					{
						myText= pattern.Replace( myText, " ");
					}
				}
				if( myText.Trim().Length < 3)
				{
					myText= strCopy;
				}
			}		
			return myText.Trim();
		}

		//--------------------------------------------------------------
		public int ReadPatternFiles( string strPath)
		{
			if( m_bInitialized)
			{
				return 0;		// Cleaner is already initialized.
			}
			// Do not read it here. It can take a while before the patterns are read.
			// We read it in a thread and signal 'm_bInitialized'.
			m_strPath= strPath;
			// The load runs on its own thread; Initialize joins it, so the first CleanInput call
			// blocks until reading finishes.
			this.m_Thread= new Thread( new ThreadStart( DoReadPatternFiles));
			m_Thread.Start();
			return 0;
		}

		//------------------------------------------------------------------------
		private void PopulatePatternMaps( string strOneLine)
		{
			string[] arrWords= strOneLine.Split(' ');
			// Line layout by word count: "pat" is removed, "pat rep" replaces with rep, and "if
			// cond pat" or "ifnot cond pat" is conditional. Words are split on single spaces, so
			// patterns cannot contain spaces; a line of four or more words adds its third word
			// unconditionally.
			int condition= arrWords.Length < 3 ? 0 : 2;
			Regex main= new Regex( arrWords[ condition], RegexOptions.IgnoreCase | RegexOptions.Compiled);
			m_Patterns.Add( main);
			if( arrWords.Length == 3)
			{
				Regex regex= new Regex( arrWords[ 1], RegexOptions.IgnoreCase | RegexOptions.Compiled);
				// The keyword is compared case-insensitively; any other first word leaves the rule
				// unconditional.
				if( string.Compare( arrWords[ 0], "ifnot", true) == 0)
				{
					m_MapPatterns_ifNot.Add( main, regex );
				}
				else if( string.Compare( arrWords[ 0], "if", true) == 0)
				{
					m_MapPatterns_if.Add( main, regex );
				}
			}
			else if( arrWords.Length == 2)
			{
				m_MapPatterns_Replace.Add( main, arrWords[ 1]);
			}
		}

		//------------------------------------------------------------------------
		private bool Initialize()
		{
			if( m_bInitialized)
			{
				return m_bInitialized;
			}
			//	We got to wait here while the Thread is reading the patterns file.
			if( m_Thread != null)
			{
				// Join returns at once if the thread has already finished; the volatile flag then
				// tells whether the load succeeded.
				m_Thread.Join();
			}
			return m_bInitialized;
		}	

		//------------------------------------------------------------------------
		private void DoReadPatternFiles()
		{		
			if( m_bInitialized)
			{
				return;		
			}
			try
			{
				m_RemoverJunk= new RemoverJunk();
				m_Patterns= new List<Regex>();
				m_MapPatterns_if= new Hashtable();
				m_MapPatterns_ifNot= new Hashtable();
				m_MapPatterns_Replace= new Hashtable();

				if( m_strPath == null)
				{
					m_strPath= "";
				}
				StringBuilder builder= new StringBuilder();
				builder.Append( m_strPath);
				builder.Append( m_strPatternsFile);
				StreamReader reader= new StreamReader( builder.ToString());
				string strOneLine;

				while( ( strOneLine= reader.ReadLine()) != null)
				{
					// Blank lines and lines starting with # are skipped.
					if( strOneLine.Trim().Length <= 0 || strOneLine.StartsWith( "#"))
					{
						continue;
					}
					PopulatePatternMaps( strOneLine);
				}
				m_bInitialized= true;
			}
			catch( Exception ex)
			{
				System.Diagnostics.Trace.TraceError( ex.ToString());
				// Any read or regex error leaves the flag false, so later CleanInput calls return
				// an empty string for inputs of three or more characters.
				m_bInitialized= false;
			}
		}
	} // End of class.
} // End of namespace.
