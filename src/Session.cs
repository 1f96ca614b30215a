using System.Collections;

/// <summary>
/// A signed-in player (from the server's record) or a guest (id -1, nothing saved). Dirty once the
/// server's copy has changed, until a refresh replaces it.
/// </summary>
public class Session {
	public Person person { get; private set; }
	public GameData data { get; private set; }
	public bool isGuest { get; private set; }
	public bool dirty { get; private set; }

	public static Session CreateUserSession(Hashtable data) {
		return new Session { person = Person.Create(data), data = GameData.Create(data) };
	}

	public static Session CreateGuestSession(string name) {
		return new Session { person = new Person(-1, name, null), data = new GameData(), isGuest = true };
	}

	public void MarkDirty() {
		dirty = true;
	}
}
