// Stands in for the "ArabicSupport" text fixer plugin (ArabicSupport.ArabicFixer): it turns logical-order
// Arabic text into what a left-to-right renderer without shaping must draw. Written from the callers:
// contextual presentation forms (Unicode Arabic Presentation Forms-B), lam-alef ligatures, tashkeel kept
// only on request, optional Hindu digits, and a small bidi pass that puts each line in visual order.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
	public class ArabicFixer
	{
		// Isolated presentation form of each letter U+0621..U+064A (0 = no forms). The final form is +1,
		// initial +2, medial +3 for letters that join on both sides.
		static readonly int[] isolated = {
			0xFE80, 0xFE81, 0xFE83, 0xFE85, 0xFE87, 0xFE89, 0xFE8D, 0xFE8F, 0xFE93, 0xFE95, 0xFE99, 0xFE9D, // 0621-062C
			0xFEA1, 0xFEA5, 0xFEA9, 0xFEAB, 0xFEAD, 0xFEAF, 0xFEB1, 0xFEB5, 0xFEB9, 0xFEBD, 0xFEC1, 0xFEC5, // 062D-0638
			0xFEC9, 0xFECD, 0, 0, 0, 0, 0, 0, 0xFED1, 0xFED5, 0xFED9, 0xFEDD, 0xFEE1, 0xFEE5, 0xFEE9, 0xFEED, // 0639-0648
			0xFEEF, 0xFEF1 };                                                                                // 0649-064A

		const char Lam = '\u0644';
		const char Tatweel = '\u0640';

		// How a letter joins: 'U' not at all, 'R' only to the letter before it, 'D' on both sides.
		static char Joining(char c)
		{
			if (c == Tatweel) return 'D';
			if (c < '\u0621' || c > '\u064A' || isolated[c - 0x621] == 0) return 'U';
			switch (c) {
			case '\u0621': return 'U';
			case '\u0622': case '\u0623': case '\u0624': case '\u0625': case '\u0627': case '\u0629':
			case '\u062F': case '\u0630': case '\u0631': case '\u0632': case '\u0648': case '\u0649':
				return 'R';
			}
			return 'D';
		}

		static bool IsTashkeel(char c)
		{
			return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
		}

		// Isolated form of the lam-alef ligature for this alef, 0 if c is no alef (final form is +1).
		static int LamAlef(char c)
		{
			switch (c) {
			case '\u0622': return 0xFEF5;
			case '\u0623': return 0xFEF7;
			case '\u0625': return 0xFEF9;
			case '\u0627': return 0xFEFB;
			}
			return 0;
		}

		public static string Fix(string str)
		{
			return Fix(str, false, false);
		}

		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
		{
			string[] lines = str.Split('\n');
			for (int i = 0; i < lines.Length; i++)
				lines[i] = Reorder(Shape(lines[i], showTashkeel, useHinduNumbers));
			return string.Join("\n", lines);
		}

		// Replaces each letter by its contextual form, still in logical order.
		static string Shape(string s, bool showTashkeel, bool useHinduNumbers)
		{
			StringBuilder sb = new StringBuilder();
			char prev = '\0';   // the last letter written (tashkeel are transparent to joining)
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (IsTashkeel(c)) {
					if (showTashkeel) sb.Append(c);
					continue;
				}
				if (useHinduNumbers && c >= '0' && c <= '9') c = (char)(c - '0' + 0x660);
				char join = Joining(c);
				if (join == 'U' && c != '\u0621') {
					sb.Append(c);
					prev = '\0';
					continue;
				}
				int n = i + 1;
				while (n < s.Length && IsTashkeel(s[n])) n++;
				char next = n < s.Length ? s[n] : '\0';
				bool joinsPrev = join != 'U' && Joining(prev) == 'D';
				if (c == Lam && LamAlef(next) != 0) {
					sb.Append((char)(LamAlef(next) + (joinsPrev ? 1 : 0)));
					if (showTashkeel) sb.Append(s, i + 1, n - i - 1);
					i = n;
					prev = next;
					continue;
				}
				bool joinsNext = join == 'D' && Joining(next) != 'U';
				if (c == Tatweel) sb.Append(c);
				else sb.Append((char)(isolated[c - 0x621] + (joinsPrev ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0))));
				prev = c;
			}
			return sb.ToString();
		}

		// Bidi classes used here: L strong left-to-right, R right-to-left (Arabic), EN European digit,
		// AN Arabic digit, CS number separator, N anything else.
		enum Bidi { L, R, EN, AN, CS, N }

		static Bidi Classify(char c)
		{
			if (c >= '0' && c <= '9') return Bidi.EN;
			if (c >= '\u0660' && c <= '\u0669') return Bidi.AN;
			if (c == ',' || c == '.' || c == ':' || c == '/' || c == '\u060C') return Bidi.CS;
			if ((c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF')) return Bidi.R;
			if (char.IsLetter(c)) return Bidi.L;
			return Bidi.N;
		}

		// One line from logical to visual order, with the paragraph direction of its first strong letter.
		static string Reorder(string s)
		{
			// Clusters: a character with the tashkeel that follow it, so marks stay after their letter.
			List<string> units = new List<string>();
			List<Bidi> types = new List<Bidi>();
			for (int i = 0; i < s.Length; i++) {
				if (IsTashkeel(s[i]) && units.Count > 0) {
					units[units.Count - 1] += s[i];
					continue;
				}
				units.Add(s[i].ToString());
				types.Add(IsTashkeel(s[i]) ? Bidi.R : Classify(s[i]));
			}
			int baseLevel = 0;
			foreach (Bidi t in types) {
				if (t == Bidi.L) break;
				if (t == Bidi.R) { baseLevel = 1; break; }
			}
			Bidi sos = baseLevel == 1 ? Bidi.R : Bidi.L;
			int count = types.Count;
			// Digits after Arabic letters are Arabic numbers; after Latin letters they read left to right.
			Bidi strong = sos;
			for (int i = 0; i < count; i++) {
				if (types[i] == Bidi.L || types[i] == Bidi.R) strong = types[i];
				else if (types[i] == Bidi.EN && strong == Bidi.R) types[i] = Bidi.AN;
				else if (types[i] == Bidi.EN && strong == Bidi.L) types[i] = Bidi.L;
			}
			// A single separator between two numbers of one kind belongs to the number.
			for (int i = 1; i + 1 < count; i++)
				if (types[i] == Bidi.CS && types[i - 1] == types[i + 1] && (types[i - 1] == Bidi.AN || types[i - 1] == Bidi.EN))
					types[i] = types[i - 1];
			// Neutrals take the direction of their sides when both agree (numbers count as right-to-left),
			// else the paragraph's.
			for (int i = 0; i < count; i++) {
				if (types[i] != Bidi.N && types[i] != Bidi.CS) continue;
				int end = i;
				while (end < count && (types[end] == Bidi.N || types[end] == Bidi.CS)) end++;
				Bidi before = i == 0 ? sos : Side(types[i - 1]);
				Bidi after = end == count ? sos : Side(types[end]);
				Bidi t = before == after ? before : sos;
				for (int k = i; k < end; k++) types[k] = t;
				i = end - 1;
			}
			int[] levels = new int[count];
			int maxLevel = baseLevel;
			for (int i = 0; i < count; i++) {
				Bidi t = types[i];
				if (baseLevel == 0) levels[i] = t == Bidi.R ? 1 : (t == Bidi.L ? 0 : 2);
				else levels[i] = t == Bidi.R ? 1 : 2;
				if (levels[i] > maxLevel) maxLevel = levels[i];
				if (levels[i] % 2 == 1) units[i] = Mirror(units[i]);
			}
			// From the highest level down to the lowest odd one, reverse every run at that level or above.
			for (int level = maxLevel; level >= 1; level--) {
				for (int i = 0; i < count; i++) {
					if (levels[i] < level) continue;
					int end = i;
					while (end < count && levels[end] >= level) end++;
					units.Reverse(i, end - i);
					System.Array.Reverse(levels, i, end - i);
					i = end - 1;
				}
			}
			return string.Concat(units);
		}

		static Bidi Side(Bidi t)
		{
			return t == Bidi.L ? Bidi.L : Bidi.R;
		}

		static string Mirror(string unit)
		{
			int k = "()[]{}<>".IndexOf(unit[0]);
			if (k < 0) return unit;
			return ")(][}{><"[k] + unit.Substring(1);
		}
	}
}
