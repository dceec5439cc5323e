/*
 * Translates user-visible strings by looking them up in four key-to-text tables loaded through
 * CsResources for one locale. A SetRennetorServerLanguage method first turns a CAD language string
 * into a locale such as fr_FR, stores it in RennetorLanguage and loads tables; the library and
 * Rennetor-error tables can also load later, on first use, from whatever RennetorLanguage then
 * holds. The Localize methods return the table text with escapes undone and the $TRANSLATE$ marker
 * removed, and fall back to the input key when a lookup fails. The LocalizeAndCapitalize methods
 * add English title casing when the locale is en_US.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Rennetor.ComAddIn.AddIn
{
    public static class LocalizationHelper
    {
        /// <summary>
        /// Only read and written through CurrentCADLanguage; the language conversions below do not
        /// set it.
        /// </summary>
        static private CurrenLanguageInCAD m_CurrentLanguageInCAD;
        /// <summary>
        /// Stays null until one of the SetRennetorServerLanguage methods or a locale conversion
        /// runs. The LocalizeAndCapitalize methods dereference it and throw before then.
        /// </summary>
        public static string _rennetorLanguage = null;

        /// <summary>
        /// StringTranslator and ErrorTranslator are loaded only by the SetRennetorServerLanguage
        /// methods; while they are null, every lookup in them fails and returns the input
        /// unchanged.
        /// </summary>
        private static Dictionary<String, String> StringTranslator = null;
        private static Dictionary<String, String> ErrorTranslator = null;
        private static Dictionary<String, String> RennetorResourceTranslator = null;
        private static Dictionary<String, String> RennetorErrorTranslator = null;

        /// <summary>
        /// Lower-case English words that LocalizeAndCapitalize and
        /// LocalizeAndCapitalizeRennetorResource leave uncapitalized; the list stays empty until a
        /// SetRennetorServerLanguage method runs.
        /// </summary>
        private static List<String> noCapWords = new List<String>(19);
        
        public static CurrenLanguageInCAD CurrentCADLanguage
        {
            get { return m_CurrentLanguageInCAD; }
            set { m_CurrentLanguageInCAD = value; }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static void SetRennetorServerLanguage(String CADLanguage)
        {
            // Uses the enum-based conversion, so inputs such as "french" or "chinese-simplified"
            // are accepted, and RennetorLanguage is set as a side effect.
            String csLanguage = CurrentCADLanguageInCSFormat(CADLanguage);
            // Sets a process environment variable whose name begins with "-D", and loads only the
            // resource and error tables. The library and Rennetor error tables are cleared, so that
            // they load lazily in the new language.
            Environment.SetEnvironmentVariable("-Dcs.locale", csLanguage);
            StringTranslator = CsResources.GetLanguageResource(CsResources.GetLanguageResourceName(csLanguage, "resource"));
            ErrorTranslator = CsResources.GetLanguageResource(CsResources.GetLanguageResourceName(csLanguage, "error"));
            RennetorResourceTranslator = null;
            RennetorErrorTranslator = null;
                                    
            // Appends all nineteen words again on every call; Contains only tests membership, so
            // the repeats do not change any capitalization result.
            noCapWords.Add("a");noCapWords.Add("an");noCapWords.Add("at");noCapWords.Add("and");
            noCapWords.Add("but");noCapWords.Add("by");noCapWords.Add("for");noCapWords.Add("from");
            noCapWords.Add("in");noCapWords.Add("near");noCapWords.Add("of");noCapWords.Add("off");
            noCapWords.Add("on");noCapWords.Add("or");noCapWords.Add("so");noCapWords.Add("the");
            noCapWords.Add("to");noCapWords.Add("vs");noCapWords.Add("with");
        }


        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static void SetRennetorServerLanguage2(String CADLanguage)
        {
            // Unlike the method above, the input must be an exact culture code such as "de-DE",
            // all four tables are loaded at once, and no environment variable is set.
            String csLanguage = CurrentCADLanguageInCSFormat2(CADLanguage);
            StringTranslator = CsResources.GetLanguageResource(CsResources.GetLanguageResourceName(csLanguage, "resource"));
            ErrorTranslator = CsResources.GetLanguageResource(CsResources.GetLanguageResourceName(csLanguage, "error"));
            RennetorResourceTranslator = CsResources.GetLanguageResource(CsResources.GetLanguageResourceName(csLanguage, "library"));
            RennetorErrorTranslator = CsResources.GetLanguageResource(CsResources.GetLanguageResourceName(csLanguage, "rennetorError"));

            
            noCapWords.Add("a"); noCapWords.Add("an"); noCapWords.Add("at"); noCapWords.Add("and");
            noCapWords.Add("but"); noCapWords.Add("by"); noCapWords.Add("for"); noCapWords.Add("from");
            noCapWords.Add("in"); noCapWords.Add("near"); noCapWords.Add("of"); noCapWords.Add("off");
            noCapWords.Add("on"); noCapWords.Add("or"); noCapWords.Add("so"); noCapWords.Add("the");
            noCapWords.Add("to"); noCapWords.Add("vs"); noCapWords.Add("with");
        }

        /// <summary>
        /// Read by the capitalizing methods and by the lazy loads of the library and Rennetor-error
        /// tables; assigning it directly does not reload StringTranslator or ErrorTranslator.
        /// </summary>
        public static string RennetorLanguage
        {
            get { return _rennetorLanguage; }
            set
            {
                _rennetorLanguage = value;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static String CurrentCADLanguageInCSFormat2(String CADLanguage)
        {
           // Case-sensitive exact match: "de-DE" gives de_DE, but "de-de", "de-AT" or null fall to
           // the default and give en_US. The result is also stored in RennetorLanguage.
           switch (CADLanguage)
            {
                case "zh-TW":
                    RennetorLanguage = "zh_TW";
                    break;
                case "zh-CN":
                    RennetorLanguage = "zh_CN";
                    break;
                case "fr-FR":
                    RennetorLanguage = "fr_FR";
                    break;
                case "de-DE":
                    RennetorLanguage = "de_DE";
                    break;
                case "it-IT":
                    RennetorLanguage = "it_IT";
                    break;
                case "ja-JP":
                    RennetorLanguage = "ja_JP";
                    break;
                case "ko-KR":
                    RennetorLanguage = "ko_KR";
                    break;
                case "es-ES":
                    RennetorLanguage = "es_ES";
                    break;
                default:
                    //RENNETOR no en_GB locale, but would need one
                    RennetorLanguage = "en_US";
                    break;
            }
            return RennetorLanguage;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static String CurrentCADLanguageInCSFormat(String CADLanguage)
        {
            // The accepted inputs are the enum member names, matched after upper-casing and
            // replacing '-' with '_'. Anything that does not parse becomes ENGLISH, which no case
            // lists, so it yields en_US.
            switch (ConvertCADLanguageString(CADLanguage))
            {
                case CurrenLanguageInCAD.CHINESE:
                    RennetorLanguage = "zh_TW";
                    break;
                case CurrenLanguageInCAD.CHINESE_SIMPLIFIED:
                    RennetorLanguage = "zh_CN";
                    break;
                case CurrenLanguageInCAD.FRENCH:
                    RennetorLanguage = "fr_FR";
                    break;
                case CurrenLanguageInCAD.GERMAN:
                    RennetorLanguage = "de_DE";
                    break;
                case CurrenLanguageInCAD.ITALIAN:
                    RennetorLanguage = "it_IT";
                    break;
                case CurrenLanguageInCAD.JAPANESE:
                    RennetorLanguage = "ja_JP";
                    break;
                case CurrenLanguageInCAD.KOREAN:
                    RennetorLanguage = "ko_KR";
                    break;
                case CurrenLanguageInCAD.SPANISH:
                    RennetorLanguage = "es_ES";
                    break;
                default:
                    //RENNETOR no en_GB locale, but would need one
                    RennetorLanguage = "en_US";
                    break;
            }
            return RennetorLanguage;
        }

        private static CurrenLanguageInCAD ConvertCADLanguageString(String CADLanguageString)
        {
            CurrenLanguageInCAD currentLanguageInCAD = CurrenLanguageInCAD.ENGLISH;
            try
            {
                // A null input throws here and an unknown name throws in Enum.Parse; both end in
                // the catch, so the method returns ENGLISH instead of throwing.
                String CADLanguageStringFormated = CADLanguageString.ToUpper().Replace("-", "_");
                currentLanguageInCAD = (CurrenLanguageInCAD) Enum.Parse(currentLanguageInCAD.GetType(),CADLanguageStringFormated);
            }
            catch (Exception)
            {
                currentLanguageInCAD = CurrenLanguageInCAD.ENGLISH;
            }
            return currentLanguageInCAD;
        }

        //For Strings in the CAD AddIn
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static String Localize(String input)
        {
            try
            {
                // A missing key throws KeyNotFoundException, and a null table or null key throws
                // as well; all are caught, logged at debug level, and the key itself is returned.
                // Regex.Unescape turns escapes in the table text, such as \n, into the real
                // characters.
                String ret = Regex.Unescape(StringTranslator[input]);
                if (ret.Contains("$TRANSLATE$"))
                {
                    // The marker is removed wherever it appears and the result trimmed, so
                    // "$TRANSLATE$ Open" becomes "Open".
                    ret = ret.Replace("$TRANSLATE$", "").Trim();
                }
                return ret;
            }
            catch (Exception)
            {
                DebugMsgOut.writeToFile("Could not localize: " + input, LogLevel.DEBUG );
            }

            return input;
        }

        //For Languages added by RENNETOR at installation of plugins
        public static String LocalizeRennetorResource(String input)
        {
            // These three keys are looked up in the add-in's own resource table instead of the
            // library table.
            if(input == "Main" || input == "Copy" || input == "Save_model_thumbnail")
            {
                return Localize(input);
            }
            // Lazily loads the library table for the current RennetorLanguage; after
            // SetRennetorServerLanguage has cleared it, the first call here reloads it in the new
            // language.
            if (RennetorResourceTranslator == null)
            {
                RennetorResourceTranslator = CsResources.GetLanguageResource(CsResources.GetLanguageResourceName(RennetorLanguage, "library"));
            } 
            try
            {
                String ret = Regex.Unescape(RennetorResourceTranslator[input]);
                if (ret.Contains("$TRANSLATE$"))
                {
                    ret = ret.Replace("$TRANSLATE$", "").Trim();
                }
                return ret;
                
            }
            catch (Exception)
            {
                DebugMsgOut.writeToFile("Could not localize: " + input, LogLevel.DEBUG);
            }

            return input;
        }

        public static String LocalizeRennetorError(String input)
        {
            if (RennetorErrorTranslator == null)
            {
                // The same "rennetorError" table that SetRennetorServerLanguage2 loads.
                RennetorErrorTranslator = CsResources.GetLanguageResource(CsResources.GetLanguageResourceName(RennetorLanguage, "rennetorError"));
            }
            try
            {
                // Same fallback as Localize: a missing key is logged and returned unchanged.
                String ret = Regex.Unescape(RennetorErrorTranslator[input]);
                if (ret.Contains("$TRANSLATE$"))
                {
                    ret = ret.Replace("$TRANSLATE$", "").Trim();
                }
                return ret;

            }
            catch (Exception)
            {
                DebugMsgOut.writeToFile("Could not localize: " + input, LogLevel.DEBUG);
            }

            return input;
        }

       /// <summary>
       /// Lazily loads like LocalizeRennetorResource and returns the shared table itself, so
       /// changes made by a caller affect later lookups.
       /// </summary>
       public static Dictionary<String, String> GetRennetorResourceTranslator()
       {
           if (RennetorResourceTranslator == null)
           {
               RennetorResourceTranslator = CsResources.GetLanguageResource(CsResources.GetLanguageResourceName(RennetorLanguage, "library"));
           }
           return RennetorResourceTranslator;
       }

        /// <summary>
        /// Returns the add-in resource table itself, not a copy, and null until a language has been
        /// set.
        /// </summary>
        public static Dictionary<String, String> GetExternalResourceTranslator()
        {
            try
            {
                return StringTranslator;
            }
            catch (Exception)
            {
                return new Dictionary<string, string>();
            }
        }

        public static String LocalizeAndCapitalize(String input)
        {
            // Non-English locales get the plain translation with no case change; a null
            // RennetorLanguage throws here, outside the try.
            if (!RennetorLanguage.Equals("en_US"))
            {
                return Localize(input);
            }


            try
            {

                // The lookbehind splits after every space, '-', '.' and '/'. The delimiter stays at
                // the end of each piece, so joining the pieces restores the original text.
                String[] words = Regex.Split(Localize(input), @"(?<=[ \-./])");
                // Example: "list of open files" splits into "list ", "of ", "open ", "files";
                // every piece but the last loses its delimiter for the check, so "of" is found in
                // noCapWords and kept, giving "List of Open Files". The first word is checked the
                // same way, so a leading "the" stays lower case.
                String word = null;
                for (int i = 0; i < words.Length; i++)
                {
                    word = words[i];
                    if (i != words.Length - 1 && words.Length != 1)
                    {
                        word = word.Substring(0, word.Length - 1);
                    }
                    // Trailing punctuation is stripped only for the noCapWords test and the stored
                    // piece keeps it; a piece made only of punctuation ends up empty and is
                    // skipped.
                    while (word.EndsWith(".") || word.EndsWith(",") || word.EndsWith("?") || word.EndsWith("!"))
                    {
                        word = word.Substring(0, word.Length-1);
                    }
                    if (!noCapWords.Contains(word) && word.Length!=0 && !word.Equals("$TRANSLATE$"))
                    {
                        StringBuilder sbReplace = new StringBuilder(words[i]);
                        // Upper-cases the first character of the untouched piece, not of the
                        // trimmed word.
                        sbReplace[0] = Char.ToUpper(words[i][0]);
                        words[i] = sbReplace.ToString();
                    }
                }
                return String.Join("", words);
            }
            catch (Exception)
            {
                DebugMsgOut.writeToFile("Could not capitalize: " + input, LogLevel.DEBUG);
            }

            return input;
        }

        public static String LocalizeAndCapitalizeRennetorResource(String input)
        {
            // Same casing rules as LocalizeAndCapitalize, applied to the library-table
            // translation.
            if (!RennetorLanguage.Equals("en_US"))
            {
                return LocalizeRennetorResource(input);
            }


            try
            {

                // The class [ -/] is a range from space to '/', so the split also happens after
                // characters such as ',', '!', '(' and '&', not only after space, '-', '.' and
                // '/'. Example: "yes,no" becomes "Yes,No".
                String[] words = Regex.Split(LocalizeRennetorResource(input), "(?<=[ -/])");
                String word = null;
                for (int i = 0; i < words.Length; i++)
                {
                    word = words[i];
                    if (i != words.Length - 1 && words.Length != 1)
                    {
                        word = word.Substring(0, word.Length - 1);
                    }
                    while (word.EndsWith(".") || word.EndsWith(",") || word.EndsWith("?") || word.EndsWith("!"))
                    {
                        word = word.Substring(0, word.Length - 1);
                    }
                    if (!noCapWords.Contains(word) && word.Length != 0 && !word.Equals("$TRANSLATE$"))
                    {
                        StringBuilder sbReplace = new StringBuilder(words[i]);
                        sbReplace[0] = Char.ToUpper(words[i][0]);
                        words[i] = sbReplace.ToString();
                    }
                }
                return String.Join("", words);
            }
            catch (Exception)
            {
                DebugMsgOut.writeToFile("Could not capitalize: " + input, LogLevel.DEBUG);
            }

            return input;
        }

        public static String LocalizeAndCapitalizeAll(String input)
        {
            if (!RennetorLanguage.Equals("en_US"))
            {
                return Localize(input);
            }


            try
            {

                // Splits with the same space-to-'/' range as
                // LocalizeAndCapitalizeRennetorResource.
                String[] words = Regex.Split(Localize(input), "(?<=[ -/])");
                String word = null;
                for (int i = 0; i < words.Length; i++)
                {
                    word = words[i];
                    if (i != words.Length - 1 && words.Length != 1)
                    {
                        word = word.Substring(0, word.Length - 1);
                    }
                    while (word.EndsWith(".") || word.EndsWith(",") || word.EndsWith("?") || word.EndsWith("!"))
                    {
                        word = word.Substring(0, word.Length - 1);
                    }
                    // No noCapWords test, so every non-empty word is capitalized: "list of files"
                    // becomes "List Of Files".
                    if (word.Length != 0 && !word.Equals("$TRANSLATE$"))
                    {
                        StringBuilder sbReplace = new StringBuilder(words[i]);
                        sbReplace[0] = Char.ToUpper(words[i][0]);
                        words[i] = sbReplace.ToString();
                    }
                }
                return String.Join("", words);
            }
            catch (Exception)
            {
                DebugMsgOut.writeToFile("Could not capitalize: " + input, LogLevel.DEBUG);
            }

            return input;
        }

        /// <summary>
        /// Uses only ErrorTranslator, which no lazy load fills, so before a
        /// SetRennetorServerLanguage call every key comes back unchanged.
        /// </summary>
        public static String LocalizeError(String input)
        {
            try
            {
                String ret = Regex.Unescape(ErrorTranslator[input]);
                if (ret.Contains("$TRANSLATE$"))
                {
                    ret = ret.Replace("$TRANSLATE$", "").Trim();
                }
                return ret;
            }
            catch (Exception)
            {
                DebugMsgOut.writeToFile("Could not localize: " + input, LogLevel.DEBUG);
            }

            return input;
        }
    }

}
