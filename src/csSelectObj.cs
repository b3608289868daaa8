using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A choice row's choices: the scenario's choices whose local id is the row's action id, one
/// button each (Select1, Select2…) under the row's question, until the player picks one. The
/// pick goes to the story as its choice (the story's evSelected), which leads to the choice's
/// link. Every kind of choice row is drawn alike.
/// </summary>
public class csSelectObj : MonoBehaviour
{
	[SerializeField] private UILabel _labelContent;

	private List<SelectData> _listShow = new List<SelectData>();
	private List<GameObject> _listButton = new List<GameObject>();
	private bool _isWaitForSelect;

	public bool IsWaitForSelect
	{
		get { return _isWaitForSelect; }
	}

	public void showSelectObjs(List<SelectData> selectData, string actionId)
	{
		show(selectData, string.Empty, actionId);
	}

	public void showSelectNormalObjs(List<SelectData> selectData, string content, string actionId)
	{
		show(selectData, content, actionId);
	}

	// The THIEF season only picks its buttons' art.
	public void showSelectThiefNormalObjs(string seasonId, List<SelectData> selectData, string content, string actionId)
	{
		show(selectData, content, actionId);
	}

	public void showSelectDoubtsObjs(List<SelectData> selectData, string content, string actionId)
	{
		show(selectData, content, actionId);
	}

	public void showSelectThiefDoubtsObjs(List<SelectData> selectData, string content, string actionId)
	{
		show(selectData, content, actionId);
	}

	public void showSelectRouteObjs(List<SelectData> selectData, string content, string actionId)
	{
		show(selectData, content, actionId);
	}

	public void showSpecialSelectObjs(List<SelectData> selectData, string actionId)
	{
		show(selectData, string.Empty, actionId);
	}

	// The doubts' result has one button on, to the row the action id names.
	public void showSelectThiefDoubtResult(string sceneMasterId, string actionId)
	{
		SelectData data = new SelectData();
		data.localId = actionId;
		data.masterId = sceneMasterId;
		data.link = actionId;
		data.text = string.Empty;
		show(new List<SelectData> { data }, string.Empty, actionId);
	}

	private void show(List<SelectData> selectData, string content, string actionId)
	{
		clear();
		_labelContent.text = content;
		foreach (SelectData data in selectData)
		{
			if (data.localId == actionId)
			{
				_listShow.Add(data);
				GameObject button = new GameObject("Select" + _listShow.Count);
				button.transform.SetParent(transform, false);
				button.AddComponent<UILabel>().text = data.text;
				_listButton.Add(button);
			}
		}
		_isWaitForSelect = true;
	}

	// A tap on a choice's button: its number, from 1.
	public void OnSelect(string number)
	{
		int index = csAssistFunc.ToInt(number) - 1;
		if (!_isWaitForSelect || index < 0 || index >= _listShow.Count)
		{
			return;
		}
		SelectData data = _listShow[index];
		clear();
		csStory story = FindObjectOfType<csStory>();
		if (story != null)
		{
			story.SendMessage("evSelected", data);
		}
	}

	private void clear()
	{
		foreach (GameObject button in _listButton)
		{
			Destroy(button);
		}
		_listButton.Clear();
		_listShow.Clear();
		_labelContent.text = string.Empty;
		_isWaitForSelect = false;
	}
}
