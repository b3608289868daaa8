using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The game's text and master tables, read from the XML files under Resources/XML: the strings by
/// key, the key items, the local push reminders, the tutorials, the category popup's entries, the story
/// loading pictures, the story masters (stages, scenarios, coin recommendations and popups, items, coins,
/// images, frame positions), the story text's emotion tags and the doubt actions' pictures.
/// </summary>
public class csStringManager : MonoBehaviour
{
	private const string kXML_PATH = "XML/";
	private static readonly string[] kXML_FILES = { "String", "KeyItems", "LocalPush", "TutorialMaster", "TutorialData", "CategoryPopup", "StoryLoadingImg",
		"SceMaster", "SceSubAttribute", "SetPopup", "SetPopupCoins", "Items", "Coin", "CoinRelation", "Imgs", "ScenePosition", "SceStage",
		"Emotion", "DoubtAction" };

	private Dictionary<string, string> _strings = new Dictionary<string, string>();
	private bool _isLoaded;

	public csKeyItemsParser KeyItems { get; private set; }
	public csLocalPushParser LocalPush { get; private set; }
	public csTutorialMasterParser TutorialMaster { get; private set; }
	public csTutorialDataParser TutorialData { get; private set; }
	public csCategoryPopupParser CategoryPopup { get; private set; }
	public csStoryLoadingImgParser StoryLoadingImgParser { get; private set; }
	public csSceStageParser SceStage { get; private set; }
	public csSceMasterParser SceMaster { get; private set; }
	public csSceSubAttributeParser SceSubAttribute { get; private set; }
	public csSetPopupParser SetPopup { get; private set; }
	public csItemsParser Items { get; private set; }
	public csKeyedRowsParser Coin { get; private set; }
	public csCoinRelationParser CoinRelation { get; private set; }
	public csKeyedRowsParser Imgs { get; private set; }
	public csScenePositionParser ScenePosition { get; private set; }
	public csEmotionParser Emotion { get; private set; }
	public csDoubtActionParser DoubtAction { get; private set; }

	void Awake()
	{
		foreach (Dictionary<string, string> row in ReadRows(kXML_PATH + "String"))
			_strings[row["key"]] = row["value"];

		KeyItems = new csKeyItemsParser(ReadRows(kXML_PATH + "KeyItems"));
		LocalPush = new csLocalPushParser(ReadRows(kXML_PATH + "LocalPush"));
		TutorialMaster = new csTutorialMasterParser(ReadRows(kXML_PATH + "TutorialMaster"));
		TutorialData = new csTutorialDataParser(ReadRows(kXML_PATH + "TutorialData"));
		CategoryPopup = new csCategoryPopupParser(ReadRows(kXML_PATH + "CategoryPopup"));
		StoryLoadingImgParser = new csStoryLoadingImgParser(ReadRows(kXML_PATH + "StoryLoadingImg"));
		SceStage = new csSceStageParser(ReadRows(kXML_PATH + "SceStage"));
		SceMaster = new csSceMasterParser(ReadRows(kXML_PATH + "SceMaster"));
		SceSubAttribute = new csSceSubAttributeParser(ReadRows(kXML_PATH + "SceSubAttribute"));
		SetPopup = new csSetPopupParser(ReadRows(kXML_PATH + "SetPopup"), new csSetPopupCoinsParser(ReadRows(kXML_PATH + "SetPopupCoins")));
		Items = new csItemsParser(ReadRows(kXML_PATH + "Items"));
		Coin = new csKeyedRowsParser(ReadRows(kXML_PATH + "Coin"), "coin_id");
		CoinRelation = new csCoinRelationParser(ReadRows(kXML_PATH + "CoinRelation"));
		Imgs = new csKeyedRowsParser(ReadRows(kXML_PATH + "Imgs"), "img_key");
		ScenePosition = new csScenePositionParser(ReadRows(kXML_PATH + "ScenePosition"));
		Emotion = new csEmotionParser(ReadRows(kXML_PATH + "Emotion"));
		DoubtAction = new csDoubtActionParser(ReadRows(kXML_PATH + "DoubtAction"));
		_isLoaded = true;
	}

	public bool checkLoad()
	{
		return _isLoaded;
	}

	// True when every table the game needs is there to read.
	public bool checkFile()
	{
		foreach (string file in kXML_FILES)
		{
			if (Resources.Load(kXML_PATH + file, typeof(TextAsset)) == null)
				return false;
		}
		return true;
	}

	// An unknown key gives an empty string.
	public string GetStringFromXML(string key)
	{
		string value;
		return _strings.TryGetValue(key, out value) ? value : string.Empty;
	}

	/// <summary>
	/// The records of an XML table: every element under the root, as its attributes by name. A
	/// missing file has no records.
	/// </summary>
	public static List<Dictionary<string, string>> ReadRows(string path)
	{
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if (asset == null)
			return rows;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element)
				continue;
			Dictionary<string, string> row = new Dictionary<string, string>();
			foreach (XmlAttribute attr in node.Attributes)
				row[attr.Name] = attr.Value;
			rows.Add(row);
		}
		return rows;
	}
}
