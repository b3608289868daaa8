using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the StoryResult scene is given: which result it shows, and that result's data for the
/// variant (DetectData, MoneyData, ThiefData).
/// </summary>
public class csStoryResultSwapData : csSceneSwapData
{
	// A stage's result in the detective variants: the stage, the points and level gained, the stages
	// it opened, the HP a retry costs and the coin recommended after it.
	public class Detect
	{
		public string StageId { get; private set; }
		public string ReinvestigationStageId { get; private set; }
		public string LiarStageId { get; private set; }
		public int AddPoint { get; private set; }
		public int Point { get; private set; }
		public int AddLevel { get; private set; }
		public int Level { get; private set; }
		public List<ResultStageData> LiberationStages { get; private set; }
		public int ConsumedReturnHP { get; private set; }
		public bool IsPossibleRetry { get; private set; }
		public csRecommandCoinDetectInfo RecommandCoin { get; private set; }

		public void setReinvestigationStageId(string stageId)
		{
			ReinvestigationStageId = stageId;
		}

		public void setLiartStageId(string stageId)
		{
			LiarStageId = stageId;
		}

		public void setResultData(string stageId, int addPoint, int point, int addLevel, int level, List<ResultStageData> liberationStages,
			int consumedReturnHP, bool isPossibleRetry, csRecommandCoinDetectInfo recommandCoin)
		{
			StageId = stageId;
			AddPoint = addPoint;
			Point = point;
			AddLevel = addLevel;
			Level = level;
			LiberationStages = liberationStages;
			ConsumedReturnHP = consumedReturnHP;
			IsPossibleRetry = isPossibleRetry;
			RecommandCoin = recommandCoin;
		}
	}

	// The end of a MONEY route: its end animation, the advice text and picture with their places,
	// the clear item, the last ending, and (ClearInfoData) what the map shows of the clear.
	public class Money
	{
		public class ClearInfo
		{
			public string MapText { get; private set; }
			public Vector2 MapTextPos { get; private set; }
			public string MapImage { get; private set; }
			public Vector2 MapImagePos { get; private set; }
			public string MapPopupText { get; private set; }
			public string MapAniFile { get; private set; }
			public string MapAni { get; private set; }
			public string MapAniSE { get; private set; }

			public void setData(string mapText, int mapTextX, int mapTextY, string mapImage, int mapImageX, int mapImageY,
				string mapPopupText, string mapAniFile, string mapAni, string mapAniSE)
			{
				MapText = mapText;
				MapTextPos = new Vector2(mapTextX, mapTextY);
				MapImage = mapImage;
				MapImagePos = new Vector2(mapImageX, mapImageY);
				MapPopupText = mapPopupText;
				MapAniFile = mapAniFile;
				MapAni = mapAni;
				MapAniSE = mapAniSE;
			}
		}

		public string SceMasterId { get; private set; }
		public csStoryDatasMoney.EndType EndType { get; private set; }
		public string EndAniFile { get; private set; }
		public string EndAni { get; private set; }
		public string EndAniSE { get; private set; }
		public string EndText { get; private set; }
		public Vector2 EndTextPos { get; private set; }
		public string Image { get; private set; }
		public Vector2 ImagePos { get; private set; }
		public string AdviceBg { get; private set; }
		public bool IsClear { get; private set; }
		public bool IsGetClearItem { get; private set; }
		public string ClearItemTitle { get; private set; }
		public string ClearItemMessage { get; private set; }
		public string LastEndFile { get; private set; }
		public string LastEndAni { get; private set; }
		public ClearInfo ClearInfoData { get; private set; }

		public Money()
		{
			ClearInfoData = new ClearInfo();
		}

		// isClear is the server's clear_flag: "Y" when the route is cleared.
		public void setData(string sceMasterId, csStoryDatasMoney.EndType endType, string endAniFile, string endAni, string endAniSE,
			string endText, int endTextX, int endTextY, string image, int imageX, int imageY, string adviceBg, string isClear,
			bool isGetClearItem, string clearItemTitle, string clearItemMessage, string lastEndFile, string lastEndAni)
		{
			SceMasterId = sceMasterId;
			EndType = endType;
			EndAniFile = endAniFile;
			EndAni = endAni;
			EndAniSE = endAniSE;
			EndText = endText;
			EndTextPos = new Vector2(endTextX, endTextY);
			Image = image;
			ImagePos = new Vector2(imageX, imageY);
			AdviceBg = adviceBg;
			IsClear = isClear == "Y";
			IsGetClearItem = isGetClearItem;
			ClearItemTitle = clearItemTitle;
			ClearItemMessage = clearItemMessage;
			LastEndFile = lastEndFile;
			LastEndAni = lastEndAni;
		}
	}

	// The end of a THIEF season: each doubt's result with the free coins it earned, the side stories
	// it opened, the clear count, the mission indexes, and whether it is the first result or the last story.
	public class Thief
	{
		private List<string[]> _doubtResults = new List<string[]>();
		private List<string> _openSSMasterIds = new List<string>();

		// Each: the doubt result ("D", "N" or "F") and the free coins it earned.
		public List<string[]> DoubtResults { get { return _doubtResults; } }
		public List<string> OpenSSMasterIds { get { return _openSSMasterIds; } }
		public bool IsFirstResult { get; private set; }
		public int ClearCount { get; private set; }
		public string MissionReviewIdx { get; private set; }
		public string MissionSnsIdx { get; private set; }
		public bool IsLastStory { get; private set; }

		public void addDoubtResultData(string doubtResult, string addFreeCoin)
		{
			_doubtResults.Add(new string[] { doubtResult, addFreeCoin });
		}

		public void addOpenSSMasterId(string stageId)
		{
			_openSSMasterIds.Add(stageId);
		}

		public void setIsFirstResult(bool isFirstResult)
		{
			IsFirstResult = isFirstResult;
		}

		public void setSeasonEndData(int clearCount)
		{
			ClearCount = clearCount;
		}

		public void setMissionData(string reviewIdx, string snsIdx)
		{
			MissionReviewIdx = reviewIdx;
			MissionSnsIdx = snsIdx;
		}

		public void setLastStory(bool isLastStory)
		{
			IsLastStory = isLastStory;
		}
	}

	public csStoryResult.StoryResultType ResultType { get; private set; }
	public Detect DetectData { get; private set; }
	public Money MoneyData { get; private set; }
	public Thief ThiefData { get; private set; }

	public csStoryResultSwapData(csGameManager.SceneState prevScene, byte initType, byte prevInitType, csStoryResult.StoryResultType resultType)
		: base(prevScene, initType, prevInitType)
	{
		ResultType = resultType;
		DetectData = new Detect();
		MoneyData = new Money();
		ThiefData = new Thief();
	}
}
