    /*
     * Static string helpers for the game's Unity UI. They parse numbers without throwing and
     * return sentinel values instead. They build rich-text tags and convert a custom "<c=…&text>"
     * markup into Unity tags. They turn "#ddd" tokens into emoji quads, shorten large numbers to
     * localized "W"/"Y" forms, join strings, and hash. Most builders share one static
     * StringBuilder under one lock: each call clears it, fills it and returns ToString. Some calls
     * chain: ShowMillionUnits(long) produces the suffixed text that ShowMillionUnits(string)
     * localizes, and ShieldColorChars runs UITextToUnity before it strips color tags.
     */
    using DataPacker;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;
    using UnityEngine.UI;
    using UnityEngine;
    using System.Security.Cryptography;
    
    namespace com.bribevex.Common
    {
        public static class StringUtils
        {
            /// <summary>
            /// These are Color values for code that needs a UnityEngine.Color. The hex string
            /// constants below serve rich-text tags, which take a "#RRGGBB" string instead.
            /// </summary>
            public readonly static Color ColorGreen = new Color(0.16f, 0.88f, 0.16f);
            public readonly static Color ColorBlue = new Color(0.26f, 0.76f, 1f);
            public readonly static Color ColorPurple = new Color(0.82f, 0.2f, 1f);
            public readonly static Color ColorYellow = new Color(1f, 0.83f, 0.14f);
            public readonly static Color ColorRed = new Color(0.96f, 0.13f, 0.13f);
            public readonly static Color ColorWhite = new Color(0.82f, 0.82f, 0.82f);
            public readonly static Color ColorGray = new Color(0.56f, 0.56f, 0.56f);
            public readonly static Color ColorOrange = new Color(0.96f, 0.67f, 0.3f);
            public const string SystemQualityGreen = "#29E129";
            public const string SystemQualityRed = "#E12929";
            public const string SystemPaleYellow = "#C7B563";
            public const string SystemQualityYellow = "#FFCC00";
            public const string SystemQualityWhite = "#D1D1D1";
            public const string SystemQualityGray = "#909090";
            public const string SystemQualityBlue = "#2ECBFF";
            public const string SystemGray = "#909090";
            public const string SystemGrayNew = "#939191";
            public const string SystemPurple = "#D133FF";
            public const string SystemOrange = "#E69447";
            public const string SystemOrangeNew = "#D6A225";
            public const string SystemBlue = "#69A7FF";
            public const string SystemRed = "#FA5B71";
            public const string SystemRedNew = "#FC2020";
            public const string SystemWhite = "#FFFFFF";
            public const string JiBanWhite = "#DADADA";
            public const string JiBanGreen = "#51E845";
            public const string ToggleOff = "#83BC82";

            #region Symbol
            public const string TabString = "\t";
            public const string Colon = ":";
            public const string Divide = "/";
            public const string LeftDiagonal = Divide;
            public const string RightDiagonal = "\\";
            public const string Multiplicative = "x";
            public const string Percent = "%";
            public const string BracketSmallLeft = "(";
            public const string BracketSmallRight = ")";
            public const string BracketMiddleLeft = "[";
            public const string BracketMiddleRight = "]";
            public const string BracketBigLeft = "{";
            public const string BracketBigRight = "}";
            public const string Minus = "-";
            public const string Plus = "+";
            public const string Comma = ",";
            public const string Point = ".";
            public const string VerticalLine = "|";
            public const string UnderLine = "_";
            public const string Blank = " ";
            public const string Green = "#00FF00";
            public const string Red = "#FF0000";
            public const string Yellow = "#FFFF00";
            public const string White = "#FFFFFF";
            public const string Black = "#000000";
            /// <summary>
            /// FormatUIString turns "#n" into LineEnding after formatting. It is separate from
            /// NewLine ("&amp;n"), which only TransformString converts.
            /// </summary>
            public const string LineBreakInUI = "#n";
            public const string LineEnding = "\n";
            public static readonly string[] Diagonals = new string[] { LeftDiagonal, RightDiagonal };
            public static readonly string[] LineEndings = new string[] { "\n","\r\n" };
            public const string NewLine = "&n";
            public const string Star = "*";
            public const string WhiteSpace = " ";
            /// <summary>
            /// Each format takes the text as {0} and the tag value as {1}. FormatBlank uses this
            /// first one, which wraps {0} in a bold tag.
            /// </summary>
            private const string TextBlankFormat = "<b>{0}</b>";
            private const string TextItalicFormat = "<i>{0}</i>";
            private const string TextColorFormat = "<color={1}>{0}</color>";
            private const string TextSizeFormat = "<size={1}>{0}</size>";
            /// <summary>
            /// FormatImage fills the quad tag with name {0}, size {1} and width {2}. LinkFormat
            /// puts the text in square brackets inside an anchor whose href is {1}.
            /// </summary>
            private const string ImageFormat = "<quad name={0} size={1} width={2} />";
            private const string LinkFormat = "<a href={1}>[{0}]</a>";
            public const string CommnetLineKeywordString = "#";
            public const string MAX = "MAX";

            public const char StarChar = '*';
            public const char CommnetLineKeywordChar = '#';
            public const char TabChar = '\t';
            public const char VerticalLineChar = '|';
            public const char PercentChar = '%';
            public const char CommaChar = ',';
            public const char UnderLineChar = '_';
            public const char PointChar = '.';
            public const char WhiteSpaceChar = ' ';
            public const char DivideChar = '/';
            public const char RightDiagonalChar = '\\';
            public const char SemicolonChar = ';';
            #endregion

            /// <summary>
            /// These are digit-count thresholds for ShowMillionUnits(long). Numbers with fewer
            /// digits than Wlenght (or TWlenght when isTenWan) stay as they are, and numbers with
            /// YLimit or more digits get the "Y" suffix.
            /// </summary>
            private const int Wlenght = 5;
            private const int TWlenght = 6;
            private const int YLimit = 9;
            public static string FormatBlank(this string text)
            {
                return string.Format(TextBlankFormat, text);
            }

            /// <summary>
            /// The result is decided by the decimal digit count of number; no division is done. The
            /// "W"/"Y" suffix is the marker that ShowMillionUnits(string) reads. With isTenWan,
            /// 12345 has 5 digits, which is below 6, so "12345" is returned unchanged.
            /// </summary>
            public static string ShowMillionUnits(long number, bool isTenWan = false)
            {
                var numberStr = number.ToString();
                int length = numberStr.Length;
                int minLength = isTenWan ? TWlenght : Wlenght;
                if (length < minLength)
                    return numberStr;
                if (length < YLimit)
                    return numberStr.Substring(0, length - (isTenWan ? 4 : 4)) + "W";
                // 1234567890 has 10 digits, so it keeps 10 - 9 + 1 = 2 of them and gives "12Y".
                // The dropped digits are cut off, not rounded.
                return numberStr.Substring(0, length - YLimit + 1) + "Y";
            }

            /// <summary>
            /// Strips the final character and passes the remaining digits as the argument of the
            /// Wan or Yi text dictionary entry. Only "" is logged; a null string reaches Contains
            /// and throws.
            /// </summary>
            public static string ShowMillionUnits(this string number)
            {
                if (number == "")
                {
                    LogManager.LogWarning("string is null");
                    return "";
                }
                else
                {
                    // Contains looks anywhere in the string, but Substring always removes the last
                    // character, so the suffix must be the final character.
                    if (number.Contains("W"))
                    {
                        var str = number.Substring(0, number.Length - 1);
                        return (ManagerMediator.TextDict.GetString(TextDictType.Wan, str));
                    }
                    else if (number.Contains("Y"))
                    {
                        var str = number.Substring(0, number.Length - 1);
                        return (ManagerMediator.TextDict.GetString(TextDictType.Yi, str));
                    }
                    else
                        return number;
                }
            }

            public static string FormatItalic(this string text)
            {
                return string.Format(TextItalicFormat, text);
            }

            /// <summary>
            /// ToHtmlStringRGB gives six hex digits without alpha, so the color's alpha never
            /// reaches the tag.
            /// </summary>
            public static string FormatColor(this string text, Color color)
            {
                if (string.IsNullOrEmpty(text)) return string.Empty;

                return FormatColor(text, "#" + ColorUtility.ToHtmlStringRGB(color));
            }

            public static string FormatColor(this string text, string color)
            {
                // An empty color also returns an empty string, so the text vanishes instead of
                // passing through uncolored.
                if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(color))
                    return string.Empty;
                return string.Format(TextColorFormat, text, color);
            }

            public static string FormatSize(this string text, int size)
            {
                // A size of zero or less returns an empty string. In UITextToUnity this means an
                // "s=0" attribute erases its text.
                if (string.IsNullOrEmpty(text) || size <= 0)
                    return string.Empty;
                return string.Format(TextSizeFormat, text, size);
            }

            public static string FormatImage(this string text, int size, float width)
            {
                // All three arguments go through string.Format, so width is formatted with the
                // current culture.
                return string.Format(ImageFormat, text, size, width);
            }

            public static string FormatLink(this string text, string link)
            {
                return string.Format(LinkFormat, text, link);
            }

            /// <summary>
            /// Returns eight uppercase hex digits RRGGBBAA with no '#', the layout HexToColor reads
            /// back. Opaque red gives "FF0000FF".
            /// </summary>
            public static string ColorToHex(Color color)
            {
                int r = Mathf.RoundToInt(color.r * 255);
                int g = Mathf.RoundToInt(color.g * 255);
                int b = Mathf.RoundToInt(color.b * 255);
                int a = Mathf.RoundToInt(color.a * 255);
                return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
            }

            /// <summary>
            /// Needs at least eight hex characters and no leading '#'. Shorter input throws from
            /// Substring, and non-hex pairs throw from byte.Parse. A six-digit RGB string fails
            /// because it has no alpha pair.
            /// </summary>
            public static Color HexToColor(this string hex)
            {
                byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                byte cc = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                float r = br / 255f;
                float g = bg / 255f;
                float b = bb / 255f;
                float a = cc / 255f;
                return new Color(r, g, b, a);
            }

            /// <summary>
            /// Each "#" plus three digits token becomes a quad tag naming the emoji row's Icon, at
            /// size 28 and width 1. Digits 1 to 3 go through ToInt as the row index, so "#007"
            /// looks up row 7. Tokens with no matching row stay as plain text.
            /// </summary>
            public static string UIEmojiTextToLinkImageText(this string faceText)
            {
                // The MatchCollection keeps the string it was built from, so reassigning faceText
                // inside the loop does not change what is iterated.
                foreach (Match match in _faceRegex.Matches(faceText))
                {
                    var matchStr = match.Groups[0].ToString();
                    var index = matchStr.Substring(1, 3).ToInt();
                    if (ManagerMediator.DataManager.IsTableContainsRow<TableTemplateChatEmoji>(index))
                    {
                        var str = ManagerMediator.DataManager.GetTableData<TableTemplateChatEmoji>(index).Icon;
                        // string.Replace swaps every copy of the token at once. A later duplicate
                        // match then finds nothing left and changes nothing.
                        faceText = faceText.Replace(matchStr, str.ToString().FormatImage(28, 1));
                    }
                }
                return faceText;
            }

            public static int GetUIEmojiTextToLinkImageCount(this string faceText)
            {
                // Counts every token, whether or not the emoji table has a row for it.
                return _faceRegex.Matches(faceText).Count;
            }

            /// <summary>
            /// 去除文本中的emoji表情
            /// </summary>
            /// <param name="sourceText"></param>
            /// <returns></returns>
            public static string EmojiShield(this string sourceText)
            {
                // \p{Cs} matches single UTF-16 surrogate code units. So every character outside
                // the Basic Multilingual Plane is removed, which covers most emoji and other
                // characters too, while BMP symbols stay.
                return Regex.Replace(sourceText, @"\p{Cs}", "");
            }

            /// <summary>
            /// The width arrives through the callback after the font load finishes, not as a return
            /// value. It is the sum of each char's advance at fontSize. If loading fails or yields
            /// null, action receives 0, and a null action is skipped.
            /// </summary>
            public static void GetStrWight(this string sourceText, string fontPath, int fontSize, System.Action<int> action = null)
            {
                SDK.RFontLoader.Load(fontPath, (isOk, obj) =>
                {
                    int strWight = 0;

                    if (isOk && null != obj)
                    {
                        // Requests the glyphs at this size before the loop so that
                        // GetCharacterInfo can report their advance.
                        obj.RequestCharactersInTexture(sourceText, fontSize);

                        for (int i = 0; i < sourceText.Length; i++)
                        {
                            CharacterInfo info;
                            obj.GetCharacterInfo(sourceText[i], out info, fontSize);
                            strWight = info.advance + strWight;
                        }
                    }
                    if (null != action) action(strWight);
                }, true);
            }

            /// <summary>
            /// Takes up to lenght characters from startIndex. If a '#' lies in the last three kept
            /// characters, the cut moves to just before it, so a four-character "#ddd" token is
            /// never split. For "ab#123cd" with start 0 and length 4, the slice is "ab#1"; '#' is
            /// at index 2, so "ab" is returned.
            /// </summary>
            public static string InterceptionCompleteText(this string faceText, int startIndex, int lenght)
            {
                if (startIndex >= faceText.Length)
                {
                    LogManager.LogError("startIndex >= faceText.Length");
                    return string.Empty;
                }
                var endIndex = Math.Min(lenght, faceText.Length - startIndex);
                var interceptionText = faceText.Substring(startIndex, endIndex);
                int index = endIndex;
                var charList = interceptionText.ToCharArray();
                // The window begins at endIndex - 3 because only there would a '#' token lack
                // digits. A '#' four places from the end keeps all three of its digits.
                for (int i = Math.Max(endIndex - 3, 0); i < charList.Length; i++)
                {
                    if (charList[i] == '#')
                    {
                        index = i;
                        break;
                    }
                }
                return new string(charList, 0, index);
            }

            public static string FilterSpaceStr(string sourcestr)
            {
                // Removes every whitespace run anywhere in the string, not only at the ends: "a
                // b\tc" becomes "abc".
                return new Regex(@"\s{1,}", RegexOptions.IgnoreCase).Replace(sourcestr, string.Empty).Trim();
            }

            /// <summary>
            /// Matches the custom markup "&lt;c=" attributes "&amp;" text "&gt;". Both groups are
            /// lazy, so the attributes stop at the first '&amp;' and the text at the first '&gt;'.
            /// </summary>
            private readonly static Regex _textRegex = new Regex("<c=(.+?)&(.+?)>", RegexOptions.Compiled);

            /// <summary>
            /// UITextToUnity uses each pattern's array index as its switch case. Reordering this
            /// array changes which tag each pattern produces and how the tags nest.
            /// </summary>
            private readonly static Regex[] _textRegexes = new Regex[]
            {
                new Regex("c=#([0-9a-fA-F]+|red|green|blue|black|yellow|white)", RegexOptions.Compiled),
                new Regex("s=([0-9]+)", RegexOptions.Compiled),
                new Regex(",([b]+)", RegexOptions.Compiled),
                new Regex(",([i]+)", RegexOptions.Compiled)
            };

            /// <summary>
            /// An emoji token is '#' followed by exactly three digits; "#n" and "#12" do not match.
            /// </summary>
            private readonly static Regex _faceRegex = new Regex("#[0-9]{3}", RegexOptions.Compiled);

            /// <summary>
            /// For "&lt;c=#FF0000,s=20,b&amp;Hi&gt;", the text "Hi" is wrapped by color first, then
            /// size, then bold. The result is
            /// "&lt;b&gt;&lt;size=20&gt;&lt;color=#FF0000&gt;Hi&lt;/color&gt;&lt;/size&gt;&lt;/b&gt;",
            /// with color as the innermost tag.
            /// </summary>
            public static string UITextToUnity(this string outputText)
            {
                foreach (Match match in _textRegex.Matches(outputText))
                {
                    // The last group is the text after '&'; the first group holds the attributes.
                    var str = match.Groups[match.Groups.Count - 1].ToString();
                    for (int i = 0; i < _textRegexes.Length; i++)
                    {
                        foreach (var m in _textRegexes[i].Matches(match.ToString()))
                        {
                            var group = ((Match)m).Groups[1];
                            switch (i)
                            {
                                case 0:
                                    str = str.FormatColor("#" + group.ToString());
                                    break;
                                case 1:
                                    str = str.FormatSize(group.ToString().ToInt());
                                    break;
                                case 2:
                                    str = str.FormatBlank();
                                    break;
                                case 3:
                                    str = str.FormatItalic();
                                    break;
                            }
                        }
                    }
                    // Replace swaps every identical copy of this markup in the output, not just
                    // the matched one.
                    outputText = outputText.Replace(match.ToString(), str);
                }
                return outputText;
            }

            #region 秘书翻译字符过滤
            public static string KeywordShield(this string sourceText)
            {
                return sourceText;
            }
            #endregion

            /// <summary>
            /// 屏蔽特殊字符（<color=XX>）
            /// </summary>
            /// <param name="sourceText"></param>
            /// <returns></returns>
            public static string ShieldColorChars(this string sourceText)
            {
                // UITextToUnity runs first so that colors written in "<c=…>" markup become color
                // tags and are stripped too. Size, bold and italic tags remain.
                var re = new Regex("<color=#([0-9a-fA-F]+|red|green|blue|black|yellow|white)>|</color>", RegexOptions.Compiled);
                sourceText = sourceText.UITextToUnity();
                sourceText = re.Replace(sourceText, "");
                return sourceText;
            }

            #region 前端显示方式

            /// <summary>
            /// 将传入的内容,前后加括号
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            public static string GetBraceText(this string str)
            {
                // "5" becomes "(5)". Like every builder here, this clears the shared buffer first.
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    s_StringBuilder.Append(BracketSmallLeft);
                    s_StringBuilder.Append(str);
                    s_StringBuilder.Append(BracketSmallRight);
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// 两个字符串中,加空格
            /// </summary>
            /// <param name="str1"></param>
            /// <param name="str2"></param>
            /// <returns></returns>
            public static string GetBlankText(string str1, string str2)
            {
                // "a" and "b" become "a b".
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    s_StringBuilder.Append(str1);
                    s_StringBuilder.Append(WhiteSpace);
                    s_StringBuilder.Append(str2);
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// 将传入的内容,前后加括号,并在后面加百分号
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            public static string GetPerText(this string str)
            {
                // "50" becomes "(50%)".
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    s_StringBuilder.Append(BracketSmallLeft);
                    s_StringBuilder.Append(str);
                    s_StringBuilder.Append(Percent);
                    s_StringBuilder.Append(BracketSmallRight);
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// 传入两个字符串,将两个字符串转换成(sCur/sMax)的格式输出
            /// </summary>
            /// <param name="sCur"></param>
            /// <param name="sMax"></param>
            /// <returns></returns>
            public static string GetBracketsText(string sCur, string sMax)
            {
                // "3" and "10" become "(3/10)".
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    s_StringBuilder.Append(BracketSmallLeft);
                    s_StringBuilder.Append(sCur);
                    s_StringBuilder.Append(Divide);
                    s_StringBuilder.Append(sMax);
                    s_StringBuilder.Append(BracketSmallRight);
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// 传入两个数字,将两个数字转换成(sCur/sMax)的格式输出
            /// </summary>
            /// <param name="sCur"></param>
            /// <param name="sMax"></param>
            /// <returns></returns>
            public static string GetBracketsText(int iCur, int iMax)
            {
                // The integers are converted with ToString() under the current culture before they
                // are bracketed.
                return GetBracketsText(iCur.ToString(), iMax.ToString());
            }

            /// <summary>
            /// 传入一个字符串,将字符串转换成[str]的格式输出
            /// </summary>
            /// <param name="sStr"></param>
            /// <returns></returns>
            public static string GetBracketsText(this string sStr)
            {
                // "Sword" becomes "[Sword]", with square brackets instead of round ones.
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    s_StringBuilder.Append(BracketMiddleLeft);
                    s_StringBuilder.Append(sStr);
                    s_StringBuilder.Append(BracketMiddleRight);
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// 传入两个字符串,将两个字符串转换成(sCur/sMax)的格式输出
            /// </summary>
            /// <param name="sCur"></param>
            /// <param name="sMax"></param>
            /// <returns></returns>
            public static string GetDivideText(string sCur, string sMax)
            {
                // Adds no parentheses: 3 and 10 give "3/10".
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    s_StringBuilder.Append(sCur);
                    s_StringBuilder.Append(Divide);
                    s_StringBuilder.Append(sMax);
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// 传入两个数字,将两个数字转换成(sCur/sMax)的格式输出
            /// </summary>
            /// <param name="sCur"></param>
            /// <param name="sMax"></param>
            /// <returns></returns>
            public static string GetDivideText(int iCur, int iMax)
            {
                return GetDivideText(iCur.ToString(), iMax.ToString());
            }

            /// <summary>
            /// "HP" and "10" give "HP:10".
            /// </summary>
            public static string GetColonText(string sPre, string sStd)
            {
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    s_StringBuilder.Append(sPre);
                    s_StringBuilder.Append(Colon);
                    s_StringBuilder.Append(sStd);
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// Plain concatenation through the shared buffer: "ab" and "cd" give "abcd".
            /// </summary>
            public static string AddText(string str1, string str2)
            {
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    s_StringBuilder.Append(str1);
                    s_StringBuilder.Append(str2);
                    return s_StringBuilder.ToString();
                }
            }
            #endregion


            /// <summary>
            /// 将字符串拼接成一个字符串,重载函数,字符串数组
            /// </summary>
            /// <param name="strings"></param>
            /// <returns> string</returns>
            public static string LinkText(params string[] strings)
            {
                // A call with only string arguments binds to this overload; mixed types bind to
                // the object[] one. Null strings append nothing.
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    for (int i = 0, length = strings.Length; i < length; i++)
                    {
                        s_StringBuilder.Append(strings[i]);
                    }
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// The separator goes only between items: "," with "a", "b", "c" gives "a,b,c". An
            /// empty array gives "".
            /// </summary>
            public static string LinkTextWithSplitString(string splitString, params string[] strs)
            {
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    for (int i = 0, length = strs.Length; i < length; i++)
                    {
                        if (i != 0)
                        {
                            s_StringBuilder.Append(splitString);
                        }
                        s_StringBuilder.Append(strs[i]);
                    }
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// Same rules as the params overload, for a List: the separator goes only between
            /// elements.
            /// </summary>
            public static string LinkTextWithSplitString(string splitString, List<string> strs)
            {
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    for (int i = 0, length = strs.Count; i < length; i++)
                    {
                        if (i != 0)
                        {
                            s_StringBuilder.Append(splitString);
                        }
                        s_StringBuilder.Append(strs[i]);
                    }
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// The end string follows every item, the last one included: ";" with "a", "b" gives
            /// "a;b;".
            /// </summary>
            public static string LinkTextWithEndString(string endString, params string[] strs)
            {
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    for (int i = 0, length = strs.Length; i < length; i++)
                    {
                        s_StringBuilder.Append(strs[i]);
                        s_StringBuilder.Append(endString);
                    }
                    return s_StringBuilder.ToString();
                }
            }
            /// <summary>
            /// 将字符串拼接成一个字符串,重载函数,object数组
            /// </summary>
            /// <param name="objects"></param>
            /// <returns> string</returns>
            public static string LinkText(params object[] objects)
            {
                // Null entries are skipped; every other entry is appended through
                // StringBuilder.Append(object), which uses its ToString.
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    for (int i = 0, length = objects.Length; i < length; i++)
                    {
                        if (objects[i] == null) continue;

                        s_StringBuilder.Append(objects[i]);
                    }
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// 字符串转换成bool值, 如果转换异常,会打印Log,返回false;
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            public static bool ToBool(this string str)
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case with surrounding
                // whitespace, and returns false for null. Any other text throws FormatException,
                // which is logged here and mapped to false.
                try
                {
                    return Convert.ToBoolean(str);
                }
                catch (Exception exception)
                {
                    LogManager.LogError(exception, " StringToBool error from ", str);
                    return false;
                }
            }

            /// <summary>
            /// 将数字字符串转换为int型数值
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            public static int ToInt(this string str)
            {
                // A hand-written parser: each char minus 48 ('0') must be 0 to 9, and '-' is
                // allowed only at index 0. There is no '+', whitespace or separator support. ""
                // and "-" give 0, and any bad char returns -1, the same result as "-1"; use
                // TryToInt when that matters. For "-42", the sign is noted, ret goes 4 then 42,
                // and the result is -42.
                int ret = 0;
                bool bPositive = true;
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] == '-')
                    {
                        if (0 == i)
                        {
                            bPositive = false;
                        }
                        else
                        {
                            // Only a misplaced '-' is logged; other bad characters return -1
                            // silently.
                            LogManager.LogError(" StringToInt error from ", str);
                            return -1;
                        }
                    }
                    else
                    {
                        int res = str[i] - 48;

                        if (res < 0 || res > 9) return -1;
                        ret = ret * 10 + res;
                    }
                }

                if (!bPositive)
                {
                    ret = -ret;
                }
                return ret;
            }

            /// <summary>
            /// Same character rules as ToInt. On failure value keeps the digits read so far, so
            /// "12a" returns false with value 12. "" returns true with 0.
            /// </summary>
            public static bool TryToInt(this string str, out int value)
            {
                value = 0;
                bool bPositive = true;
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] == '-')
                    {
                        if (0 == i)
                        {
                            bPositive = false;
                        }
                        else
                        {
                            LogManager.LogError(" StringTryToInt error from ", str);
                            return false;
                        }
                    }
                    else
                    {
                        int res = str[i] - 48;
                        if (res < 0 || res > 9) return false;
                        value = value * 10 + res;
                    }
                }
                if (!bPositive)
                {
                    value = -value;
                }
                return true;
            }

            /// <summary>
            /// StringSplitOptions.None keeps empty pieces, so "1,,3" with "," logs and yields
            /// [1,0,3] because ToInt("") is 0. A piece like "x" becomes -1. A null or empty input
            /// or separator returns an empty array.
            /// </summary>
            public static int[] ToIntArray(this string str, string splitString)
            {
                try
                {
                    if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(splitString))
                        return new int[0];
                    var arr = str.Split(new string[] { splitString }, StringSplitOptions.None);
                    var values = new int[arr.Length];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (string.IsNullOrEmpty(arr[i]))
                            LogManager.LogError("Can't convert [", str, "] to int array");
                        values[i] = arr[i].ToInt();
                    }
                    return values;
                }
                catch (System.Exception e)
                {
                    LogManager.LogError("Can't convert [", str, "] to int array ", e);
                    return new int[0];
                }
            }

            /// <summary>
            /// 字符串转化为非负int型
            /// </summary>
            /// <param name="str">目标字符串</param>
            /// <returns>返回结果</returns>
            public static uint ToUInt(this string str)
            {
                // uint.MaxValue marks failure for any '-' or non-digit; "" returns 0.
                uint u = 0;
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] == '-')
                    {
                        LogManager.LogError(" ToUInt error from ", str);
                        return uint.MaxValue;
                    }
                    else
                    {
                        int res = str[i] - 48;
                        if (res < 0 || res > 9) return uint.MaxValue;
                        u = u * 10 + (uint)res;
                    }
                }

                return u;
            }

            /// <summary>
            /// 字符串转long类型
            /// </summary>
            /// <param name="str">目标字符串</param>
            /// <returns>返回结果</returns>
            public static long ToLong(this string str)
            {
                // Same rules as ToInt but accumulates into a long; -1 marks a misplaced '-' or a
                // non-digit.
                long l = 0;
                bool bPositive = true;
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] == '-')
                    {
                        if (0 == i)
                        {
                            bPositive = false;
                        }
                        else
                        {
                            LogManager.LogError(" ToLong error from ", str);
                            return -1;
                        }
                    }
                    else
                    {
                        int res = str[i] - 48;

                        if (res < 0 || res > 9) return -1;
                        l = l * 10 + res;
                    }
                }

                if (!bPositive)
                {
                    l = -l;
                }
                return l;
            }

            /// <summary>
            /// 字符串转ulong类型
            /// </summary>
            /// <param name="str">字符串</param>
            /// <returns>返回结果</returns>
            public static ulong ToULong(this string str)
            {
                // ulong.MaxValue marks failure for any '-' or non-digit; "" returns 0.
                ulong l = 0;
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] == '-')
                    {
                        LogManager.LogError(" ToULong error from ", str);
                        return ulong.MaxValue;
                    }
                    else
                    {
                        int res = str[i] - 48;
                        if (res < 0 || res > 9) return ulong.MaxValue;
                        l = l * 10 + (ulong)res;
                    }
                }

                return l;
            }

            /// <summary>
            /// 将数字字符串转换为Float型数值
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            public static float ToFloat(this string str)
            {
                // While weight is 0, digits build the integer part. After '.', each digit adds
                // digit × weight and weight shrinks tenfold. "3.25" goes 3, then 3.2, then 3.25,
                // within float rounding. Any other char, such as an exponent 'e', returns -1.
                float ret = 0.0f;
                bool bPositive = true;
                // Once MathUtils.IsEqual reports that weight has reached delta, the loop stops and
                // later fractional digits are ignored.
                const float delta = 0.000001f;
                float weight = 0.0f;

                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] == '-')
                    {
                        if (0 == i)
                        {
                            bPositive = false;
                        }
                        else
                        {
                            LogManager.LogError(" ToFloat error from ", str);
                            return -1;
                        }
                    }
                    else if (str[i] == '.')
                    {
                        weight = 0.1f;
                    }
                    else
                    {
                        int res = str[i] - 48;

                        if (res < 0 || res > 9) return -1;

                        // A zero weight means no '.' has been seen yet, so the digit extends the
                        // integer part.
                        if (MathUtils.IsEqual(weight, 0))
                            ret = ret * 10 + res;
                        else
                        {
                            ret += res * weight;
                            weight *= 0.1f;
                            if (MathUtils.IsEqual(weight, delta))
                                break;
                        }
                    }
                }

                if (!bPositive)
                {
                    ret = -ret;
                }
                return ret;
            }

            /// <summary>
            /// Uses ToFloat's character rules but only checks them. Any number of '.' pass, '-'
            /// must be at index 0, and "", "-" and "1.2.3" all return true.
            /// </summary>
            public static bool IsNumeric(this string str)
            {
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] == '-')
                    {
                        if (i != 0)
                        {
                            LogManager.LogWarning("IsNumeric StringToInt error from ", str);
                            return false;
                        }
                    }
                    else if (str[i] == '.')
                    {
                        continue;
                    }
                    else
                    {
                        int res = str[i] - 48;

                        if (res < 0 || res > 9) return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// 将数字字符串转换为Float型数值，并将精度转换为最多不超过小数点后两位（或七位小数）
            /// </summary>
            /// <param name="str">数字字符串</param>
            /// <param name="isFloatHighPrecision">是否将float转为小数点后七位的特殊处理</param>
            /// <returns>转换后的Float字符串</returns>
            public static string ToLimitedPrecisionDecimalString(this string str, bool isFloatHighPrecision)
            {
                // ToFloat does not throw on bad input; its -1 result formats as "-1" instead of
                // reaching the catch. "#0.##" keeps at least one integer digit and up to two
                // rounded decimals, dropping trailing zeros: "3.14159" gives "3.14", "2.50" gives
                // "2.5" and ".5" gives "0.5". Convert.ToDecimal(float) keeps at most seven
                // significant digits, and the decimal separator follows the current culture.
                try
                {
                    var val = ToFloat(str);
                    if (isFloatHighPrecision)
                    {
                        return Convert.ToDecimal(val).ToString("#0.#######");
                    }
                    else
                    {
                        return Convert.ToDecimal(val).ToString("#0.##");
                    }
                }
                catch (Exception exception)
                {
                    LogManager.LogError(exception, " StringToLimitedPrecisionDecimalString error from ", str);
                    return string.Empty;
                }
            }

            /// <summary>
            /// 将逗号分割字符串转换为Vector3数值
            /// </summary>
            /// <param name="target"></param>
            /// <returns></returns>
            public static Vector3 ToVector3(this string str)
            {
                // Needs exactly three comma-separated parts, or the zero vector is returned; only
                // empty input is logged. Each part goes through ToFloat, so "1,2.5,-3" gives
                // (1,2.5,-3). "1, 2, 3" gives (1,-1,-1) because the spaces are invalid characters.
                if (string.IsNullOrEmpty(str))
                {
                    LogManager.LogError("StringToVector3 error from ", str);
                    return Vector3.zero;
                }
                var nums = str.Split(',');
                if (nums.Length != 3)
                    return Vector3.zero;

                return new Vector3(ToFloat(nums[0]), ToFloat(nums[1]), ToFloat(nums[2]));
            }

            /// <summary>
            /// Maps a type name without namespace to a name-to-value map from TypeUtils. ToEnum
            /// fills it the first time each type is asked for.
            /// </summary>
            private readonly static SortedDictionary<string, SortedDictionary<string, object>> _enumMaps = new SortedDictionary<string, SortedDictionary<string, object>>();

            /// <summary>
            /// 将字符串转换成枚举
            /// </summary>
            /// <typeparam name="T">枚举类型</typeparam>
            /// <param name="str">目标字符串</param>
            /// <param name="defaultEnum">默认枚举对象</param>
            /// <returns></returns>
            public static T ToEnum<T>(this string str, T defaultEnum)
            {
                // The lookup is an exact key match on str as given. Unknown names, empty input and
                // any exception all return defaultEnum. The first call for a type builds and
                // stores its map, and later calls reuse it.
                if (string.IsNullOrEmpty(str))
                {
                    LogManager.LogError(" StringToEnum error from ", str);
                    return defaultEnum;
                }

                try
                {
                    var key = TypeUtils.GetTypeNameWithoutNamespace<T>();
                    SortedDictionary<string, object> map;
                    if (!_enumMaps.TryGetValue(key, out map))
                    {
                        map = TypeUtils.GetEnumSortedDictionary<T>();
                        _enumMaps.Add(key, map);
                    }

                    object value;
                    if (!map.TryGetValue(str, out value))
                        return defaultEnum;

                    return (T)value;
                }
                catch (Exception exception)
                {
                    LogManager.LogError(exception, " StringToEnum error from ", str);
                    return defaultEnum;
                }
            }

            /// <summary>
            /// 从表找出的字符转化为可用字符
            /// </summary>
            /// <param name="str">目标字符串</param>
            /// <returns></returns>
            public static string TransformString(this string str)
            {
                // "&n" becomes LineEnding and "&r" becomes a space: "a&nb&rc" gives "a\nb c".
                return str.Replace(StringUtils.NewLine, StringUtils.LineEnding).Replace("&r", WhiteSpace);
            }

            public static bool IsValidTabString(this string str)
            {
                // Rejects null, empty and the literal "-1"; "0" and " " count as valid.
                return !string.IsNullOrEmpty(str) && !"-1".Equals(str);
            }

            /// <summary>
            /// 计算指定字符出现次数
            /// </summary>
            /// <param name="str">字符串</param>
            /// <param name="value">指定字符列表</param>
            /// <param name="startIndex">起始位置</param>
            /// <returns></returns>
            public static int CalcIndexCount(this string str, char value, int startIndex = 0)
            {
                // Counts matches at or after startIndex, restarting each search one past the
                // previous hit: "a,b,c" with ',' gives 2. A startIndex past the end throws from
                // IndexOf.
                int index = str.IndexOf(value, startIndex);
                int count = 0;
                while (-1 != index)
                {
                    count++;
                    index = str.IndexOf(value, ++index);
                }
                return count;
            }

            public static string GetLastSplitString(this string str, char splitChar)
            {
                // "a/b/c" with '/' gives "c". A trailing separator gives "", no separator returns
                // the whole string, and null or empty gives "".
                if (string.IsNullOrEmpty(str))
                    return string.Empty;

                int lastIndex = str.LastIndexOf(splitChar);
                if (lastIndex < 0 || lastIndex > str.Length)
                    return str;

                return lastIndex != str.Length ? str.Substring(lastIndex + 1, str.Length - lastIndex - 1) : string.Empty;
            }

            public static string GetSplitStringExceptFirst(this string str, char splitChar)
            {
                if (string.IsNullOrEmpty(str))
                    return string.Empty;
                // Returns everything after the first separator: "a.b.c" with '.' gives "b.c". With
                // no separator the input is returned unchanged.
                int lastIndex = str.IndexOf(splitChar);
                if (lastIndex >= 0)
                {
                    return str.Substring(lastIndex + 1);
                }
                return str;
            }

            public static string FormatUIString(this string format, params object[] args)
            {
                // An empty format returns "" before the lock is taken. Bad placeholders throw
                // FormatException from AppendFormat, and the next call's clear discards the
                // partial buffer.
                if (string.IsNullOrEmpty(format))
                    return string.Empty;
                lock (s_StringBuilderLock)
                {
                    s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    s_StringBuilder.AppendFormat(format, args);
                    // Runs after formatting, so "#n" inside the arguments also becomes a line
                    // break.
                    s_StringBuilder.Replace(StringUtils.LineBreakInUI, StringUtils.LineEnding);
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// 下划线命名方式转换为帕斯卡（驼峰标识）命名方式
            /// </summary>
            /// <param name="underLineName"></param>
            /// <param name="frontUpperCharCount"></param>
            /// <returns></returns>
            public static string UndleLineToPascalName(string underLineName, int frontUpperCharCount = 1)
            {
                // Lowercases, splits on '_', uppercases the first frontUpperCharCount chars of the
                // first segment and the first char of each other segment, then joins.
                // "ITEM_NAME_ID" gives "ItemNameId", or "ITemNameId" with 2. Double underscores
                // leave empty segments that vanish in the join. A first segment shorter than
                // frontUpperCharCount throws from Substring.
                lock (s_StringBuilderLock)
                {
                    if (string.IsNullOrEmpty(underLineName)) return string.Empty;

                    var strs = underLineName.Trim().ToLowerInvariant().Split(new char[] { '_' });

                    for (int i = 0; i < strs.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(strs[i]))
                        {
                            if (i == 0)
                            {
                                var front = strs[i].Substring(0, frontUpperCharCount);
                                // string has no four-argument Replace, so this calls the extension
                                // below and affects only the first front.Length chars.
                                strs[i] = strs[i].Replace(front, front.ToUpperInvariant(), 0, front.Length);
                            }
                            else
                            {
                                strs[i] = strs[i].Replace(strs[i][0].ToString(), strs[i][0].ToString().ToUpperInvariant(), 0, 1);
                            }
                        }
                    }

                    // The buffer is filled only after the loop because the Replace calls above
                    // clear this same shared builder.
                    s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    foreach (var s in strs)
                        s_StringBuilder.Append(s);
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// Replaces oldStr only inside [index, index + count) of str through
            /// StringBuilder.Replace: "aaa", "a", "b", 1, 1 gives "aba". A range outside str
            /// throws.
            /// </summary>
            public static string Replace(this string str, string oldStr, string newStr, int index, int count)
            {
                lock (s_StringBuilderLock)
                {
                    s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    s_StringBuilder.Append(str);
                    s_StringBuilder.Replace(oldStr, newStr, index, count);
                    return s_StringBuilder.ToString();
                }
            }

            public static string GetMD5(string str)
            {
                // Hashes the UTF-8 bytes of str, giving 32 lowercase hex chars.
                return GetMD5(Encoding.UTF8.GetBytes(str));
            }

            public static string GetMD5(byte[] bytes)
            {
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    return GetMD5FromHash(md5.ComputeHash(bytes));
                }
            }

            /// <summary>
            /// Writes two lowercase hex digits per byte, in order, for any byte array.
            /// </summary>
            public static string GetMD5FromHash(byte[] hashData)
            {
                lock (s_StringBuilderLock)
                {
                    if (s_StringBuilder.Length > 0)
                        s_StringBuilder.Remove(0, s_StringBuilder.Length);
                    for (int i = 0; i < hashData.Length; i++)
                    {
                        s_StringBuilder.Append(hashData[i].ToString("x2"));
                    }
                    return s_StringBuilder.ToString();
                }
            }

            /// <summary>
            /// A shared scratch buffer. Every user takes s_StringBuilderLock, clears the buffer
            /// first and returns ToString, so callers get independent strings. Clearing first also
            /// discards whatever a call that threw midway left behind.
            /// </summary>
            private readonly static StringBuilder s_StringBuilder = new StringBuilder();
            /// <summary>
            /// Monitor locks are reentrant, so a method holding this lock can call another that
            /// takes it, as UndleLineToPascalName does with Replace. The inner call clears the
            /// buffer, though.
            /// </summary>
            private readonly static object s_StringBuilderLock = new object();

            public static string ArabNumberToChn(decimal arab)
            {
                // The custom format puts a literal letter marker after each integer digit position
                // and keeps up to two decimals; InvariantCulture fixes '.' and '-'. The first
                // regex drops everything before the first non-zero digit and collapses zero runs,
                // keeping a higher marker (F to L) where a run reaches one. The second regex swaps
                // every remaining char for one glyph, picked from the lookup string by the char's
                // code minus '-'.
                return Regex.Replace(
                     Regex.Replace(arab.ToString("#L#E#D#C#K#E#D#C#J#E#D#C#I#E#D#C#H#E#D#C#G#E#D#C#F#E#D#C#.##", CultureInfo.InvariantCulture),
                        @"((?<=-|^)[^1-9]*)|((?'z'0)[0A-E]*((?=[1-9])|(?'-z'(?=[F-L\.]|$))))|((?'b'[F-L])(?'z'0)[0A-L]*((?=[1-9])|(?'-z'(?=[\.]|$))))",
                        "${b}${z}"), ".", m => "负 空零一二三四五六七八九空空空空空空空分角十百千万亿兆京垓秭穰"[m.Value[0] - '-'].ToString());
            }

            public static int GetEncoderLength(this string str)
            {
                // Null or empty returns 0 before the shared encoder is touched.
                if (string.IsNullOrEmpty(str))
                    return 0;
                // Counts the bytes Encoding.Unicode needs, two per UTF-16 code unit, so "ab" gives
                // 4. Passing true for flush resets the encoder, so nothing carries over between
                // calls.
                return s_Encoder.GetByteCount(str.ToCharArray(), 0, str.Length, true);
            }

            /// <summary>
            /// The UTF-16 encoder shared by every GetEncoderLength call.
            /// </summary>
            private readonly static Encoder s_Encoder = Encoding.Unicode.GetEncoder();
        }
    }
