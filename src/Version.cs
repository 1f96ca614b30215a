/*
 * Four-part version number built from ints or a parsed string, with component-wise equality and
 * ordering. Ordering compares major first and moves to each later part only while the earlier
 * parts are equal. The comparison operators delegate to these methods.
 */
using System;

public struct Version {
	public readonly int major, minor, build, revision;
	
	/// <summary>
	/// Splits on '.', ',' or 'f' and parses each piece, so "5.3.4f1" gives 5, 3, 4, 1. int.Parse
	/// throws on an empty or non-numeric piece, such as the one from "5..1".
	/// </summary>
	public Version(string versionString) : this( Array.ConvertAll(versionString.Split(separators), (string str ) => {
		return int.Parse( str ); } ) ) {}

	/// <summary>
	/// Missing trailing parts become 0 and parts beyond four are ignored, so an empty array yields
	/// 0.0.0.0.
	/// </summary>
	public Version(params int[] version) {
		int len = version.Length;
		major = len >= 1 ? version[0] : 0;
		minor = len >= 2 ? version[1] : 0;
		build = len >= 3 ? version[2] : 0;
		revision = len >= 4 ? version[3] : 0;
	}
	
	static char[] separators = new char[] { '.', ',', 'f' };
	
	public bool NewerThan(int major) {
		return this.major > major;
	}
	
	public bool NewerThan(int major, int minor) {
		// E.g. 2.5 against (2, 3): major 2 is not greater, but the majors match and 5 > 3, so the
		// result is true.
		return NewerThan( major ) || Equals( major ) && this.minor > minor;
	}
	
	public bool NewerThan(int major, int minor, int build) {
		return NewerThan( major, minor ) || Equals( major, minor ) && this.build > build;
	}
	
	public bool NewerThan(int major, int minor, int build, int revision) {
		return NewerThan( major, minor, build ) || Equals( major, minor, build ) && this.revision > revision;
	}
	
	public bool NewerThan( Version v ) {
		return NewerThan( v.major, v.minor, v.build, v.revision );
	}
	
	public bool OlderThan(int major) {
		return this.major < major;
	}
	
	public bool OlderThan(int major, int minor) {
		return OlderThan( major ) || Equals( major ) && this.minor < minor;
	}
	
	public bool OlderThan(int major, int minor, int build) {
		return OlderThan( major, minor ) || Equals( major, minor ) && this.build < build;
	}
	
	public bool OlderThan(int major, int minor, int build, int revision) {
		return OlderThan( major, minor, build ) || Equals( major, minor, build ) && this.revision < revision;
	}
	
	public bool OlderThan( Version v ) {
		return OlderThan( v.major, v.minor, v.build, v.revision );
	}
	
	public bool Equals(int major) {
		return this.major == major;
	}
	
	public bool Equals(int major, int minor) {
		return Equals( major ) && this.minor == minor;
	}
	
	public bool Equals(int major, int minor, int build) {
		return Equals( major, minor ) && this.build == build;
	}
	
	public bool Equals(int major, int minor, int build, int revision) {
		return Equals( major, minor, build ) && this.revision == revision;
	}
	
	public bool Equals( Version v ) {
		return major == v.major && minor == v.minor && build == v.build && revision == v.revision;
	}
	
	public override bool Equals(object obj) {
		return obj is Version && Equals( (Version)obj );
	}
	
	/// <summary>
	/// XOR of the parts does not depend on their order, so 1.2 and 2.1 hash alike; Equals still
	/// tells them apart.
	/// </summary>
	public override int GetHashCode() {
		return typeof(Version).GetHashCode() ^ major ^ minor ^ build ^ revision;
	}
	
	public override string ToString() {
		return string.Format ("Version ({0}.{1}.{2}.{3})", major, minor, build, revision );
	}
	
	public static bool operator == (Version a, Version b) {
		if( object.ReferenceEquals (a, b) ) return true;
		if( (object)a == null || (object)b == null ) return false;
		return a.Equals( b );
	}

	public static bool operator != (Version a, Version b) {
		return !(a == b);
	}
	
	public static bool operator < (Version a, Version b ) {
		return a.OlderThan( b );
	}

	public static bool operator <= (Version a, Version b ) {
		// Built from < and ==, so equal versions pass.
		return a < b || a == b;
	}

	public static bool operator > (Version a, Version b ) {
		return a.NewerThan( b );
	}

	public static bool operator >= (Version a, Version b ) {
		return a > b || a == b;
	}
}
