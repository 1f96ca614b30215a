using System.Collections;

using UnityEngine;

/// <summary>
/// A player as the server knows it. Two Person objects are equal when they name the same player.
/// </summary>
public class Person {
	private Texture2D _picture;

	public int id { get; private set; }
	public string name { get; private set; }
	public string pictureUrl { get; private set; }

	/// <summary>
	/// Pictures are art: a blank placeholder named after the picture link.
	/// </summary>
	public Texture2D picture {
		get {
			if(_picture == null) _picture = new Texture2D(1, 1) { name = pictureUrl ?? string.Empty };
			return _picture;
		}
	}

	public Person(int id, string name, string pictureUrl) {
		this.id = id;
		this.name = name;
		this.pictureUrl = pictureUrl;
	}

	public static Person Create(Hashtable data) {
		return new Person((int)(double)data["id"], (string)data["name"], data["picture"] as string);
	}

	public static bool operator ==(Person a, Person b) {
		if(ReferenceEquals(a, b)) return true;
		if(ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
		return a.id == b.id && a.name == b.name;
	}

	public static bool operator !=(Person a, Person b) {
		return !(a == b);
	}

	public override bool Equals(object obj) {
		return this == obj as Person;
	}

	public override int GetHashCode() {
		return id;
	}
}
