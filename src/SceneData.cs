using System.Collections.Generic;

/// <summary>
/// One row of a scenario as the server sends it: its text and sound, the page code that steers the
/// story (a choice, a jump, the end...), and the sprites of each layer.
/// </summary>
public class SceneData
{
	// Set by csLoadStoryManager while it parses, when the data manager's debug log is on.
	public static csStoryDataManager dataManager;

	public int idx;
	public string small_id;
	public string page;
	public string action_id;
	public string link;
	public string content;
	public string mouth_frame;
	public string animation;
	public string sound;
	public string bgm;
	public bool vib;
	public int u_char_no;
	public int u_char_no2;
	public int u_img_no;
	public byte frame;
	public string framePosition;
	// The values a frame position carries in brackets, e.g. "C(x=10,y=-20)"; null without brackets.
	public Dictionary<string, string> framePositionSubValues;
	public byte controller;
	public string cam;
	public byte fontsize;
	public string priority;
	public string alpha;
	public string translate;
	public string dof;
	public string shader;
	public string delay;
	public string frameColor;
	public string warp;

	// One slot a layer position: a null slot leaves the layer as the rows before set it.
	public SpriteData[] heroine = new SpriteData[1];
	public SpriteData[] btn = new SpriteData[1];
	public SpriteData[] ef_f = new SpriteData[3];
	public SpriteData[] ef_cg = new SpriteData[4];
	public SpriteData[] img = new SpriteData[7];
	public SpriteData[] ef_bg = new SpriteData[2];
	public SpriteData[] bg = new SpriteData[2];
	public LightData light;

	public void setData(int idx, string small_id, string page, string action_id, string link, string content, string mouth_frame, string animation,
	                    string sound, string bgm, bool vib, int u_char_no, int u_char_no2, int u_img_no,
	                    byte frame, string framePosition, byte controller, string cam, byte fontsize, string priority, string alpha, string translate, string dof, string shader,
	                    string delay, string frameColor, string warp)
	{
		this.idx = idx;
		this.small_id = small_id;
		this.page = page;
		this.action_id = action_id;
		this.link = link;
		this.content = content;
		this.mouth_frame = mouth_frame;
		this.animation = animation;
		this.sound = sound;
		this.bgm = bgm;
		this.vib = vib;
		this.u_char_no = u_char_no;
		this.u_char_no2 = u_char_no2;
		this.u_img_no = u_img_no;
		this.frame = frame;
		this.framePosition = framePosition;
		this.controller = controller;
		this.cam = cam;
		this.fontsize = fontsize;
		this.priority = priority;
		this.alpha = alpha;
		this.translate = translate;
		this.dof = dof;
		this.shader = shader;
		this.delay = delay;
		this.frameColor = frameColor;
		this.warp = warp;

		int open = string.IsNullOrEmpty(framePosition) ? -1 : framePosition.IndexOf('(');
		if (open >= 0)
		{
			framePositionSubValues = new Dictionary<string, string>();
			foreach (string pair in framePosition.Substring(open + 1).TrimEnd(')').Split(','))
			{
				string[] kv = pair.Split('=');
				if (kv.Length == 2)
					framePositionSubValues[kv[0].Trim()] = kv[1].Trim();
			}
		}
	}

	/// <summary>
	/// A sprite cell of a row: the image (or images) it names and where it stands.
	/// </summary>
	public class SpriteData
	{
		public enum SpriteType { IMG, BG, EFFECT_BG, EFFECT_CG, EFFECT_F, BTN }

		public SpriteType type;
		// The cell as the row gives it; empty when the row only moves the sprite already shown.
		public string Org;
		public string position;
		public string imgKey;
		public string Fullname;
		public string FullnameMouse;
		public string frontImgFilename;
		public string rearImgFilename;

		public void Init(string key, string pos)
		{
			Init(key, SpriteType.IMG, pos);
		}

		/// <summary>
		/// A key is "NONE" (the layer is cleared) or names its images in parts split by ':', its
		/// position among them as csLoadStoryManager.checkUsedPositionFromFormat reads it (a position
		/// cell wins): "file", "file:pos", "front:rear:pos" (an image in two layers), "I:imgKey:pos"
		/// (an image of the image table), "ch:eye:mouth:pos:x" (an animated character, 4 to 6 parts).
		/// </summary>
		public void Init(string key, SpriteType t, string pos)
		{
			type = t;
			Org = key;
			position = pos;
			if (IsNullOrEmpty() || isNone())
				return;

			string[] eles = key.Split(':');
			int posIndex = eles.Length;
			if (eles.Length > 1)
				posIndex = eles[0].Equals("I") || (eles.Length != 5 && eles.Length != 6) ? eles.Length - 1 : eles.Length - 2;
			if (string.IsNullOrEmpty(position) && posIndex < eles.Length)
				position = eles[posIndex];

			if (eles[0].Equals("I"))
			{
				imgKey = Fullname = eles[1];
			}
			else if (posIndex >= 3)
			{
				Fullname = eles[0] + "_" + eles[1];
				FullnameMouse = eles[0] + "_" + eles[2];
			}
			else if (posIndex == 2)
			{
				Fullname = frontImgFilename = eles[0];
				rearImgFilename = eles[1];
			}
			else
			{
				Fullname = eles[0];
			}

			if (dataManager != null)
				MyDebug.Log("Sprite " + Org + " -> " + Fullname + " at " + position);
		}

		public bool isNone()
		{
			return "NONE".Equals(Org);
		}

		public bool IsNullOrEmpty()
		{
			return string.IsNullOrEmpty(Org);
		}

		public static SpriteData Copy(SpriteData data)
		{
			return data == null ? null : (SpriteData)data.MemberwiseClone();
		}
	}

	// A row's lighting: the server's rows have no light column, so a row's light stays null.
	public class LightData
	{
	}
}
