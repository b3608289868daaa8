/*
 * Registers the player's name. Awake sets the prompt text, and OnDecide trims both fields and
 * posts them as a MyRegistName request. receiveData then stores the server's registered, first and
 * last names on the shared user info and fires evNameEntered.
 */
using UnityEngine;

/// <summary>
/// The name scene: the player enters a first and last name, the server registers them, and
/// evNameEntered tells the page that opened it.
/// </summary>
public class csName : csFullSCComponentBase
{
	public delegate void NameEntered();

	public NameEntered evNameEntered;

	[SerializeField] private UILabel _labelMessage;
	[SerializeField] private UIInput _inputFirstName;
	[SerializeField] private UIInput _inputLastName;

	protected override void Awake()
	{
		base.Awake();
		_labelMessage.text = csGameManager.GetString("REGIST_NAME");
	}

	public void OnDecide()
	{
		string firstName = _inputFirstName.value.Trim();
		string lastName = _inputLastName.value.Trim();
		// Both names are required, and an empty or all-space field sends nothing and shows no
		// message.
		if (firstName.Length == 0 || lastName.Length == 0)
			return;

		string[] param = { "first_name", firstName, "last_name", lastName };
		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.MyRegistName, gameObject, receiveData);
	}

	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		JSONObject jso = new JSONObject(jsonStr);
		// On a failed result check nothing is stored and evNameEntered does not fire.
		if (!jsoUtil.jsoResultCheck(jso))
			return false;

		UserInfo user = GM.GameInfo.UserInfo;
		// The stored names come from the server's reply, not from the typed text.
		user.RegistName = jsoUtil.jsoStringRead(jso, "res_data", "regist_name");
		user.FirstName = jsoUtil.jsoStringRead(jso, "res_data", "first_name");
		user.LastName = jsoUtil.jsoStringRead(jso, "res_data", "last_name");

		if (evNameEntered != null)
			evNameEntered();
		return true;
	}
}
