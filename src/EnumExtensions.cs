/*
 * Enum values as localisation keys: TranslationRight gives "translation_right".
 */
using System;
using System.Text;

public static class EnumExtensions
{
	public static string KeyFromEnum(this Enum value)
	{
		string name = value.ToString();
		var key = new StringBuilder();
		for(int i = 0; i < name.Length; i++)
		{
			// Puts an underscore before each capital except the first letter or one right after an
			// underscore, so Foo_Bar gives foo_bar, not foo__bar.
			if(char.IsUpper(name[i]) && i > 0 && name[i - 1] != '_')
				key.Append('_');
			key.Append(char.ToLowerInvariant(name[i]));
		}
		return key.ToString();
	}
}
