/// <summary>
/// Who the player is: the saved login, the device key, and what the server knows of them.
/// </summary>
public class UserInfo
{
	public string UserID { get; set; }
	public string NickName { get; set; }
	public string LoginPW { get; set; }
	public string Uuid { get; set; }
	public string Age { get; set; }
	public int PayPossibleLimit { get; set; }
	// "N" until the player has registered a name (the server's status tells it after login).
	public string RegistName { get; set; } = "N";
	public string FirstName { get; set; }
	public string LastName { get; set; }
	// A new player's first play (the tutorial and first-time screens) until it is over.
	public bool IsFirstTimePlay { get; set; } = true;
}
