// Stand-in for the in-house SOA framework's persistence layer (SOA.Persistent): adapts the
// services' Oracle SQL text to SQLite and registers the Oracle functions SQLite lacks, only as
// far as SlabHandle's SQL needs. It is not the framework itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SOA.Persistent
{
    /// <summary>
    /// Rewrites Oracle SQL (schema TELMEREX) so that SQLite runs it:
    /// full-width parentheses, schema prefixes, ROWNUM, SYSDATE, MINUS, decimal division and
    /// Oracle's NULL-as-empty-text rule for <c>||</c>. Dates are day numbers: days (with
    /// fraction) since 1970-01-01 00:00 local time.
    /// </summary>
    internal static class OracleDialect
    {
        private const char LitOpen = '\uE000';
        private const char LitClose = '\uE001';
        private const RegexOptions Opt = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

        private static readonly Regex SchemaPrefix = new Regex(@"\b(TELMEREX|wmsys)\s*\.\s*", Opt);
        // "( ... ) alias WHERE ROWNUM = 1": the derived table gets LIMIT 1 after its ORDER BY.
        private static readonly Regex RownumFirstRow = new Regex(@"\)(\s*[A-Za-z_]\w*\s+)WHERE\s+ROWNUM\s*=\s*1\b", Opt);
        // ROWNUM standing alone as a select item keeps its name.
        private static readonly Regex RownumItem = new Regex(@"(?<=(,|\bSELECT\b)\s*)\bROWNUM\b(?=\s*(,|\bFROM\b))", Opt);
        private static readonly Regex RownumValue = new Regex(@"(?<!\bAS\s+)\bROWNUM\b", Opt);
        private static readonly Regex Sysdate = new Regex(@"\bSYSDATE\b(?!\s*\()", Opt);
        private static readonly Regex Minus = new Regex(@"\bMINUS\b", Opt);
        // Oracle divides numbers exactly; SQLite divides two integers as integers.
        private static readonly Regex Division = new Regex(@"(?<![*/])/(?![*/])");
        // Oracle takes "x IN 'a'" without parentheses; SQLite would read 'a' as a table name.
        private static readonly Regex InSingleLiteral = new Regex(@"\bIN\s+(\uE000\d+\uE001)", Opt);
        private static readonly Regex Placeholder = new Regex("\uE000(\\d+)\uE001");

        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "IN", "IS", "NULL", "LIKE", "CASE", "WHEN",
            "THEN", "ELSE", "END", "AS", "ON", "BY", "EXISTS", "BETWEEN", "DISTINCT", "UNION", "ALL",
            "EXCEPT", "INTERSECT", "HAVING", "GROUP", "ORDER", "JOIN", "LEFT", "RIGHT", "INNER",
            "OUTER", "ESCAPE", "SET", "VALUES", "INTO", "LIMIT"
        };

        /// <summary>Rewrites one Oracle statement (or several) into SQLite's dialect.</summary>
        public static string Translate(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            var literals = new List<string>();
            string s = MaskLiteralsAndComments(sql, literals);

            s = s.Replace('（', '(').Replace('）', ')');
            s = SchemaPrefix.Replace(s, "");
            s = RownumFirstRow.Replace(s, " LIMIT 1)$1");
            s = RownumItem.Replace(s, "row_number() over () AS ROWNUM");
            s = RownumValue.Replace(s, "(row_number() over ())");
            s = Sysdate.Replace(s, "ORA_SYSDATE()");
            s = Minus.Replace(s, "EXCEPT");
            s = InSingleLiteral.Replace(s, "IN ($1)");
            // Oracle divides NUMBER values to up to 38 significant digits, whereas this rewrite
            // makes SQLite divide in double precision (a / b becomes a * 1.0 / b). So 1/3 keeps
            // only about 16 digits, and a quotient compared for equality can differ from Oracle's.
            s = Division.Replace(s, " * 1.0 /");
            s = WrapConcatOperands(s);

            return Placeholder.Replace(s, m => literals[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)]);
        }

        /// <summary>
        /// Replaces each string literal by a placeholder (so that no rewrite touches its text)
        /// and drops comments.
        /// </summary>
        private static string MaskLiteralsAndComments(string sql, List<string> literals)
        {
            var sb = new StringBuilder(sql.Length);
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    int j = i + 1;
                    while (j < sql.Length)
                    {
                        if (sql[j] == '\'')
                        {
                            if (j + 1 < sql.Length && sql[j + 1] == '\'') { j += 2; continue; }
                            break;
                        }
                        j++;
                    }
                    int end = Math.Min(j, sql.Length - 1);
                    literals.Add(sql.Substring(i, end - i + 1));
                    sb.Append(LitOpen).Append(literals.Count - 1).Append(LitClose);
                    i = end + 1;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    sb.Append(' ');
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int close = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = close < 0 ? sql.Length : close + 2;
                    sb.Append(' ');
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Oracle treats NULL as empty text in <c>||</c>: each column, function call or
        /// parenthesised operand of <c>||</c> is wrapped in IFNULL(operand, '').
        /// </summary>
        private static string WrapConcatOperands(string s)
        {
            var spans = new HashSet<(int Start, int End)>();
            int at = s.IndexOf("||", StringComparison.Ordinal);
            while (at >= 0)
            {
                var left = LeftOperand(s, at);
                if (left.HasValue) spans.Add(left.Value);
                var right = RightOperand(s, at + 2);
                if (right.HasValue) spans.Add(right.Value);
                at = s.IndexOf("||", at + 2, StringComparison.Ordinal);
            }
            if (spans.Count == 0) return s;

            var inserts = new List<(int Pos, int Order, string Text)>();
            foreach (var span in spans)
            {
                inserts.Add((span.Start, 0, "IFNULL("));
                // Only null-ness is adjusted: a REAL operand such as 2.0 still joins as '2.0' in
                // SQLite, whereas Oracle writes that number as '2'.
                inserts.Add((span.End, 1, ",'')"));
            }
            // Later positions first, so earlier positions stay valid.
            inserts.Sort((a, b) => a.Pos != b.Pos ? b.Pos.CompareTo(a.Pos) : a.Order.CompareTo(b.Order));
            var sb = new StringBuilder(s);
            foreach (var ins in inserts) sb.Insert(ins.Pos, ins.Text);
            return sb.ToString();
        }

        private static (int, int)? LeftOperand(string s, int opPos)
        {
            int i = opPos - 1;
            while (i >= 0 && char.IsWhiteSpace(s[i])) i--;
            if (i < 0) return null;
            int end = i + 1;
            if (s[i] == ')')
            {
                int open = MatchBackward(s, i);
                if (open < 0) return null;
                int start = open;
                int j = open - 1;
                while (j >= 0 && char.IsWhiteSpace(s[j])) j--;
                int idEnd = j + 1;
                while (j >= 0 && IsIdentChar(s[j])) j--;
                string id = s.Substring(j + 1, idEnd - j - 1);
                if (id.Length > 0 && !char.IsDigit(id[0]) && !Keywords.Contains(id)) start = j + 1;
                return (start, end);
            }
            if (IsIdentChar(s[i]))
            {
                int j = i;
                while (j >= 0 && IsIdentChar(s[j])) j--;
                string id = s.Substring(j + 1, end - j - 1);
                // The NULL keyword, and operands that end in a keyword such as CASE ... END, stay
                // unwrapped. So NULL || 'a', or a CASE that yields NULL, gives NULL here, where
                // Oracle gives 'a' or the other operand's text.
                if (char.IsDigit(id[0]) || id[0] == '.' || Keywords.Contains(id)) return null;
                return (j + 1, end);
            }
            return null; // a literal or something else that is never NULL here
        }

        private static (int, int)? RightOperand(string s, int from)
        {
            int i = from;
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            if (i >= s.Length) return null;
            if (s[i] == '(')
            {
                int close = MatchForward(s, i);
                return close < 0 ? ((int, int)?)null : (i, close + 1);
            }
            if (IsIdentChar(s[i]) && !char.IsDigit(s[i]) && s[i] != '.')
            {
                int j = i;
                while (j < s.Length && IsIdentChar(s[j])) j++;
                string id = s.Substring(i, j - i);
                if (Keywords.Contains(id)) return null;
                int k = j;
                while (k < s.Length && char.IsWhiteSpace(s[k])) k++;
                if (k < s.Length && s[k] == '(')
                {
                    int close = MatchForward(s, k);
                    return close < 0 ? ((int, int)?)null : (i, close + 1);
                }
                return (i, j);
            }
            return null;
        }

        private static bool IsIdentChar(char c) =>
            c != LitOpen && c != LitClose && (char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#' || c == '.');

        private static int MatchBackward(string s, int close)
        {
            int depth = 0;
            for (int i = close; i >= 0; i--)
            {
                if (s[i] == ')') depth++;
                else if (s[i] == '(' && --depth == 0) return i;
            }
            return -1;
        }

        private static int MatchForward(string s, int open)
        {
            int depth = 0;
            for (int i = open; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')' && --depth == 0) return i;
            }
            return -1;
        }

        // ------------------------------------------------------------------ functions

        /// <summary>Registers the Oracle functions on an open connection.</summary>
        public static void Register(SqliteConnection connection)
        {
            // Oracle's SYSDATE is the database server's clock as a DATE. This stub reads the local
            // clock of the process and returns a REAL day number, so SYSDATE - 1 still means one
            // day earlier, but the value is a number, not a date.
            connection.CreateFunction("ORA_SYSDATE", () => DayNumber(TruncateToSecond(DateTime.Now)), false);
            connection.CreateFunction<object, object, object>("NVL", (a, b) => IsNull(a) ? b : a, true);
            connection.CreateFunction("DECODE", (Func<object[], object>)Decode, true);
            connection.CreateFunction("GREATEST", (object[] args) => Extreme(args, +1), true);
            connection.CreateFunction("LEAST", (object[] args) => Extreme(args, -1), true);
            connection.CreateFunction<object, object>("FLOOR", Floor, true);
            connection.CreateFunction("TRUNC", (Func<object[], object>)Trunc, true);
            connection.CreateFunction<object, object, object>("MOD", Mod, true);
            connection.CreateFunction("INSTR", (Func<object[], object>)Instr, true);
            connection.CreateFunction("TO_CHAR", (Func<object[], object>)ToChar, true);
            connection.CreateFunction("TO_DATE", (Func<object[], object>)ToDate, true);
            connection.CreateFunction<object, object>("TO_NUMBER", ToNumber, true);
            connection.CreateAggregate<object, string, string>(
                "WM_CONCAT",
                null,
                (acc, value) =>
                {
                    if (IsNull(value)) return acc;
                    string text = ToText(value);
                    return acc == null ? text : acc + "," + text;
                },
                acc => acc,
                false);
        }

        private static object Decode(object[] args)
        {
            if (args.Length < 3) throw new ArgumentException("DECODE needs at least 3 arguments");
            object expr = args[0];
            int i = 1;
            for (; i + 1 < args.Length; i += 2)
            {
                if (OracleEquals(expr, args[i])) return args[i + 1];
            }
            return i < args.Length ? args[i] : null;
        }

        private static bool OracleEquals(object a, object b)
        {
            bool na = IsNull(a), nb = IsNull(b);
            if (na || nb) return na && nb; // DECODE matches NULL with NULL
            if (IsNumber(a) || IsNumber(b))
            {
                if (TryNumber(a, out decimal x) && TryNumber(b, out decimal y)) return x == y;
                return false;
            }
            return string.Equals(ToText(a), ToText(b), StringComparison.Ordinal);
        }

        private static object Extreme(object[] args, int sign)
        {
            if (args.Length == 0) return null;
            foreach (object a in args) if (IsNull(a)) return null;
            if (IsNumber(args[0]))
            {
                decimal best = RequireNumber(args[0]);
                for (int i = 1; i < args.Length; i++)
                {
                    decimal v = RequireNumber(args[i]);
                    if (sign * v.CompareTo(best) > 0) best = v;
                }
                return NumberResult(best);
            }
            string bestText = ToText(args[0]);
            for (int i = 1; i < args.Length; i++)
            {
                string v = ToText(args[i]);
                if (sign * string.CompareOrdinal(v, bestText) > 0) bestText = v;
            }
            return bestText;
        }

        private static object Floor(object value)
        {
            if (IsNull(value)) return null;
            return NumberResult(Math.Floor(RequireNumber(value)));
        }

        private static object Trunc(object[] args)
        {
            if (args.Length < 1 || args.Length > 2) throw new ArgumentException("TRUNC takes 1 or 2 arguments");
            object value = args[0];
            if (IsNull(value)) return null;
            if (!TryNumber(value, out decimal number))
            {
                // TRUNC(date) where the date came as text.
                if (value is string text && TryParseDateText(text, out DateTime dt)) return (long)Math.Floor(DayNumber(dt));
                throw InvalidNumber(value);
            }
            int places = 0;
            if (args.Length == 2)
            {
                if (IsNull(args[1])) return null;
                places = (int)decimal.Truncate(RequireNumber(args[1]));
            }
            places = Math.Max(-28, Math.Min(28, places));
            try
            {
                decimal p = Pow10(Math.Abs(places));
                decimal result = places >= 0
                    ? decimal.Truncate(number * p) / p
                    : decimal.Truncate(number / p) * p;
                return NumberResult(result);
            }
            catch (OverflowException)
            {
                return NumberResult(decimal.Truncate(number));
            }
        }

        private static object Mod(object a, object b)
        {
            if (IsNull(a) || IsNull(b)) return null;
            decimal x = RequireNumber(a), y = RequireNumber(b);
            if (y == 0) return NumberResult(x);
            return NumberResult(x - y * decimal.Truncate(x / y));
        }

        private static object Instr(object[] args)
        {
            if (args.Length < 2 || args.Length > 4) throw new ArgumentException("INSTR takes 2 to 4 arguments");
            foreach (object a in args) if (IsNull(a)) return null;
            string s = ToText(args[0]), sub = ToText(args[1]);
            int pos = args.Length > 2 ? (int)decimal.Truncate(RequireNumber(args[2])) : 1;
            int occurrence = args.Length > 3 ? (int)decimal.Truncate(RequireNumber(args[3])) : 1;
            if (pos == 0 || occurrence < 1 || sub.Length == 0) return 0L;
            int count = 0;
            if (pos > 0)
            {
                for (int k = pos - 1; k <= s.Length - sub.Length; k++)
                    if (string.CompareOrdinal(s, k, sub, 0, sub.Length) == 0 && ++count == occurrence) return (long)k + 1;
            }
            else
            {
                // A negative position counts from the end and searches backward.
                for (int k = Math.Min(s.Length + pos, s.Length - sub.Length); k >= 0; k--)
                    if (string.CompareOrdinal(s, k, sub, 0, sub.Length) == 0 && ++count == occurrence) return (long)k + 1;
            }
            return 0L;
        }

        private static object ToChar(object[] args)
        {
            if (args.Length < 1 || args.Length > 2) throw new ArgumentException("TO_CHAR takes 1 or 2 arguments");
            object value = args[0];
            if (IsNull(value)) return null;
            // Oracle applies number formats such as '0000' or '999.99' in TO_CHAR. This stub
            // ignores any format without a date element and returns the value's plain text, so
            // TO_CHAR(5, '00') gives '5' instead of a zero-padded result.
            if (args.Length == 1 || IsNull(args[1]) || !IsDateFormat(ToText(args[1]))) return ToText(value);
            DateTime dt;
            if (value is long || value is double) dt = FromDayNumber(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            else if (!TryParseDateText(ToText(value), out dt))
            {
                if (!TryNumber(value, out decimal day)) throw InvalidNumber(value);
                dt = FromDayNumber((double)day);
            }
            return FormatDate(dt, ToText(args[1]));
        }

        private static object ToDate(object[] args)
        {
            if (args.Length < 1 || args.Length > 2) throw new ArgumentException("TO_DATE takes 1 or 2 arguments");
            if (IsNull(args[0])) return null;
            string text = ToText(args[0]);
            DateTime dt;
            if (args.Length == 1 || IsNull(args[1]))
            {
                // Oracle reads TO_DATE text without a format by the session's NLS_DATE_FORMAT.
                // This stub instead tries the fixed DateTextFormats list and then the invariant
                // culture's general parser.
                if (!TryParseDateText(text, out dt)) throw new ArgumentException("ORA-01861: literal does not match format string: '" + text + "'");
            }
            else
            {
                dt = ParseDate(text, ToText(args[1]));
            }
            // Oracle returns a DATE; here the result is a REAL day number, like the rewritten
            // SYSDATE, so such values compare and subtract as numbers.
            return DayNumber(dt);
        }

        private static object ToNumber(object value)
        {
            if (IsNull(value)) return null;
            if (value is long || value is double) return value;
            return NumberResult(RequireNumber(value));
        }

        // ------------------------------------------------------------------ dates

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        /// <summary>A date as a day number: days since 1970-01-01 00:00.</summary>
        internal static double DayNumber(DateTime dt) => (dt - Epoch).TotalDays;

        internal static DateTime FromDayNumber(double days)
        {
            double ms = Math.Round(days * 86400000d);
            if (double.IsNaN(ms) || ms < (DateTime.MinValue - Epoch).TotalMilliseconds || ms > (DateTime.MaxValue - Epoch).TotalMilliseconds)
                throw new ArgumentException("ORA-01841: not a valid date (day number " + days.ToString(CultureInfo.InvariantCulture) + ")");
            return Epoch.AddMilliseconds(ms);
        }

        private static DateTime TruncateToSecond(DateTime dt) => new DateTime(dt.Ticks - dt.Ticks % TimeSpan.TicksPerSecond, dt.Kind);

        private static readonly string[] DateTextFormats =
        {
            "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
            "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy/MM/dd HH:mm:ss", "yyyy/MM/dd", "yyyyMMddHHmmss", "yyyyMMdd",
            "yyyy-M-d H:m:s", "yyyy/M/d H:m:s", "yyyy-M-d", "yyyy/M/d"
        };

        internal static bool TryParseDateText(string text, out DateTime dt)
        {
            text = (text ?? "").Trim();
            if (DateTime.TryParseExact(text, DateTextFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) return true;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
        }

        /// <summary>
        /// Only these elements are known. Oracle elements such as MON, DY, AM or FF are copied as
        /// literal letters, so TO_CHAR with 'DD-MON-YYYY' keeps the letters MON where Oracle writes
        /// a month abbreviation. TO_DATE text that uses them fails to match, because each such
        /// letter becomes a punctuation-or-space piece.
        /// </summary>
        private static readonly Regex DateFormatToken = new Regex(@"YYYY|YY|MM|DD|HH24|HH12|HH|MI|SS", Opt);

        private static bool IsDateFormat(string format) => DateFormatToken.IsMatch(format);

        /// <summary>Splits an Oracle date format into tokens (upper-cased) and literal text.</summary>
        private static List<(bool IsToken, string Text)> Tokenize(string format)
        {
            var parts = new List<(bool, string)>();
            int i = 0;
            while (i < format.Length)
            {
                if (format[i] == '"')
                {
                    int close = format.IndexOf('"', i + 1);
                    if (close < 0) close = format.Length;
                    parts.Add((false, format.Substring(i + 1, Math.Max(0, close - i - 1))));
                    i = close + 1;
                    continue;
                }
                Match m = DateFormatToken.Match(format, i);
                if (m.Success && m.Index == i)
                {
                    parts.Add((true, m.Value.ToUpperInvariant()));
                    i += m.Length;
                    continue;
                }
                parts.Add((false, format[i].ToString()));
                i++;
            }
            return parts;
        }

        private static string FormatDate(DateTime dt, string format)
        {
            var sb = new StringBuilder();
            foreach (var (isToken, text) in Tokenize(format))
            {
                if (!isToken) { sb.Append(text); continue; }
                switch (text)
                {
                    case "YYYY": sb.Append(dt.Year.ToString("D4", CultureInfo.InvariantCulture)); break;
                    case "YY": sb.Append((dt.Year % 100).ToString("D2", CultureInfo.InvariantCulture)); break;
                    case "MM": sb.Append(dt.Month.ToString("D2", CultureInfo.InvariantCulture)); break;
                    case "DD": sb.Append(dt.Day.ToString("D2", CultureInfo.InvariantCulture)); break;
                    case "HH24": sb.Append(dt.Hour.ToString("D2", CultureInfo.InvariantCulture)); break;
                    case "HH":
                    case "HH12": sb.Append(((dt.Hour + 11) % 12 + 1).ToString("D2", CultureInfo.InvariantCulture)); break;
                    case "MI": sb.Append(dt.Minute.ToString("D2", CultureInfo.InvariantCulture)); break;
                    case "SS": sb.Append(dt.Second.ToString("D2", CultureInfo.InvariantCulture)); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses text after an Oracle date format. Like Oracle, any punctuation matches any
        /// punctuation, and trailing format elements missing from the text count as zero.
        /// </summary>
        private static DateTime ParseDate(string text, string format)
        {
            var tokens = Tokenize(format);
            // Without separators (yyyyMMdd) the fields have fixed widths.
            bool compact = tokens.TrueForAll(t => t.IsToken);
            string two = compact ? @"\d{2}" : @"\d{1,2}";
            var pieces = new List<string>();
            foreach (var (isToken, part) in tokens)
            {
                if (!isToken)
                {
                    pieces.Add(string.IsNullOrWhiteSpace(part) ? @"\s+" : @"[\s\p{P}\p{S}]+");
                    continue;
                }
                switch (part)
                {
                    case "YYYY": pieces.Add(@"(?<Y>\d{4})"); break;
                    case "YY": pieces.Add(@"(?<y>\d{2})"); break;
                    case "MM": pieces.Add("(?<M>" + two + ")"); break;
                    case "DD": pieces.Add("(?<D>" + two + ")"); break;
                    case "HH24": pieces.Add("(?<H>" + two + ")"); break;
                    case "HH":
                    case "HH12": pieces.Add("(?<h>" + two + ")"); break;
                    case "MI": pieces.Add("(?<m>" + two + ")"); break;
                    case "SS": pieces.Add("(?<s>" + two + ")"); break;
                }
            }
            string trimmed = text.Trim();
            for (int n = pieces.Count; n > 0; n--)
            {
                Match m = Regex.Match(trimmed, "^" + string.Concat(pieces.GetRange(0, n)) + "$");
                if (!m.Success) continue;
                int Get(string g, int dflt) => m.Groups[g].Success ? int.Parse(m.Groups[g].Value, CultureInfo.InvariantCulture) : dflt;
                int year = m.Groups["Y"].Success ? Get("Y", 0) : m.Groups["y"].Success ? 2000 + Get("y", 0) : DateTime.Now.Year;
                int hour = m.Groups["H"].Success ? Get("H", 0) : Get("h", 0) % 12;
                try
                {
                    return new DateTime(year, Get("M", DateTime.Now.Month), Get("D", 1), hour, Get("m", 0), Get("s", 0));
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new ArgumentException("ORA-01843: not a valid date: '" + text + "'");
                }
            }
            throw new ArgumentException("ORA-01861: literal does not match format string: '" + text + "' / '" + format + "'");
        }

        // ------------------------------------------------------------------ values

        /// <summary>NULL, or Oracle's empty text, which is NULL too.</summary>
        internal static bool IsNull(object value) => value == null || value is DBNull || (value is string s && s.Length == 0);

        private static bool IsNumber(object value) =>
            value is long || value is double || value is int || value is decimal || value is short || value is float;

        /// <summary>Numbers and numeric text as decimal (double noise beyond 15 digits is dropped).</summary>
        internal static bool TryNumber(object value, out decimal number)
        {
            number = 0;
            switch (value)
            {
                case null: return false;
                case DBNull _: return false;
                case long l: number = l; return true;
                case int i: number = i; return true;
                case short sh: number = sh; return true;
                case decimal m: number = m; return true;
                case bool b: number = b ? 1 : 0; return true;
                case double d:
                    if (double.IsNaN(d) || double.IsInfinity(d)) return false;
                    try { number = (decimal)d; return true; } catch (OverflowException) { return false; }
                case float f:
                    if (float.IsNaN(f) || float.IsInfinity(f)) return false;
                    try { number = (decimal)f; return true; } catch (OverflowException) { return false; }
                case string s:
                    s = s.Trim();
                    return s.Length > 0 && decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                default:
                    return decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            }
        }

        private static decimal RequireNumber(object value)
        {
            if (TryNumber(value, out decimal d)) return d;
            throw InvalidNumber(value);
        }

        private static Exception InvalidNumber(object value) =>
            new ArgumentException("ORA-01722: invalid number: '" + ToText(value) + "'");

        /// <summary>A decimal as SQLite can hold it: an integer when integral, else a double.</summary>
        internal static object NumberResult(decimal d)
        {
            // Oracle keeps NUMBER results exact, but values leaving this stub become SQLite
            // INTEGER or REAL. So TRUNC(2.675, 2), computed exactly as 2.67, comes back as the
            // nearest double.
            if (d == decimal.Truncate(d) && d >= long.MinValue && d <= long.MaxValue) return (long)d;
            return (double)d;
        }

        /// <summary>Oracle's text of a value: numbers invariant, without a trailing ".0".</summary>
        internal static string ToText(object value)
        {
            switch (value)
            {
                case null: return null;
                case DBNull _: return null;
                case string s: return s;
                case long l: return l.ToString(CultureInfo.InvariantCulture);
                // Oracle writes numbers between -1 and 1 without the leading zero (0.5 becomes
                // '.5'), while this stub writes '0.5'. This matters where such text is compared in
                // DECODE or joined by WM_CONCAT.
                case double d:
                    if (double.IsNaN(d) || double.IsInfinity(d)) return d.ToString(CultureInfo.InvariantCulture);
                    try { return ((decimal)d).ToString(CultureInfo.InvariantCulture); }
                    catch (OverflowException) { return d.ToString("R", CultureInfo.InvariantCulture); }
                case decimal m: return m.ToString("0.############################", CultureInfo.InvariantCulture);
                case byte[] bytes: return Encoding.UTF8.GetString(bytes);
                case DateTime dt: return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        private static decimal Pow10(int n)
        {
            decimal p = 1m;
            for (int i = 0; i < n; i++) p *= 10m;
            return p;
        }
    }
}
