/*
 * Re-indents a JSON-like string by walking it one character at a time while tracking whether it is
 * inside a quoted string and how deep the brackets go. Outside strings it drops whitespace, breaks
 * lines after commas and brackets, and puts spaces around colons.
 */
using System;
using System.Text;

namespace NorvaDex.Json
{
    internal static class Formatter
    {
        /// <summary>
        /// This field is public and shared, so changing it affects every later call.
        /// </summary>
        public static string Indent = "    ";

        public static void AppendIndent(StringBuilder sb, int count) {
			for(; count > 0; --count)
			{
				sb.Append(Formatter.Indent);
			}
		}
		/// <summary>
		/// Counts the backslashes just before index, and an odd count means escaped. For example,
		/// two backslashes before a quote leave it unescaped.
		/// </summary>
		public static bool IsEscaped(StringBuilder sb, int index) {
			bool result = false;
			while (index > 0 && sb[--index] == '\\')
			{
				result = !result;
			}
			return result;
		}
		/// <summary>
		/// For example, {"a":1} becomes an opening brace, then a line with four spaces and "a" : 1,
		/// then a closing brace on its own line. A null input throws.
		/// </summary>
		public static string PrettyPrint(string input) {
			StringBuilder stringBuilder = new StringBuilder(input.Length * 2);
			char? quote = null;
			int depth = 0;
			for (int i = 0; i < input.Length; i++)
			{
				char ch = input[i];
				switch (ch)
				{
				case '"':
				case '\'':
					stringBuilder.Append(ch);
					if (quote == null)
					{
						quote = ch;
					}
					else
					{
						// Only the opening kind of quote closes the string. It was just appended, so
						// this checks the backslashes before it.
						if (ch == quote && !Formatter.IsEscaped(stringBuilder, stringBuilder.Length - 1))
						{
							quote = null;
						}
					}
					break;
				case ',':
					stringBuilder.Append(ch);
					if (quote == null)
					{
						stringBuilder.AppendLine();
						Formatter.AppendIndent(stringBuilder, depth);
					}
					break;
				case '[':
				case '{':
					stringBuilder.Append(ch);
					if (quote == null)
					{
						stringBuilder.AppendLine();
						Formatter.AppendIndent(stringBuilder, ++depth);
					}
					break;
				case ']':
				case '}':
					if (quote == null)
					{
						stringBuilder.AppendLine();
						// An extra closing bracket makes depth negative. AppendIndent then writes no
						// indent.
						Formatter.AppendIndent(stringBuilder, --depth);
					}
					stringBuilder.Append(ch);
					break;
				case ':':
					if (quote == null)
					{
						stringBuilder.Append(" : ");
					}
					else
					{
						stringBuilder.Append(ch);
					}
					break;
				default:
					if (quote != null || !Char.IsWhiteSpace(ch))
					{
						stringBuilder.Append(ch);
					}
					break;
				}
			}
			return stringBuilder.ToString();
		}
    }
}
