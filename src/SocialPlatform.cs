/// <summary>
/// The social network a player signed in with; the server keeps social ids apart by platform.
/// </summary>
public enum SocialPlatform {
	Facebook
}
