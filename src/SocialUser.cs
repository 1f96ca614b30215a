/// <summary>
/// A user as the social sign-in gives it: its id on the platform, name and picture link.
/// </summary>
public class SocialUser {
	public string id { get; private set; }
	public string name { get; private set; }
	public string pictureUrl { get; private set; }

	public SocialUser(string id, string name, string pictureUrl) {
		this.id = id;
		this.name = name;
		this.pictureUrl = pictureUrl;
	}
}
