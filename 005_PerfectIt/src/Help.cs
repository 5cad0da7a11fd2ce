using TorvoTor.PerfectIt.DataTypes.Checks;
using System;

namespace PerfectIt
{
    // Summary:
    //     Handles help calls from the user interface.
    public class Help
    {
        private readonly Uri docsUrl;
        private readonly Action<string> process;

        // Summary:
        //     Initializes a new instance of the Help class.
        //
        // Parameters:
        //   docsUrl:
        //   The URL of the docs.
        //
        //   process:
        //   The code to apply the help call to.
        public Help(Uri docsUrl, Action<string> process)
        {
            // Both values are stored as given, and every help call reads them later.
            this.docsUrl = docsUrl;
            this.process = process;
        }

        // Summary:
        //     Called when the user opens help for the getting started topic.
        public void GettingStarted()
        {
            OpenHelp("GettingStarted.html");
        }

        // Summary:
        //     Called when the user selects help for the Using PerfectIt topic.
        public void UsingPerfectIt()
        {
            OpenHelp("Using-PerfectIt.html");
        }

        // Summary:
        //     Called when the user selects help from the help tab for the Understanding tests
        //     topic.
        public void UnderstandingTheTests()
        {
            OpenHelp("Understanding-the-tests.html");
        }

        // Summary:
        //     Called when the user selects help from the help tab for the Finalization tasks
        //     topic.
        public void FinalizationTasks()
        {
            OpenHelp("Finalization-tasks.html");
        }

        // Summary:
        //     Called when the user selects help from the help tab for the AutoFix topic.
        public void AutoFix()
        {
            // No file name is passed, so this topic opens the base documentation address.
            OpenHelp();
        }

        // Summary:
        //     Called when the user selects help from the help tab for the Cleanup topic.
        public void Cleanup()
        {
            // No file name is passed, so this topic opens the base documentation address.
            OpenHelp();
        }

        // Summary:
        //     Called when the user selects help from the help tab for the Options page.
        public void Options()
        {
            // No file name is passed, so this topic opens the base documentation address.
            OpenHelp();
        }

        // Summary:
        //     Called when the user selects help from the help tab for the Exclude text page.
        public void TextToExclude()
        {
            // No file name is passed, so this topic opens the base documentation address.
            OpenHelp();
        }

        // Summary:
        //     Called when the user selects help from the help tab for a specific check.
        public void ForCheck(CheckType checkType)
        {
            // The empty check type has no page of its own, so it falls back to the getting started
            // topic before its Id is read.
            if (checkType == CheckType.Empty)
            {
                GettingStarted();
                return;
            }

            string text;
            switch (checkType.Id)
            {
                // Paired Ids share one page, so changing the page for one of them changes it for
                // both.
                case 1:
                case 2:
                    text = "TestDefsCategory.html";
                    break;
                case 3:
                case 4:
                    text = "TestDefsMeta.html";
                    break;
                case 6:
                    text = "TestDefsFirstLetters.html";
                    break;
                case 7:
                    text = "TestDefsHyphenDash.html";
                    break;
                case 8:
                    text = "TestDefsDecimalPoint.html";
                    break;
                case 9:
                    text = "TestDefsIsFormatted.html";
                    break;
                case 12:
                    text = "TestDefsSpelling.html";
                    break;
                case 13:
                    text = "TestDefsHyphenEndLine.html";
                    break;
                case 14:
                    text = "TestDefsRepeatedWord.html";
                    break;
                case 16:
                    text = "TestDefsNumberWordOrDigit.html";
                    break;
                case 17:
                    text = "TestDefsWordConsistency.html";
                    break;
                case 18:
                    text = "TestDefsHyphenConsistency.html";
                    break;
                case 19:
                    text = "TestDefsDecimalConsistency.html";
                    break;
                case 20:
                    text = "TestDefsNumberUse.html";
                    break;
                case 21:
                    text = "TestDefsDateFormatting.html";
                    break;
                case 23:
                    text = "TestDefsListUse.html";
                    break;
                case 25:
                    text = "TestDefsNumberFormatting.html";
                    break;
                case 27:
                    text = "TestDefsSentenceCase.html";
                    break;
                case 29:
                    text = "TestDefsSpaceUsage.html";
                    break;
                case 31:
                    text = "TestDefsApostropheUse.html";
                    break;
                case 33:
                    text = "TestDefsPunctuationInList.html";
                    break;
                case 35:
                    text = "TestDefsOxfordComma.html";
                    break;
                case 36:
                    text = "TestDefsApostropheConsistency.html";
                    break;
                case 39:
                    text = "TestDefsTimeFormatting.html";
                    break;
                case 41:
                    text = "TestDefsCurrencyFormatting.html";
                    break;
                case 42:
                    text = "TestDefsPercentages.html";
                    break;
                case 44:
                case 45:
                    text = "TestDefsBefore.html";
                    break;
                case 46:
                case 47:
                    text = "TestDefsAfter.html";
                    break;
                case 48:
                    text = "TestDefsCustomisable.html";
                    break;
                case 49:
                    text = "TestDefsUnits.html";
                    break;
                case 50:
                    text = "TestDefsVariableDefine.html";
                    break;
                case 51:
                    text = "TestDefsAbbreviationDefine.html";
                    break;
                case 52:
                    text = "TestDefsApostropheThe.html";
                    break;
                case 54:
                    text = "TestDefsContextual.html";
                    break;
                // This check type shares its help with the finalization tasks topic, so it reuses
                // that method and skips the prefixed path below.
                case 57:
                    FinalizationTasks();
                    return;
                default:
                    // Any Id not listed here, including ones with no mapping, opens the page held
                    // in string resources rather than a check page, so a new check type shows that
                    // page until a case is added for it.
                    OpenHelp(StringResources.GetString(564426635));
                    return;
            }

            // Mapped check pages are opened under a path prefix taken from string resources; for
            // example, Id 7 yields that prefix followed by "TestDefsHyphenDash.html".
            OpenHelp(StringResources.GetString(564425810) + text);
        }

        // Summary:
        //     Called when the user selects help for the Building a house style topic.
        public void BuildingAStyle()
        {
            OpenHelp("Building-a-house-style-introduction.html");
        }

        private void OpenHelp(string fileName = "")
        {
            // The file name is appended to the base address as plain text, so the base address
            // must end with a separator for the page to land under it; with an empty file name the
            // caller receives the base documentation address itself.
            var uri = docsUrl.AbsoluteUri + fileName;
            // What happens to the address, such as opening it in a browser, is decided entirely by
            // the action given to the constructor.
            process((uri));
        }
    }
}
