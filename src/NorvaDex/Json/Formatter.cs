using System;
using System.Text;

namespace NorvaDex.Json
{
    internal static class Formatter
    {
        public static string Indent = "    ";

        public static void AppendIndent(StringBuilder sb, int count) {
			for(; count > 0; --count)
			{
				sb.Append(Formatter.Indent);
			}
		}
		/// <summary>
		/// Counts the backslashes just before index. An odd count means escaped: one backslash
		/// escapes, two do not.
		/// </summary>
		public static bool IsEscaped(StringBuilder sb, int index) {
			bool result = false;
			while (index > 0 && sb[--index] == '\\')
			{
				result = !result;
			}
			return result;
		}
		public static string PrettyPrint(string input) {
			StringBuilder stringBuilder = new StringBuilder(input.Length * 2);
			// Holds the opening quote while inside a string and is null outside. Structure
			// characters are formatted only when it is null.
			char? c = null;
			int num = 0;
			for (int i = 0; i < input.Length; i++)
			{
				char c2 = input[i];
				switch (c2)
				{
				case '"':
				case '\'':
					stringBuilder.Append(c2);
					if (c == null)
					{
						c = c2;
					}
					else
					{
						// Only the opening kind of quote closes the string. It was just appended, so
						// this checks the backslashes before it.
						if (c2 == c && !Formatter.IsEscaped(stringBuilder, stringBuilder.Length - 1))
						{
							c = null;
						}
					}
					break;
				case ',':
					stringBuilder.Append(c2);
					if (c == null)
					{
						stringBuilder.AppendLine();
						Formatter.AppendIndent(stringBuilder, num);
					}
					break;
				case '[':
				case '{':
					stringBuilder.Append(c2);
					if (c == null)
					{
						stringBuilder.AppendLine();
						Formatter.AppendIndent(stringBuilder, ++num);
					}
					break;
				case ']':
				case '}':
					if (c == null)
					{
						stringBuilder.AppendLine();
						// An extra closing bracket makes num negative. AppendIndent then writes no
						// indent.
						Formatter.AppendIndent(stringBuilder, --num);
					}
					stringBuilder.Append(c2);
					break;
				case ':':
					if (c == null)
					{
						stringBuilder.Append(" : ");
					}
					else
					{
						stringBuilder.Append(c2);
					}
					break;
				default:
					// Whitespace outside strings is dropped, so any existing layout is replaced.
					if (c != null || !Char.IsWhiteSpace(c2))
					{
						stringBuilder.Append(c2);
					}
					break;
				}
			}
			return stringBuilder.ToString();
		}
    }
}
