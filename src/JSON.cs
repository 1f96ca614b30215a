/*
 * A recursive-descent JSON reader and a recursive writer. JsonDecode passes one index by ref
 * through ParseValue, which looks at the first non-space character and hands off to the object,
 * array, string, number or literal parser. Any failure throws the private ParseError, which only
 * JsonDecode catches; it then records the index reached. The error state lives in static fields,
 * so GetLastErrorSnippet always describes the latest JsonDecode call. JsonEncode writes a value
 * and its children into one StringBuilder.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

// Decodes objects to Hashtable, arrays to ArrayList, numbers to double; a parse error gives null
// and keeps its position for GetLastErrorSnippet.
public static class JSON
{
	/// <summary>
	/// Kept so that GetLastErrorSnippet can cut its text from the input last decoded.
	/// </summary>
	static string lastInput = string.Empty;
	/// <summary>
	/// -1 means the last decode succeeded or that none has run yet.
	/// </summary>
	static int lastErrorIndex = -1;

	/// <summary>
	/// Carries no message; the error position is held in the ref index.
	/// </summary>
	class ParseError : Exception {}

	public static object JsonDecode( string json )
	{
		// A null input is treated as empty, so it fails at index 0 and returns null.
		lastInput = json ?? string.Empty;
		lastErrorIndex = -1;
		int index = 0;
		try
		{
			object value = ParseValue( lastInput, ref index );
			SkipWhitespace( lastInput, ref index );
			// Text after the first value fails the whole decode; for example "1 2" fails at index
			// 2.
			if( index < lastInput.Length ) throw new ParseError();
			return value;
		}
		catch( ParseError )
		{
			// Where a parser rewinds before throwing, this points at the start of the bad number
			// or at the bad escape letter.
			lastErrorIndex = index;
			return null;
		}
	}

	public static string GetLastErrorSnippet()
	{
		if( lastErrorIndex < 0 ) return string.Empty;
		// A window of up to 20 characters on each side; an error at 5 in a 100-character input
		// gives characters 0 to 24.
		int start = System.Math.Max( 0, lastErrorIndex - 20 );
		int end = System.Math.Min( lastInput.Length, lastErrorIndex + 20 );
		return string.Format( "at {0}: {1}", lastErrorIndex, lastInput.Substring( start, end - start ) );
	}

	public static string JsonEncode( object value )
	{
		var sb = new StringBuilder();
		Encode( value, sb );
		return sb.ToString();
	}

	static void SkipWhitespace( string s, ref int i )
	{
		while( i < s.Length && char.IsWhiteSpace( s[i] ) ) i++;
	}

	/// <summary>
	/// Skips whitespace first, and throws at the end of input as well as on a wrong character.
	/// </summary>
	static void Expect( string s, ref int i, char c )
	{
		SkipWhitespace( s, ref i );
		if( i >= s.Length || s[i] != c ) throw new ParseError();
		i++;
	}

	static object ParseValue( string s, ref int i )
	{
		SkipWhitespace( s, ref i );
		if( i >= s.Length ) throw new ParseError();

		char c = s[i];
		if( c == '{' ) return ParseObject( s, ref i );
		if( c == '[' ) return ParseArray( s, ref i );
		if( c == '"' ) return ParseString( s, ref i );
		// A leading '+' or '.' is not a number start here and ends in ParseError.
		if( c == '-' || char.IsDigit( c ) ) return ParseNumber( s, ref i );
		// Literals are matched by their letters alone; the caller's next separator check rejects
		// input such as "truex".
		if( string.CompareOrdinal( s, i, "true", 0, 4 ) == 0 ) { i += 4; return true; }
		if( string.CompareOrdinal( s, i, "false", 0, 5 ) == 0 ) { i += 5; return false; }
		if( string.CompareOrdinal( s, i, "null", 0, 4 ) == 0 ) { i += 4; return null; }
		throw new ParseError();
	}

	static Hashtable ParseObject( string s, ref int i )
	{
		var table = new Hashtable();
		i++;
		SkipWhitespace( s, ref i );
		if( i < s.Length && s[i] == '}' ) { i++; return table; }

		while( true )
		{
			SkipWhitespace( s, ref i );
			// Keys must be quoted strings.
			if( i >= s.Length || s[i] != '"' ) throw new ParseError();
			string key = ParseString( s, ref i );
			Expect( s, ref i, ':' );
			// A repeated key overwrites the earlier value.
			table[key] = ParseValue( s, ref i );

			SkipWhitespace( s, ref i );
			// After a comma the next key is required, so a trailing comma before '}' fails; the
			// same holds for ']' in ParseArray.
			if( i < s.Length && s[i] == ',' ) { i++; continue; }
			Expect( s, ref i, '}' );
			return table;
		}
	}

	static ArrayList ParseArray( string s, ref int i )
	{
		var list = new ArrayList();
		i++;
		SkipWhitespace( s, ref i );
		if( i < s.Length && s[i] == ']' ) { i++; return list; }

		while( true )
		{
			list.Add( ParseValue( s, ref i ) );
			SkipWhitespace( s, ref i );
			if( i < s.Length && s[i] == ',' ) { i++; continue; }
			Expect( s, ref i, ']' );
			return list;
		}
	}

	static string ParseString( string s, ref int i )
	{
		var sb = new StringBuilder();
		i++;
		while( i < s.Length )
		{
			char c = s[i++];
			if( c == '"' ) return sb.ToString();
			if( c != '\\' ) { sb.Append( c ); continue; }
			// A backslash at the end of input leaves the loop and fails as an unterminated string.
			if( i >= s.Length ) break;

			char e = s[i++];
			switch( e )
			{
				case '"':
				case '\\':
				case '/':	sb.Append( e ); break;
				case 'b':	sb.Append( '\b' ); break;
				case 'f':	sb.Append( '\f' ); break;
				case 'n':	sb.Append( '\n' ); break;
				case 'r':	sb.Append( '\r' ); break;
				case 't':	sb.Append( '\t' ); break;
				case 'u':
					int code;
					if( i + 4 > s.Length || !int.TryParse( s.Substring( i, 4 ), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code ) )
						throw new ParseError();
					sb.Append( (char)code );
					i += 4;
					break;
				default:	i--; throw new ParseError();
			}
		}
		// Reached when the input ends before the closing quote.
		throw new ParseError();
	}

	static double ParseNumber( string s, ref int i )
	{
		int start = i;
		while( i < s.Length && "+-.eE0123456789".IndexOf( s[i] ) >= 0 ) i++;
		double d;
		if( !double.TryParse( s.Substring( start, i - start ), NumberStyles.Float, CultureInfo.InvariantCulture, out d ) )
		{
			i = start;
			throw new ParseError();
		}
		return d;
	}

	static void Encode( object value, StringBuilder sb )
	{
		// The order of checks matters: strings and chars come before IDictionary and IList, and a
		// value that matches nothing is written as its quoted ToString.
		if( value == null ) sb.Append( "null" );
		else if( value is string || value is char ) EncodeString( value.ToString(), sb );
		else if( value is bool ) sb.Append( (bool)value ? "true" : "false" );
		else if( value is IDictionary )
		{
			sb.Append( '{' );
			bool first = true;
			foreach( DictionaryEntry e in (IDictionary)value )
			{
				if( !first ) sb.Append( ',' );
				first = false;
				// Keys are written through ToString, so a non-string key comes out as a JSON
				// string.
				EncodeString( e.Key.ToString(), sb );
				sb.Append( ':' );
				Encode( e.Value, sb );
			}
			sb.Append( '}' );
		}
		else if( value is IList )
		{
			sb.Append( '[' );
			bool first = true;
			foreach( object o in (IList)value )
			{
				if( !first ) sb.Append( ',' );
				first = false;
				Encode( o, sb );
			}
			sb.Append( ']' );
		}
		else if( value.GetType().IsPrimitive || value is decimal ) sb.Append( Convert.ToString( value, CultureInfo.InvariantCulture ) );
		else EncodeString( value.ToString(), sb );
	}

	static void EncodeString( string s, StringBuilder sb )
	{
		sb.Append( '"' );
		foreach( char c in s )
		{
			switch( c )
			{
				case '"':	sb.Append( "\\\"" ); break;
				case '\\':	sb.Append( "\\\\" ); break;
				case '\b':	sb.Append( "\\b" ); break;
				case '\f':	sb.Append( "\\f" ); break;
				case '\n':	sb.Append( "\\n" ); break;
				case '\r':	sb.Append( "\\r" ); break;
				case '\t':	sb.Append( "\\t" ); break;
				default:
					if( c < ' ' ) sb.AppendFormat( "\\u{0:x4}", (int)c );
					else sb.Append( c );
					break;
			}
		}
		sb.Append( '"' );
	}
}
