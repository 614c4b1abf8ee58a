// Stand-in application server: the work list constraint text the client sends (built by its QueryContentData and
// finder controls), evaluated on one study's attributes. Grammar: OR of ANDs of (expression), NOT, and comparisons
// "class.attribute OP value" with OP one of = != <> < > <= >= LIKE, NOT LIKE, IS NULL, IS NOT NULL, and IN (values). Values compare
// without regard to case (but the status letter), numbers as numbers; LIKE takes % and _ as wildcards. Dates (YYYYMMDD) compare as
// text; "=" a date value of the client's date criteria (DATE^, RANGE^, LAST^, OLDER^, LASTnDAYS) is met by the dates it takes in.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace AppServer
{
	public class Criteria
	{
		private readonly List<string> tokens = new List<string>();
		private int position;
		private Func<string, string> attribute;

		public Criteria(string text)
		{
			var token = new Regex("\\s*(\"(?:[^\"]|\"\")*\"|<=|>=|<>|!=|[()=<>]|[^\\s()=<>!\"]+)");
			int index = 0;
			text = text ?? "";
			while (index < text.Length)
			{
				Match match = token.Match(text, index);
				if (!match.Success || match.Index != index)
				{
					if (text.Substring(index).Trim().Length == 0)
						break;
					throw new FormatException("Cannot read the constraint at: " + text.Substring(index));
				}
				tokens.Add(match.Groups[1].Value);
				index += match.Length;
			}
		}

		/// <summary>
		/// True when the study, whose attributes the function gives by "class.attribute" (null when it has none),
		/// meets the constraint; an empty constraint is met by every study.
		/// </summary>
		public bool IsMetBy(Func<string, string> attributeOf)
		{
			if (tokens.Count == 0)
				return true;
			attribute = attributeOf;
			position = 0;
			bool result = Or();
			if (position != tokens.Count)
				throw new FormatException("Unexpected " + tokens[position]);
			return result;
		}

		private string Peek()
		{
			return position < tokens.Count ? tokens[position] : null;
		}

		private bool Is(string word)
		{
			return string.Equals(Peek(), word, StringComparison.OrdinalIgnoreCase);
		}

		private string Next()
		{
			return tokens[position++];
		}

		private bool Or()
		{
			bool result = And();
			while (Is("OR"))
			{
				Next();
				result |= And();
			}
			return result;
		}

		private bool And()
		{
			bool result = Factor();
			while (Is("AND"))
			{
				Next();
				result &= Factor();
			}
			return result;
		}

		private bool Factor()
		{
			if (Is("("))
			{
				Next();
				bool result = Or();
				Next();
				return result;
			}
			if (Is("NOT"))
			{
				Next();
				return !Factor();
			}
			string name = Next();
			string value = attribute(name);
			if (Is("IS"))
			{
				Next();
				bool not = Is("NOT");
				if (not)
					Next();
				Next();
				return string.IsNullOrEmpty(value) != not;
			}
			bool negate = false;
			if (Is("NOT"))
			{
				Next();
				negate = true;
			}
			string op = Next().ToUpperInvariant();
			if (op == "IN")
			{
				// "class.attribute IN (value, value...)": met when the attribute is one of the values.
				var values = new List<string>();
				for (Next(); !Is(")"); )
				{
					string item = Next();
					if (item != ",")
						values.Add(Unquote(item));
				}
				Next();
				return values.Exists(v => string.Equals(v, value ?? "", StringComparison.OrdinalIgnoreCase)) != negate;
			}
			string operand = Unquote(Next());
			value = value ?? "";
			// The study status is a letter whose case carries meaning (d: dictation started, D: dictated); numbers (an age in
			// days) compare as numbers.
			long number, other;
			int compare = long.TryParse(value, out number) && long.TryParse(operand, out other) ? number.CompareTo(other)
				: string.Compare(value, operand, name == "study.status" ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
			bool met;
			string from, to;
			if (op == "=" && DateValue(operand, out from, out to))
				return (string.CompareOrdinal(value, from) >= 0 && string.CompareOrdinal(value, to) <= 0) != negate;
			switch (op)
			{
				case "=": met = compare == 0; break;
				case "!=":
				case "<>": met = compare != 0; break;
				case "<": met = compare < 0; break;
				case ">": met = compare > 0; break;
				case "<=": met = compare <= 0; break;
				case ">=": met = compare >= 0; break;
				case "LIKE": met = Like(value, operand); break;
				default: throw new FormatException("Unknown operator " + op);
			}
			return met != negate;
		}

		/// <summary>
		/// The date values of the client's date criteria (ConstraintUtilities, the finder): DATE^YYYYMMDD, DATE^TODAY,
		/// DATE^YESTERDAY, RANGE^from^to (either end first: an age range gives the later date first), LAST^n^UNIT (from n
		/// units ago to today), OLDER^n^UNIT (before n units ago), UNIT one of HOURS (by the day they fall on), DAYS, WEEKS,
		/// MONTHS, YEARS, and LASTnDAYS (the QC order search), as the first and last day (YYYYMMDD) they take in.
		/// </summary>
		private static bool DateValue(string operand, out string from, out string to)
		{
			string[] parts = Regex.Replace(operand, "^LAST([0-9]+)DAYS$", "LAST^$1^DAYS").Split('^');
			DateTime today = DateTime.Today;
			from = to = parts.Length > 1 ? parts[1] : null;
			switch (parts.Length > 1 ? parts[0] : "")
			{
				case "DATE":
					if (from == "TODAY" || from == "YESTERDAY")
						from = to = today.AddDays(from == "TODAY" ? 0 : -1).ToString("yyyyMMdd");
					return true;
				case "RANGE":
					to = parts[2];
					if (string.CompareOrdinal(from, to) > 0)
					{
						from = to;
						to = parts[1];
					}
					return true;
				case "LAST":
				case "OLDER":
					int count = int.Parse(parts[1]);
					DateTime ago = parts[2] == "HOURS" ? DateTime.Now.AddHours(-count).Date : parts[2] == "YEARS" ? today.AddYears(-count) : parts[2] == "MONTHS" ? today.AddMonths(-count) : today.AddDays(parts[2] == "WEEKS" ? -7 * count : -count);
					from = parts[0] == "LAST" ? ago.ToString("yyyyMMdd") : "0";
					to = (parts[0] == "LAST" ? today : ago.AddDays(-1)).ToString("yyyyMMdd");
					return true;
			}
			return false;
		}

		private static string Unquote(string token)
		{
			return token.StartsWith("\"") ? token.Substring(1, token.Length - 2).Replace("\"\"", "\"") : token;
		}

		private static bool Like(string value, string pattern)
		{
			var regex = new StringBuilder("^");
			foreach (char c in pattern)
				regex.Append(c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()));
			return Regex.IsMatch(value, regex.Append("$").ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}
	}
}
