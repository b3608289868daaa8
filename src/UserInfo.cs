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
	public string RegistName { get; set; }
	public string FirstName { get; set; }
	public string LastName { get; set; }
}
