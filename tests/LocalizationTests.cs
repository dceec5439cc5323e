/*
 * Checks how LocalizationHelper loads its tables and title-cases English text. Tests in this
 * assembly run one at a time because LocalizationHelper keeps the chosen language in static state,
 * and each test sets a language before its assertions. The first test maps a language name to a
 * locale code. The second uses a culture-style code to load the library and error tables. The
 * third pins down which words stay lower-case.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rennetor.ComAddIn.AddIn.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void SetRennetorServerLanguageLoadsInterfaceAndErrorTables()
        {
            // A language name is given here, and RennetorLanguage reports it as the locale
            // "de_DE".
            LocalizationHelper.SetRennetorServerLanguage("german");

            Assert.Equal("de_DE", LocalizationHelper.RennetorLanguage);
            Assert.Equal("Modell \u00f6ffnen", LocalizationHelper.Localize("Open_model"));
            Assert.Equal("Help", LocalizationHelper.Localize("Help"));
            // A key missing from the table comes back unchanged instead of failing.
            Assert.Equal("No_such_key", LocalizationHelper.Localize("No_such_key"));
            // Error messages are looked up in a separate table from interface text.
            Assert.Equal("Das Modell konnte nicht ge\u00f6ffnet werden.", LocalizationHelper.LocalizeError("Could_not_open_model"));
        }

        [Fact]
        public void SetRennetorServerLanguage2LoadsLibraryAndRennetorErrorTables()
        {
            // This setter takes a hyphenated culture code, not a language name.
            LocalizationHelper.SetRennetorServerLanguage2("de-DE");

            Assert.Equal("Modellbibliothek", LocalizationHelper.LocalizeRennetorResource("Model_Library"));
            Assert.Equal("Es wurde keine Lizenz gefunden.", LocalizationHelper.LocalizeRennetorError("License_not_found"));
        }

        [Fact]
        public void EnglishTextIsTitleCased()
        {
            LocalizationHelper.SetRennetorServerLanguage("english");

            // Small words such as "and" stay lower-case, an all-capitals word like "PDF" is kept,
            // and underscores become spaces.
            Assert.Equal("Open Model and PDF", LocalizationHelper.LocalizeAndCapitalize("Open_model_and_PDF"));
            // The first word is capitalized and "the" stays lower-case even after a comma.
            Assert.Equal("Save the, Model to a File.", LocalizationHelper.LocalizeAndCapitalize("save the, model to a file."));
            // The letter after an apostrophe is not capitalized.
            Assert.Equal("Open the Model's File", LocalizationHelper.LocalizeAndCapitalize("open the model's file"));
            Assert.Equal("Model", LocalizationHelper.LocalizeAndCapitalizeRennetorResource("model"));
            // The All variant capitalizes every word, including "the", "to" and "a".
            Assert.Equal("Save The Model To A File", LocalizationHelper.LocalizeAndCapitalizeAll("save the model to a file"));
        }
    }
}
