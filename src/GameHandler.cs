using System;
using UnityEngine;

/// <summary>
/// Game rules every variant shares.
/// </summary>
public class GameHandler
{
	public delegate void Proc();

	// The phone's storage cannot be written: the game cannot go on, so it closes.
	public static void exceptionQuitFromFileIO(Exception e)
	{
		Debug.LogException(e);
		Application.Quit();
	}
}
