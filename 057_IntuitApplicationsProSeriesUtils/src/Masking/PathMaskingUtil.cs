using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Intuit.Applications.ProSeries.UtilsLog;

namespace Intuit.Applications.ProSeries.Utils.Masking
{
  /// <summary>
  /// Provides helpful utility function to mask sensitive path information
  /// </summary>
  public static class PathMaskingUtil
  {
    /// <summary>
    /// Logger object
    /// </summary>
    private static readonly ILogWrapper _Logger = new LogWrapper( typeof( PathMaskingUtil ).FullName );

    /// <summary>
    /// Masking character
    /// </summary>
    private const char maskingCharacter = '*';

    /// <summary>
    /// Masks the path that is passed in as the argument.  If an exception is encountered string literal "**Exception**" is returned.
    /// </summary>
    /// <param name="inputPath">String that holds the path  to be masked. It can include a root and/or file name. For example:
    /// <list type="table">
    /// <item>
    /// <description>"\\server\dir\dir\file.ext"</description>
    /// </item>
    /// <item>
    /// <description>"\dir\dir\file.ext"</description>
    /// </item>
    /// <item>
    /// <description>"dir\dir\file.ext"</description>
    /// </item>
    /// <item>
    /// <description>"server\share\dir"</description>
    /// </item>
    /// <item>
    /// <description>"C:\file.ext"</description>
    /// </item>
    /// <item>
    /// <description>"C:\dir\file.ext"</description>
    /// </item>
    /// <item>
    /// <description>"file.ext"</description>
    /// </item>
    /// </list>
    /// </param>
    /// <returns>Masked file path - if masking failed then "**Exception**" is returned.</returns>
    public static string MaskPath( string inputPath )
    {
      if ( inputPath == null )
      {
        return null;
      }

      //check for empty string
      if ( inputPath.Length == 0 )
      {
        return string.Empty;
      }

      string returnValue = string.Empty;

      // Inputs with characters invalid in a path are returned as empty rather than masked, so
      // nothing from them is logged.
      var pathChars = Path.GetInvalidPathChars();
      var inputHasInvalidPathChars = ( inputPath.IndexOfAny( pathChars ) >= 0 );
      if ( inputHasInvalidPathChars )
      {
        // This input is not a valid file path
        return string.Empty;
      }
      else
      {
        try
        {
          string remainingPath = string.Empty;
          string maskedFileName = string.Empty;
          // For "C:\dir\file.ext" the root is "C:\" and stays visible; "\\server\share\dir" yields
          // "\\server\share", whose server and share names are masked.
          string pathRoot = Path.GetPathRoot( inputPath );
          string maskedPathRoot = MaskRootPart( pathRoot );
          // When the whole input is a root, such as "C:\", there is no folder or file part, so
          // only the masked root is returned.
          if ( pathRoot != inputPath )
          {
            string fileName = Path.GetFileName( inputPath );
            maskedFileName = MaskFileNamePart( fileName );
            int pathRootLength = pathRoot.Length;
            // For "C:\dir\file.ext": 15 - 3 - 8 = 4, so "dir\" becomes "***\" between root and
            // file name.
            int remainingPathLength = inputPath.Length - pathRoot.Length - fileName.Length;
            // A negative length would make Substring throw, so the middle part is skipped and left
            // empty.
            if ( remainingPathLength >= 0 )
            {
              remainingPath = MaskPathPart( inputPath.Substring( pathRootLength, remainingPathLength ) );
            }
          }

          returnValue = maskedPathRoot + remainingPath + maskedFileName;

        }
        catch ( Exception ex )
        {
          // Callers get a fixed marker instead of the raw path, so a failure never lets the
          // unmasked path reach a log.
          returnValue = "**Exception**";
          _Logger.Error( "Unexpected error", ex );
        }
      }
      return returnValue;

    }

    /// <summary>
    /// Determines if specified path is a network path.
    /// </summary>
    /// <param name="p">String that hold the path</param>
    /// <returns>True if p= pathvalue representing network path,
    /// false otherwise</returns>
    internal static bool IsNetworkPath( string p )
    {
      if ( p == null )
      {
        return false;
      }

      if ( p.StartsWith( @"\\" ) )
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Mask path
    /// </summary>
    /// <param name="s">Path to be masked</param>
    /// <returns>Masked path</returns>
    internal static string Mask( string s )
    {
      if ( s == null )
      {
        return null;
      }
      return new string( maskingCharacter, s.Length );
    }

    /// <summary>
    /// This method masks only the filename part of the input path passed in. The extension is unmodified.
    /// </summary>
    /// <param name="inputFile">String that holds the file name</param>
    /// <returns>File name with masking character - masking character is defined in this class</returns>
    internal static string MaskFileNamePart( string inputFile )
    {
      if ( inputFile == null )
      {
        return null;
      }
      string fileNameWithoutExtension = Path.GetFileNameWithoutExtension( inputFile );
      string extension = Path.GetExtension( inputFile );
      // The extension keeps its leading dot, so "file.ext" becomes "****.ext" and the file type
      // stays readable in logs.
      return Mask( fileNameWithoutExtension ) + extension;
    }

    /// <summary>
    /// Mask the server name
    /// </summary>
    /// <param name="inputServerName">String that holds the server name</param>
    /// <returns>Server name with masking character - masking character is defined in this class (maskingCharacter)</returns>
    internal static string MaskServerPart( string inputServerName )
    {
      if ( inputServerName == null )
      {
        return null;
      }
      // Works on a copy of the characters so each masked name has the same length as the input.
      var stringBuilder = inputServerName.ToCharArray();
      var j = 0;
      foreach ( var ch in inputServerName )
      {
        switch ( ch )
        {
          // Dots and backslashes stay visible, so "\\srv.corp" keeps its shape as "\\***.****".
          case '.': // fall-through
          case '\\':
            break;
          default:
            stringBuilder[ j ] = '*';
            break;
        }
        j++;
      }
      return new string( stringBuilder );
    }

    /// <summary>
    /// The root part is the drive name if the path is pointing to a local drive. Otherwise it
    /// is the server part and sometimes the share part combined if the path is a network path.
    /// </summary>
    /// <param name="inputRootPart">String that may hold the root part. </param>
    /// <returns>Masked network path</returns>
    [SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.Substring(System.Int32)" )]
    [SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.Substring(System.Int32,System.Int32)" )]
    internal static string MaskRootPart( string inputRootPart )
    {
      if ( inputRootPart == null )
      {
        return null;
      }

      if ( inputRootPart == string.Empty )
      {
        return string.Empty;
      }

      string pathRoot = Path.GetPathRoot( inputRootPart );
      // Local drive roots such as "C:\" pass through unchanged; only network roots are masked.
      string networkPath = pathRoot; //New working storage used for network path

      if ( IsNetworkPath( pathRoot ) )
      {
        // For "\\server\share" the last separator splits "\\server" from "\share", so the server
        // and share names are masked separately.
        var lastSeperatorIndex = pathRoot.LastIndexOf( Path.DirectorySeparatorChar );
        if ( lastSeperatorIndex < 0 )
        {
          lastSeperatorIndex = pathRoot.LastIndexOf( Path.AltDirectorySeparatorChar );
        }
        // An index of zero would leave the server part empty; without a separator after the
        // leading pair, the root is returned unmasked.
        if ( lastSeperatorIndex > 0 )
        {
          string serverName = pathRoot.Substring( 0, lastSeperatorIndex );
          string rest = pathRoot.Substring( lastSeperatorIndex );
          string maskedServerName = MaskServerPart( serverName );
          string maskedFolder = MaskPathPart( rest );
          networkPath = maskedServerName + maskedFolder;
        }
      }
      return networkPath;
    }

    /// <summary>
    /// Mask hte folder part of the input path
    /// </summary>
    /// <param name="inputPathPart">String that holds the folder or the relative path</param>
    /// <returns>Masked path with '*' except for directory seperator chars</returns>
    [SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.Substring(System.Int32)" )]
    [SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.Substring(System.Int32,System.Int32)" )]
    internal static string MaskPathPart( string inputPathPart )
    {
      if ( inputPathPart == null )
      {
        return null;
      }
      var stringBuilder = inputPathPart.ToCharArray();
      var j = 0;
      foreach ( char ch in inputPathPart )
      {
        if ( ch != Path.DirectorySeparatorChar && ch != Path.AltDirectorySeparatorChar ) stringBuilder[ j ] = '*';
        j++;
      }
      return new string( stringBuilder );
    }
  }//class
} //namespace
