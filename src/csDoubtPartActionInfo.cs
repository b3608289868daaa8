/*
 * Holds one read-only action record for a doubt part: its action id, the stage id, an image, an
 * integer x/y position and a delay, all set once by the only constructor.
 */
using UnityEngine;

public class csDoubtPartActionInfo
{
	private string _doubtActionId;

	public string DoubtActionId {
		get {
			return _doubtActionId;
		}
	}
	
	private string _sceStageId;

	public string SceStageId {
		get {
			return _sceStageId;
		}
	}
	
	private string _image;

	public string Image {
		get {
			return _image;
		}
	}
	
	private int _xPos;

	public int XPos {
		get {
			return _xPos;
		}
	}
	
	private int _yPos;

	public int YPos {
		get {
			return _yPos;
		}
	}
	
	/// <summary>
	/// The initial value of 1 never survives construction, because the constructor always
	/// overwrites it with the delay argument.
	/// </summary>
	private float _delay = 1f;

	public float Delay {
		get {
			return _delay;
		}
	}

	public csDoubtPartActionInfo (string doubtActionId, string sceStageId, string image, int xPos, int yPos, float delay)
	{
		this._doubtActionId = doubtActionId;
		this._sceStageId = sceStageId;
		this._image = image;
		this._xPos = xPos;
		this._yPos = yPos;
		this._delay = delay;
	}
}
