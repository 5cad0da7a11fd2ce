/*
 * Records in a Word document's built-in Category property which tool has processed it, by
 * appending a marker line for that tool. AddComment reads the current Category text through
 * GetProperty and decides whether the marker for programUsed is missing. Only then does it hand
 * the new text to PutProperty. Each helper fetches the built-in property collection itself and
 * releases the COM objects it obtained, so no COM reference is kept between calls.
 */
using System;
using System.Runtime.InteropServices;
using TorvoTor.PerfectIt.Interop.Word;
using DocumentProperties = Microsoft.Office.Core.DocumentProperties;
using DocumentProperty = Microsoft.Office.Core.DocumentProperty;

namespace PerfectIt
{
    public class ChangeDocumentProperties
    {
        /// <summary>
        /// The numeric value of each member indexes the four-slot marker table in AddComment, so
        /// adding a member needs a larger table there.
        /// </summary>
        public enum SelectProgram
        {
            iCE,
            AutoFix,
            Cleanup,
            Other
        }

        public bool blnHitError;
        public Application WordApp;
        public Document docTesting;
        public SelectProgram programUsed;

        public ChangeDocumentProperties(Document docToTest, SelectProgram programSelect)
        {
            docTesting = docToTest;
            programUsed = programSelect;
        }

        public void AddComment()
        {
            // One slot per tool; Other has no marker, so its empty entry leaves the property as it
            // is.
            string[] scenario = new string[4];
            scenario[(int)SelectProgram.iCE] = "comment_includes_IE";
            scenario[(int)SelectProgram.AutoFix] = "comment_includes_AF";
            scenario[(int)SelectProgram.Cleanup] = "comment_includes_CU";
            scenario[(int)SelectProgram.Other] = string.Empty;

            string strProperty = GetProperty();
            string strValue = string.Empty;
            if (!string.IsNullOrEmpty(strProperty))
            {
                // IndexOf finds the marker anywhere in the text, so a marker already on any line
                // prevents a second copy; for Other the empty marker is found at index 0, which
                // also means nothing is written.
                int index = strProperty.IndexOf(scenario[(int)programUsed]);
                // Example: Category "Draft" with AutoFix becomes "Draft", a line break, then
                // comment_includes_AF.
                if (index == -1) strValue = strProperty + Environment.NewLine + scenario[(int)programUsed];
                else strValue = string.Empty;
            }
            else strValue = scenario[(int)programUsed];

            // An empty value means the marker is already present or the tool has none, so nothing
            // is written and the document is not altered.
            if (!string.IsNullOrEmpty(strValue)) PutProperty(strValue);
        }

        private void PutProperty(string strData)
        {
            DocumentProperties colProperties = null;
            DocumentProperty objProperty = null;

            try
            {
                // If setting the value throws, the finally block still releases both COM objects
                // and the exception reaches AddComment's caller.
                colProperties = docTesting.BuiltInDocumentProperties as DocumentProperties;
                objProperty = colProperties["Category"];
                if (objProperty != null) objProperty.Value = strData;
            }
            finally
            {
                if (objProperty != null && Marshal.IsComObject(objProperty)) Marshal.ReleaseComObject(objProperty);
                if (colProperties != null && Marshal.IsComObject(colProperties)) Marshal.ReleaseComObject(colProperties);
            }
        }

        private string GetProperty()
        {
            DocumentProperties colProperties = null;
            colProperties = docTesting.BuiltInDocumentProperties as DocumentProperties;
            string returnString = string.Empty;
            // Reading Value can throw for some properties, so each read has its own try and a
            // failure moves on to the next property; null values are skipped and the loop stops at
            // the first property named Category.
            foreach (DocumentProperty docProperty in colProperties)
            {
                object oValue = null;
                try
                {
                    oValue = docProperty.Value;
                    if (oValue != null)
                    {
                        if (docProperty.Name.ToString() == "Category")
                        {
                            returnString = oValue.ToString();
                            break;
                        }
                    }
                }
                catch { }
            }

            // The empty string is returned when Category is absent, null or unreadable.
            if (colProperties != null && Marshal.IsComObject(colProperties)) Marshal.ReleaseComObject(colProperties);
            return returnString;
        }

        /// <summary>
        /// Every parameter defaults to 0, so a handler can be invoked with any leading subset of
        /// the four counts.
        /// </summary>
        public delegate void UpdateFormHandler(
            int count = 0, int topValue = 0, int proportionOfBar = 0, int countDirect = 0);

        public event UpdateFormHandler UpdateForm;
    }
}
