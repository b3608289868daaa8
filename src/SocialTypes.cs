/// <summary>
/// The networks the game can be shared on.
/// </summary>
public enum SocialTypes
{
	Twitter,
	Facebook,
	Line,
}
