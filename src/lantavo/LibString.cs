/*
 * Provides static text helpers: French number-to-words spelling with units, command-line switch
 * lookup, case-insensitive and placeholder replacement, accent and separator stripping, social
 * security number (NIR) formatting and key check, file-name cleaning, substring extensions and a
 * small XML value and entity reader. decimalToString normalises the separator through
 * MakeCompatibleDecimal and spells each part with translateToWords, which reads the wordList
 * table. ArgValue and xmlGetValue cut text with GetItemString, and validateNIR relies on
 * IsNumeric. The decimal helpers depend on the current culture's currency decimal separator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace lantavo
{
    public static class LibString
    {
        /// <summary>
        /// Maps numbers to French words for translateToWords, listed in ascending order and walked
        /// in reverse so the largest key is tried first. Keys 70 and 90 are absent: 70 is built as
        /// 60 plus a remainder of 10, giving "soixante dix". Key 0 maps to an empty word so that a
        /// zero remainder ends the walk without adding text.
        /// </summary>
        private static Dictionary<double, string> wordList = new Dictionary<double, string>()
        {
            {0, ""},
            {1, "un(e)"},
            {2, "deux"},
            {3, "trois"},
            {4, "quatre"},
            {5, "cinq"},
            {6, "six"},
            {7, "sept"},
            {8, "huit"},
            {9, "neuf"},
            {10, "dix"},
            {11, "onze"},
            {12, "douze"},
            {13, "treize"},
            {14, "quatorze"},
            {15, "quinze"},
            {16, "seize"},
            {17, "dix-sept"},
            {18, "dix-huit"},
            {19, "dix-neuf"},
            {20, "vingt"},
            {30, "trente"},
            {40, "quarante"},
            {50, "cinquante"},
            {60, "soixante"},
            {80, "quatre-vingt"},
            {100, "cent"},
            {1000, "mille"},
            {1000000, "million"},
            {1000000000, "milliard"},
        };


        /// <summary>
        /// Modifie le format de la chaine passée en parametre en fonction du format décimal courant.
        /// </summary>
        /// <param name="value">Valeur au format decimal</param>
        /// <returns>valeur incluant le bon séparateur décimal</returns>
        public static string MakeCompatibleDecimal(string value)
        {
            // Uses the currency decimal separator, not the number one, and rewrites every comma or
            // dot to it. Under a dot culture "3,5" and "3.5" both become "3.5"; under a comma
            // culture both become "3,5". A culture whose separator is neither leaves the text
            // unchanged.
            if (CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator == ".")
                value = value.Replace(',', '.');
            else if (CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator == ",")
                value = value.Replace('.', ',');

            return value;
        }
        /// <summary>
        /// Convertir une valeur décimale en chaine de caractère
        /// </summary>
        /// <param name="value">Valeur décimal(52.10)</param>
        /// <returns>une valeur en toute lettre</returns>
        public static string decimalToString(decimal value)
        {
            // The decimal is formatted with the current culture and passed to the string overload
            // with empty units.
            return decimalToString(value.ToString(), string.Empty, string.Empty);
        }
        /// <summary>
        /// Convertir une valeur décimale en chaine de caractère|
        /// </summary>
        /// <param name="value">Valeur décimal(52.10)</param>
        /// <returns>une valeur en toute lettre</returns>
        public static string decimalToString(decimal value, string unit)
        {
            // One unit word serves for both singular and plural.
            return decimalToString(value.ToString(), unit, unit);
        }
        /// <summary>
        /// Convertir une valeur string en chaine de caractère
        /// </summary>
        /// <param name="value">Valeur décimal(52.10)</param>
        /// <returns>une valeur en toute lettre</returns>
        public static string decimalToString(string value)
        {
            return decimalToString(value, string.Empty, string.Empty);
        }
        /// <summary>
        /// Convertir une valeur string en chaine de caractère
        /// </summary>
        /// <param name="value">Valeur décimal(52.10)</param>
        /// <param name="unit">unité de mesure</param>
        /// <returns>une valeur en toute lettre</returns>
        public static string decimalToString(string value, string unit)
        {
            return decimalToString(value, unit, unit);
        }
        /// <summary>
        /// Convertir une valeur décimale en chaine de caractère
        /// </summary>
        /// <param name="value">Valeur décimal(52.10)</param>
        /// <param name="unitSingle">Unité de mesure singulier</param>
        /// <param name="unitPlurial">Unité de mesure plurial</param>
        /// <returns>une valeur en toute lettre</returns>
        public static string decimalToString(decimal value, string unitSingle, string unitPlurial)
        {
            return decimalToString(value.ToString(), unitSingle, unitPlurial);
        }

        /// <summary>
        /// Convertir une valeur décimale en chaine de caractère
        /// </summary>
        /// <param name="value">Valeur décimal(52.10)</param>
        /// <param name="unitSingle">Unité de mesure singulier</param>
        /// <param name="unitPlurial">Unité de mesure plurial</param>
        /// <returns>une valeur en toute lettre</returns>
        public static string decimalToString(string value, string unitSingle, string unitPlurial)
        {
            // Spells the integer part, then the fraction. Quarters, halves and three quarters get
            // spoken forms; any other fraction is read as "virgule" followed by the digits after
            // the separator taken as a whole number. Text that does not parse as a decimal in the
            // current culture gives an empty string.
            string returnstring = "zéro";
            string structuredDecimal = MakeCompatibleDecimal(value);
            decimal dvalue = 0;

            if (!decimal.TryParse(structuredDecimal, out dvalue))
                return string.Empty;

            // S'il y a des décimales	    		
            if (structuredDecimal.Contains(CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator))
            {
                decimal decPart = 0;
                // Splits on the separator's first character: "12,5" gives ["12", "5"].
                string[] splittedValue = structuredDecimal.Split(CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator[0]);

                // The plural is used only when the integer part exceeds 1, so 0,5 and 1,5 take the
                // singular unit.
                string unit = double.Parse(splittedValue[0]) > 1 ? unitPlurial : unitSingle;

                // The integer part goes through int.Parse. translateToWords gives an empty word
                // for 0, so a value below 1 starts with nothing here.
                returnstring = translateToWords(int.Parse(splittedValue[0])).Trim();

                // Rebuilds the fraction as "0" plus separator plus digits so it can be compared
                // with exact decimals. "12,50" gives 0.50, which equals 0.5m, so trailing zeros do
                // not change the choice.
                if (decimal.TryParse("0" + CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + splittedValue[1], out decPart))
                {
                    if (double.Parse(splittedValue[0]) >= 1)
                    {
                        // With units "kilo"/"kilos", "12,5" gives "douze kilos et demi" and "3,14"
                        // gives "trois virgule quatorze kilos".
                        if (decPart == 0.25m)
                            returnstring += " " + unit + " et quart";
                        else if (decPart == 0.5m)
                            returnstring += " " + unit + " et demi";
                        else if (decPart == 0.75m)
                            returnstring += " " + unit + " trois quart";
                        else
                            returnstring += " virgule " + translateToWords(double.Parse(splittedValue[1])).Trim() + " " + unit;
                    }
                    else
                    {
                        // Below 1 the fraction stands alone with "de": "0,5" gives "un demi de
                        // kilo" and "0,3" gives "zéro virgule trois de kilo".
                        if (decPart == 0.25m)
                            returnstring += "un quart de " + unit;
                        else if (decPart == 0.5m)
                            returnstring += "un demi de " + unit;
                        else if (decPart == 0.75m)
                            returnstring += "trois quart de " + unit;
                        else
                            returnstring += "zéro virgule " + translateToWords(double.Parse(splittedValue[1])).Trim() + " de " + unit;
                    }
                }
            }
            else
            {
                // With no separator, the whole number is spelled and followed by the unit: "3"
                // gives "trois kilos" and "1" gives "un(e) kilo".
                returnstring = translateToWords(double.Parse(structuredDecimal)).Trim() + " " + (double.Parse(structuredDecimal) > 1 ? unitPlurial : unitSingle);
            }

            return returnstring;
        }

        /// <summary>
        /// Builds the words from the largest table key down, each word with a leading space that
        /// callers trim. For 245, 100 fits twice, giving " deux cent" and leaving 45. Then 40 fits
        /// once, giving " quarante" and leaving 5, and 5 matches a key exactly, for " deux cent
        /// quarante cinq". 21 gives " vingt un(e)".
        /// </summary>
        public static string translateToWords(double value)
        {
            string returnstring = string.Empty;

            // Exact table values up to one billion return at once. The cast drops any fraction, so
            // 2.7 is looked up as 2.
            if (value <= 1000000000 && wordList.ContainsKey((int)value))
                return " " + wordList[(int)value];

            foreach (KeyValuePair<double, string> keyvalue in wordList.Reverse())
            {
                if (value > keyvalue.Key)
                {
                    // Counts how many times this key fits: 245 / 100 gives 2.
                    int midValue = (int)(value / keyvalue.Key);

                    // A product that is itself a word (1 × 40) is used directly. Otherwise the
                    // multiplier is spelled recursively and the key's word appended, so 2 × 100
                    // gives "deux cent".
                    if (wordList.ContainsKey(midValue * keyvalue.Key))
                    {
                        returnstring += " " + wordList[midValue * keyvalue.Key];
                    }
                    else
                    {
                        returnstring += translateToWords(midValue) + " " + keyvalue.Value;
                    }

                    value %= keyvalue.Key;
                }
                else if (value == keyvalue.Key)
                {
                    // Reaching a key exactly ends the walk. A remainder of zero ends it at the 0
                    // entry, which adds an empty word.
                    returnstring += " " + keyvalue.Value;
                    return returnstring;
                }
            }
            return returnstring;
        }
        /// <summary>
        /// Reads the process command line, whose first element is the program path.
        /// </summary>
        public static bool ArgHasParam(string ArgName, string ArgSeparator = " -", string ValueSeparator = "=")
        {
            return ArgHasParam(Environment.GetCommandLineArgs(), ArgName, ArgSeparator, ValueSeparator);
        }
        /// <summary>
        /// Joins the arguments with spaces and looks, ignoring case, for separator plus name
        /// followed by the value separator, by a space, or at the very end. With the defaults and
        /// arguments ["app.exe", "-Debug"], the text ends with " -debug", so the result is true;
        /// "-Debugger" alone would not match.
        /// </summary>
        public static bool ArgHasParam(string[] commandLine, string ArgName, string ArgSeparator = " -", string ValueSeparator = "=")
        {
            string args = string.Empty;
            foreach (string arg in commandLine)
                args += " " + arg;

            string CmdLine = string.Empty;
            bool Result = false;

            CmdLine = " " + args;
            Result = CmdLine.ToLower().Contains((ArgSeparator + ArgName + ValueSeparator).ToLower());

            if (!Result)
                Result = CmdLine.ToLower().Contains((ArgSeparator + ArgName + " ").ToLower());

            if (!Result)
                Result = CmdLine.ToLower().EndsWith((ArgSeparator + ArgName).ToLower());

            return Result;
        }
        public static string ArgValue(string ArgName, string DefaultValue = "", string ArgSeparator = " -", string ValueSeparator = "=")
        {
            return ArgValue(Environment.GetCommandLineArgs(), ArgName, DefaultValue, ArgSeparator, ValueSeparator);
        }

        /// <summary>
        /// Takes the text after the first separator-name-value-separator sequence and before the
        /// next separator, trimmed. With ["app", "-out=C:\tmp", "-v"], the joined text gives
        /// "C:\tmp -v" after " -out=", then "C:\tmp" before " -". Here the name must match case
        /// exactly, unlike ArgHasParam, and a value containing " -" is cut there.
        /// </summary>
        public static string ArgValue(string[] commandLine, string ArgName, string DefaultValue = "", string ArgSeparator = " -", string ValueSeparator = "=")
        {
            string args = string.Empty;
            foreach (string arg in commandLine)
                args += " " + arg;

            string Result = string.Empty;

            Result = GetItemString(args, 1, ArgSeparator + ArgName + ValueSeparator).Trim();
            Result = GetItemString(Result, 0, ArgSeparator).Trim();

            // A missing switch, a switch without "=", or a blank value all give DefaultValue.
            if (Result.Trim().Length == 0)
                Result = DefaultValue;

            return Result;
        }
        /// <summary>
        /// Keeps, in order, every character of input that does not appear in separators: ("01-23
        /// 45", "- ") gives "012345".
        /// </summary>
        public static string RemoveSeparators(string input, string separators)
        {
            string result = string.Empty;
            char the_char;
            for (int i = 0; i < input.Length; i++)
            {
                the_char = input[i];
                if (!separators.Contains(the_char))
                    result = result + the_char;
            }
            return result;
        }
        /// <summary>
        /// Supprime les signe diacritique d'une chaine.
        /// </summary>
        /// <param name="input">Chaine comportant des accents</param>
        /// <returns></returns>
        public static string RemoveDiacritics(string input)
        {
            // Decomposes accented letters into a base letter plus a combining mark, drops the
            // marks, then recomposes what is left: "Élève" gives "Eleve". Letters with no
            // decomposition, such as "ø" or "æ", pass through unchanged.
            string normalized = input.Normalize(NormalizationForm.FormD);
            int max = normalized.Length;
            StringBuilder b = new StringBuilder();

            for (int i = 0; i < max; i++)
            {
                UnicodeCategory charCategory = CharUnicodeInfo.GetUnicodeCategory(normalized[i]);
                if (charCategory != UnicodeCategory.NonSpacingMark)
                {
                    b.Append(normalized[i]);
                }
            }
            return b.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Replace a string by another
        /// </summary>
        /// <param name="original">The original string</param>
        /// <param name="pattern">The pattern to replace</param>
        /// <param name="replacement">The replacement string</param>
        /// <returns>A new string with the replaced text</returns>
        public static String Replace(String original, String pattern, String replacement)
        {
            // Finds the pattern regardless of case by searching upper-cased copies, but copies
            // characters from the original, so unmatched text keeps its case. ("Hello World",
            // "world", "There") gives "Hello There".
            int count, position0, position1;
            count = position0 = position1 = 0;
            string upperString = original.ToUpper();
            string upperPattern = pattern.ToUpper();
            // The buffer allows at most original.Length / pattern.Length matches, each growing the
            // text by the length difference. For "aXbx" with "x" replaced by "yy" that is 4 × 1 =
            // 4 extra slots. Shrinking replacements add none, since the result can only get
            // shorter.
            int inc = (original.Length / pattern.Length) *
                (replacement.Length - pattern.Length);
            char[] chars = new char[original.Length + Math.Max(0, inc)];
            while ((position1 = upperString.IndexOf(upperPattern,
                                              position0)) != -1)
            {
                for (int i = position0; i < position1; ++i)
                    chars[count++] = original[i];
                for (int i = 0; i < replacement.Length; ++i)
                    chars[count++] = replacement[i];
                position0 = position1 + pattern.Length;
            }
            // position0 still at 0 means no match was found, and the original instance is
            // returned.
            if (position0 == 0) return original;
            for (int i = position0; i < original.Length; ++i)
                chars[count++] = original[i];
            return new string(chars, 0, count);
        }

        /// <summary>
        /// Replaces every bracketed placeholder "[pattern]" in the caller's variable, ignoring
        /// case: with "nom" and "Paul", "Bonjour [NOM]" becomes "Bonjour Paul". The pattern enters
        /// the regular expression unescaped, so its regex characters keep their meaning, and "$" in
        /// the replacement is read as a substitution.
        /// </summary>
        public static void Replace(ref string original, string pattern, string replacement)
        {
            original = Regex.Replace(original, @"\[" + pattern + @"\]", replacement, RegexOptions.IgnoreCase);

        }

        /// <summary>
        /// Simple copie
        /// </summary>
        /// <param name="original">The original string</param>
        /// <param name="pattern">The pattern to replace</param>
        /// <param name="replacement">The replacement string</param>
        /// <returns>A new string with the replaced text</returns>
        public static String Replace2(ref string original, string pattern, string replacement)
        {
            // Uses the same case-insensitive algorithm as Replace. The result is only returned;
            // the caller's variable passed by ref keeps its old value.
            int count, position0, position1;
            count = position0 = position1 = 0;
            string upperString = original.ToUpper();
            string upperPattern = pattern.ToUpper();
            int inc = (original.Length / pattern.Length) *
                (replacement.Length - pattern.Length);
            char[] chars = new char[original.Length + Math.Max(0, inc)];
            while ((position1 = upperString.IndexOf(upperPattern,
                                              position0)) != -1)
            {
                for (int i = position0; i < position1; ++i)
                    chars[count++] = original[i];
                for (int i = 0; i < replacement.Length; ++i)
                    chars[count++] = replacement[i];
                position0 = position1 + pattern.Length;
            }
            if (position0 == 0) return original;
            for (int i = position0; i < original.Length; ++i)
                chars[count++] = original[i];
            return new string(chars, 0, count);
        }
        /// <summary>
        /// Remplace un motif dans une chaine.
        /// </summary>
        /// <param name="original">Chaine d'origine</param>
        /// <param name="pattern">Motif de remplacement</param>
        /// <param name="replacement">chaine de remplacement</param>
        /// <returns>nombres de remplacements</returns>
        public static int ReplaceEx(ref StringBuilder original, string pattern, string replacement)
        {
            // Replaces in place on the builder, with case-sensitive matching. An empty builder or
            // empty pattern returns 0 and changes nothing.
            if (original.Length == 0)
                return 0;

            if (pattern.Length == 0)
                return 0;

            int countMatches = 0;
            // Each new search starts just past the inserted replacement, so a replacement
            // containing the pattern is not matched again. For "aaa" with "a" replaced by "ba",
            // the text becomes "baaa" (next search from 2), then "babaa" (from 4), then "bababa"
            // (from 6, no match), for a count of 3.
            for (int pos = original.ToString().IndexOf(pattern, 0); pos > -1;
                pos = original.ToString().IndexOf(pattern, pos + replacement.Length))
            {
                ++countMatches;
                original.Remove(pos, pattern.Length);
                original.Insert(pos, replacement, 1);
            };
            return countMatches;
        }

        /// <summary>
        /// Récupération d'une chaine séparatée par un caractère défini à l'appel.
        /// </summary>
        /// <param name="value">chaine source</param>
        /// <param name="index">position relative</param>
        /// <param name="separator">separator</param>
        /// <returns></returns>
        public static string GetItemString(string value, int index, string separator)
        {
            // Splits on the whole separator string, keeping empty pieces, and returns the piece at
            // index, or an empty string when there are too few. ("a;;c", 2, ";") gives "c" and
            // ("a;b", 5, ";") gives "".
            string[] StringList = value.Split(new string[] { separator }, StringSplitOptions.None);
            if (StringList.Length > index)
                return StringList[index];
            else
                return string.Empty;
        }

        public static bool IsNumeric(string value)
        {
            bool Result = false;
            // Allows an optional sign, digits with commas as grouping, a dot as decimal point, and
            // an exponent that must carry a sign. The second alternative covers values starting at
            // the dot. "1,234.5", "-.5" and "1e+5" match; "1e5", "" and "3.5.1" do not.
            string patternValid = @"(^[-+]?\d[\d,]*(\.\d*)?([Ee][-+]\d*)?$)|(^[-+]?[\d,]*\.\d+([Ee][-+]\d*)?$)";
            Regex regEx = new Regex(patternValid, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

            Result = regEx.Match(value).Success;
            return Result;
        }

        /// <summary>
        /// Mise en forme du n° NIR en fonction de sa longueur
        /// </summary>
        /// <param name="nirCode">n° sécurité sociale</param>
        /// <returns>n° formamatté en fonction du tapez <c>1 89 02 7x xx xx xx </c></returns>
        public static string formatNIR(string nirCode)
        {
            // Groups a 15-character code as 1-2-2-2-3-3-2 characters, and a 13-character code the
            // same way without the final pair, each group followed by a space. "189027512345678"
            // gives "1 89 02 75 123 456 78 ". Any other length is returned unchanged, and the
            // characters are not checked.
            string Result = string.Empty;
            if (nirCode.Length == 15)
            {
                Result += nirCode[0].ToString() + " ";
                Result += nirCode[1].ToString() + nirCode[2].ToString() + " ";
                Result += nirCode[3].ToString() + nirCode[4].ToString() + " ";
                Result += nirCode[5].ToString() + nirCode[6].ToString() + " ";
                Result += nirCode[7].ToString() + nirCode[8].ToString() + nirCode[9].ToString() + " ";
                Result += nirCode[10].ToString() + nirCode[11].ToString() + nirCode[12].ToString() + " ";
                Result += nirCode[13].ToString() + nirCode[14].ToString() + " ";
                return Result;
            }
            else if (nirCode.Length == 13)
            {
                Result += nirCode[0].ToString() + " ";
                Result += nirCode[1].ToString() + nirCode[2].ToString() + " ";
                Result += nirCode[3].ToString() + nirCode[4].ToString() + " ";
                Result += nirCode[5].ToString() + nirCode[6].ToString() + " ";
                Result += nirCode[7].ToString() + nirCode[8].ToString() + nirCode[9].ToString() + " ";
                Result += nirCode[10].ToString() + nirCode[11].ToString() + nirCode[12].ToString() + " ";
                return Result;
            }
            else
                return nirCode;
        }

        /// <summary>
        /// Transformation pour les noms de fichiers
        /// </summary>
        /// <param name="value">chaine source</param>
        /// <returns>une chaine avec comportant que des caracteres valides de nom de fichier</returns>
        public static string toValidFileName(string value)
        {
            string Result = string.Empty;
            char revChar = '\0';

            // Upper-cases first, so only capital accented letters need mapping: "l'été.txt" gives
            // "L ETE.TXT". Characters outside the lists, such as Æ or Ø, are kept as they are.
            char[] src = value.ToUpper().ToCharArray();
            char c;
            for (int i = 0; i < src.Length; i++)
            {
                c = src[i];
                revChar = c;
                if ("ÀÁÂÃÄÅ".IndexOf(c) >= 0) revChar = 'A';
                if ("Ç".IndexOf(c) >= 0) revChar = 'C';
                if ("ÈÉÊË".IndexOf(c) >= 0) revChar = 'E';
                if ("ÌÍÎÏ".IndexOf(c) >= 0) revChar = 'I';
                if ("ÒÓÔÕÖ".IndexOf(c) >= 0) revChar = 'O';
                if ("ÙÚÛÜ".IndexOf(c) >= 0) revChar = 'U';
                if ("Ý".IndexOf(c) >= 0) revChar = 'Y';
                if ("Ð".IndexOf(c) >= 0) revChar = 'D';
                if ("Ñ".IndexOf(c) >= 0) revChar = 'N';
                // Characters reserved in Windows file names, plus the apostrophe, become spaces
                // rather than being removed.
                if ("\\/:*?\"<>|'".IndexOf(c) >= 0) revChar = ' ';
                Result += revChar;
            }
            return Result;
        }

        /// <summary>
        /// Removes spaces and swaps every upper-case "2A" and "2B" for "19" and "18" so the code
        /// reads as a number. The code must then have 15 characters, and its last two must equal 97
        /// minus the first 13 digits modulo 97, written on two digits. A remainder of 20 needs
        /// "77"; a remainder of 92 needs "05".
        /// </summary>
        public static bool validateNIR(string nirCode)
        {
            nirCode = nirCode.Trim();
            nirCode = nirCode.Replace("2A", "19");
            nirCode = nirCode.Replace("2B", "18");
            nirCode = nirCode.Replace(" ", string.Empty);

            if (nirCode.Length != 15)
                return false;

            if (!IsNumeric(nirCode))
                return false;

            double nb;
            // A 13-digit number is below 2^53, so the double holds it exactly and the modulo is
            // exact.
            if (!double.TryParse(nirCode.Substring(0, 13), out nb))
                return false;
            else
                return ((97 - nb % 97).ToString("00") == nirCode.Substring(13, 2));
        }

        /// <summary>
        /// Returns at most length leading characters; a shorter string comes back whole.
        /// </summary>
        public static string leftChar(string value, int length)
        {
            if (value.Length < length) return value;

            return value.Substring(0, length);
        }


        /// <summary>
        /// Searches ordinally for the first occurrence: "key=value=x".SubstringAfter("=") gives
        /// "value=x". No occurrence gives an empty string, and a null or empty value returns source
        /// unchanged.
        /// </summary>
        public static string SubstringAfter(this string source, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return source;
            }

            var compareInfo = CultureInfo.InvariantCulture.CompareInfo;

            var index = compareInfo.IndexOf(source, value, CompareOptions.Ordinal);

            if (index < 0)
            {
                return string.Empty;
            }

            return source.Substring(index + value.Length);
        }

        /// <summary>
        /// Returns the text before the first ordinal occurrence: "key=value".SubstringBefore("=")
        /// gives "key". A null or empty value returns that value itself rather than source, and no
        /// occurrence gives an empty string.
        /// </summary>
        public static string SubstringBefore(this string source, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var compareInfo = CultureInfo.InvariantCulture.CompareInfo;

            var index = compareInfo.IndexOf(source, value, CompareOptions.Ordinal);

            if (index < 0)
            {
                return string.Empty;
            }

            return source.Substring(0, index);
        }
        /// <summary>
        /// Récupération de la valeur contenu dans une valeur xml
        /// </summary>
        /// <param name="psData"></param>
        /// <param name="psTag"></param>
        /// <returns></returns>
        public static string xmlGetValue(string psData, string psTag)
        {
            // Takes the text between the first "<tag>" and the next "</tag>". Tags with attributes
            // do not match. A missing tag gives an empty string. "<n>A &amp; B</n>" gives "A & B".
            string Result = GetItemString(psData, 1, "<" + psTag + ">");
            Result = GetItemString(Result, 0, "</" + psTag + ">");

            return htmlDecode(Result);
        }
        /// <summary>
        /// Formatage pour la récupération d'un texte issue d'une langage XHTML
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string htmlDecode(string value)
        {
            // Decodes only the named entities listed below; numeric references such as "&#233;"
            // are left as they are. The regex ignores case but the lookup does not, so "&Eacute;"
            // and "&eacute;" stay distinct.
            Dictionary<string, int> dic = new Dictionary<string, int>();

            #region Caractères spéciaux

            // The table is rebuilt on every call and maps each entity, ampersand and semicolon
            // included, to the code of its character.
            dic.Add("&quot;", (int)'"');
            dic.Add("&apos;", (int)'\'');
            dic.Add("&amp;", (int)'&');
            dic.Add("&lt;", (int)'<');
            dic.Add("&gt;", (int)'>');
            dic.Add("&nbsp;", (int)'\u00A0');
            dic.Add("&iexcl;", (int)'¡');
            dic.Add("&curren;", (int)'¤');
            dic.Add("&cent;", (int)'¢');
            dic.Add("&pound;", (int)'£');
            dic.Add("&yen;", (int)'¥');
            dic.Add("&brvbar;", (int)'¦');
            dic.Add("&sect;", (int)'§');
            dic.Add("&uml;", (int)'¨');
            dic.Add("&copy;", (int)'©');
            dic.Add("&ordf;", (int)'ª');
            dic.Add("&laquo;", (int)'«');
            dic.Add("&not;", (int)'¬');
            dic.Add("&shy;", (int)'\u00AD');
            dic.Add("&reg;", (int)'®');
            dic.Add("&trade;", (int)'™');
            dic.Add("&macr;", (int)'¯');
            dic.Add("&deg;", (int)'°');
            dic.Add("&plusmn;", (int)'±');
            dic.Add("&sup2;", (int)'²');
            dic.Add("&sup3;", (int)'³');
            dic.Add("&acute;", (int)'´');
            dic.Add("&micro;", (int)'µ');
            dic.Add("&para;", (int)'¶');
            dic.Add("&middot;", (int)'·');
            dic.Add("&cedil;", (int)'¸');
            dic.Add("&sup1;", (int)'¹');
            dic.Add("&ordm;", (int)'º');
            dic.Add("&raquo;", (int)'»');
            dic.Add("&frac14;", (int)'¼');
            dic.Add("&frac12;", (int)'½');
            dic.Add("&frac34;", (int)'¾');
            dic.Add("&iquest;", (int)'¿');
            dic.Add("&times;", (int)'×');
            dic.Add("&divide;", (int)'÷');
            dic.Add("&Agrave;", (int)'À');
            dic.Add("&Aacute;", (int)'Á');
            dic.Add("&Acirc;", (int)'Â');
            dic.Add("&Atilde;", (int)'Ã');
            dic.Add("&Auml;", (int)'Ä');
            dic.Add("&Aring;", (int)'Å');
            dic.Add("&AElig;", (int)'Æ');
            dic.Add("&Ccedil;", (int)'Ç');
            dic.Add("&Egrave;", (int)'È');
            dic.Add("&Eacute;", (int)'É');
            dic.Add("&Ecirc;", (int)'Ê');
            dic.Add("&Euml;", (int)'Ë');
            dic.Add("&Igrave;", (int)'Ì');
            dic.Add("&Iacute;", (int)'Í');
            dic.Add("&Icirc;", (int)'Î');
            dic.Add("&Iuml;", (int)'Ï');
            dic.Add("&ETH;", (int)'Ð');
            dic.Add("&Ntilde;", (int)'Ñ');
            dic.Add("&Ograve;", (int)'Ò');
            dic.Add("&Oacute;", (int)'Ó');
            dic.Add("&Ocirc;", (int)'Ô');
            dic.Add("&Otilde;", (int)'Õ');
            dic.Add("&Ouml;", (int)'Ö');
            dic.Add("&Oslash;", (int)'Ø');
            dic.Add("&Ugrave;", (int)'Ù');
            dic.Add("&Uacute;", (int)'Ú');
            dic.Add("&Ucirc;", (int)'Û');
            dic.Add("&Uuml;", (int)'Ü');
            dic.Add("&Yacute;", (int)'Ý');
            dic.Add("&THORN;", (int)'Þ');
            dic.Add("&szlig;", (int)'ß');
            dic.Add("&agrave;", (int)'à');
            dic.Add("&aacute;", (int)'á');
            dic.Add("&acirc;", (int)'â');
            dic.Add("&atilde;", (int)'ã');
            dic.Add("&auml;", (int)'ä');
            dic.Add("&aring;", (int)'å');
            dic.Add("&aelig;", (int)'æ');
            dic.Add("&ccedil;", (int)'ç');
            dic.Add("&egrave;", (int)'è');
            dic.Add("&eacute;", (int)'é');
            dic.Add("&ecirc;", (int)'ê');
            dic.Add("&euml;", (int)'ë');
            dic.Add("&igrave;", (int)'ì');
            dic.Add("&iacute;", (int)'í');
            dic.Add("&icirc;", (int)'î');
            dic.Add("&iuml;", (int)'ï');
            dic.Add("&eth;", (int)'ð');
            dic.Add("&ntilde;", (int)'ñ');
            dic.Add("&ograve;", (int)'ò');
            dic.Add("&oacute;", (int)'ó');
            dic.Add("&ocirc;", (int)'ô');
            dic.Add("&otilde;", (int)'õ');
            dic.Add("&ouml;", (int)'ö');
            dic.Add("&oslash;", (int)'ø');
            dic.Add("&ugrave;", (int)'ù');
            dic.Add("&uacute;", (int)'ú');
            dic.Add("&ucirc;", (int)'û');
            dic.Add("&uuml;", (int)'ü');
            dic.Add("&yacute;", (int)'ý');
            dic.Add("&thorn;", (int)'þ');
            dic.Add("&yuml;", (int)'ÿ');
            dic.Add("&OElig;", (int)'Œ');
            dic.Add("&oelig;", (int)'œ');
            dic.Add("&Scaron;", (int)'Š');
            dic.Add("&scaron;", (int)'š');
            dic.Add("&Yuml;", (int)'Ÿ');
            dic.Add("&circ;", (int)'ˆ');
            dic.Add("&tilde;", (int)'˜');
            dic.Add("&ensp;", (int)'\u2002');
            dic.Add("&emsp;", (int)'\u2003');
            dic.Add("&thinsp;", (int)'\u2009');
            dic.Add("&zwnj;", (int)'\u200C');
            dic.Add("&zwj;", (int)'\u200D');
            dic.Add("&lrm;", (int)'\u200E');
            dic.Add("&rlm;", (int)'\u200F');
            dic.Add("&ndash;", (int)'–');
            dic.Add("&mdash;", (int)'—');
            dic.Add("&lsquo;", (int)'‘');
            dic.Add("&rsquo;", (int)'’');
            dic.Add("&sbquo;", (int)'‚');
            dic.Add("&ldquo;", (int)'“');
            dic.Add("&rdquo;", (int)'”');
            dic.Add("&bdquo;", (int)'„');
            dic.Add("&dagger;", (int)'†');
            dic.Add("&Dagger;", (int)'‡');
            dic.Add("&hellip;", (int)'…');
            dic.Add("&permil;", (int)'‰');
            dic.Add("&lsaquo;", (int)'‹');
            dic.Add("&rsaquo;", (int)'›');
            dic.Add("&euro;", (int)'€');
            #endregion

            // A candidate entity is an ampersand, 2 to 6 letters or digits, and a semicolon;
            // longer names are never looked up.
            Regex reg = new Regex(@"&[a-zA-Z0-9]{2,6}\;", RegexOptions.IgnoreCase);
            if (reg.IsMatch(value))
            {
                // Matches are taken from the input before any replacement, so decoding is one
                // level deep: "&amp;lt;" becomes "&lt;". Unknown names are left unchanged.
                foreach (Match balise in reg.Matches(value))
                {
                    int code;
                    // Replacing by value changes every occurrence at once, so later matches of the
                    // same entity find nothing left to replace.
                    if (dic.TryGetValue(balise.Value, out code))
                        value = value.Replace(balise.Value, ((char)code).ToString());
                }
            }
            return value;
        }


    }
}
