/*
 * Appends push start-up records to a text file and serves them back for upload. Fields are joined
 * by ",,," and records by ";;;"; for example, saveLog("D", Start, Remote, "x") on an empty file
 * writes "D,,,Start,,,Remote,,,x", and a second record follows after ";;;". removeLogs trims the
 * uploaded prefix so that records appended during an upload survive.
 */
using UnityEngine;
using System.IO;

public class csPushStartupLog
{
	public enum StartType
	{
		None,
		Start,
		Return
	}
	
	public enum PushType
	{
		None,
		Remote,
		Local
	}

	private static csPushStartupLog _instance;

	public csPushStartupLog()
	{
	}

	public static csPushStartupLog Instance
	{
		get 
		{
			if( _instance == null ) {
				_instance = new csPushStartupLog();
			}

			return _instance;
		}
	}

	public void saveLog( string date, StartType startType, PushType pushType, string value )
	{
		string strLog = date + ",,," + startType + ",,," + pushType + ",,," + value;

		this.saveText( strLog );
	}

	private void saveText( string text )
	{
		// Each append reads and rewrites the whole file.
		if( File.Exists( this.filePath() ) ) {
			string strText = File.ReadAllText( this.filePath() );
			text = strText + ";;;" + text;
		}
		File.WriteAllText( this.filePath(), text );

	}

	public string[] getTexts()
	{
		if( File.Exists( this.filePath() ) ) {
			// Returns null when no file exists; an empty file yields a single empty entry.
			return File.ReadAllText( this.filePath() ).Split( new string[] { ";;;" }, System.StringSplitOptions.None );
		}
		return null;
	}

	public bool isHaveLog()
	{
		return File.Exists( this.filePath() ) && !string.IsNullOrEmpty( File.ReadAllText( this.filePath() ) );
	}
	public string getText()
	{
		if( File.Exists( this.filePath() ) ) {
			return File.ReadAllText( this.filePath() );
		}
		return null;
	}
	public void removeLogs( string sentText )
	{
		if( File.Exists( this.filePath() ) ) {
			// Entries saved after the sent text are kept for the next send.
			string text = File.ReadAllText( this.filePath() );
			// For example, file "A;;;B" with sentText "A" becomes "B". If the file still equals
			// sentText exactly, with no separator after it, the file is deleted instead.
			if( text.StartsWith( sentText + ";;;" ) ) {
				File.WriteAllText( this.filePath(), text.Substring( sentText.Length + 3 ) );
				return;
			}
			File.Delete( this.filePath() );
		}
	}

	private string filePath()
	{
		string BACKUP_FILE_NANE = "startup.log";
		if( Application.platform == RuntimePlatform.IPhonePlayer ) 
		{ // iPhone
			return Path.Combine( Application.persistentDataPath, BACKUP_FILE_NANE );
		}
		else if( Application.platform == RuntimePlatform.Android )
		{ // Android
			string path = Application.persistentDataPath;
			return Path.Combine( path, BACKUP_FILE_NANE );
		}
		else 
		{
			// For example, dataPath "/p/q/Assets" gives "/p/q/files/startup.log".
			string path = Application.dataPath;
			
			path = path.Substring( 0, path.LastIndexOf( '/' ) );
			return Path.Combine( path, "files/" + BACKUP_FILE_NANE );
		}
	}
}
