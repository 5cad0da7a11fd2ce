/*
 * Clears metadata from the Word document that the constructor stores in docTesting. It blanks
 * built-in and custom document properties one by one and deletes stored versions. A failure on one
 * property is swallowed so the rest are still cleared.
 */
using Sys = TorvoTor.PerfectIt.Interop.Word.Application;
using Doc = TorvoTor.PerfectIt.Interop.Word.Document;

namespace PerfectIt
{
    public class MetaData
    {
        /// <summary>
        /// Every parameter defaults to zero, so a raise of UpdateForm may pass only the leading
        /// values it has.
        /// </summary>
        public delegate void UpdateFormHandler(int count = 0, int topValue = 0, int proportionOfBar = 0, int countDirect = 0);

        public event UpdateFormHandler UpdateForm;

        public Sys WordApp;
        public Doc docTesting;

        public MetaData(Doc docToTest)
        {
            this.docTesting = docToTest;
        }
        public void DeleteProperties()
        {
            Microsoft.Office.Core.DocumentProperties docproperties;

            docproperties = null;
            docproperties = docTesting.BuiltInDocumentProperties as Microsoft.Office.Core.DocumentProperties;
            // Each property is set to null on its own; one that rejects this throws, and the empty
            // catch moves on to the next.
            foreach (Microsoft.Office.Core.DocumentProperty customProp in docproperties)
            {
                try
                {
                    customProp.Value = null;
                }
                catch
                {
                }
            }
            // The guard skips the release when the cast gave null or a non-COM object.
            if (docproperties != null && System.Runtime.InteropServices.Marshal.IsComObject(docproperties)) System.Runtime.InteropServices.Marshal.ReleaseComObject(docproperties);
        }
        public void DeleteOldVersions()
        {
            // Runs only when more than one version exists; once started, it deletes whichever
            // version is at index 1 until none remain, and the first failed delete ends the loop.
            if (this.docTesting.Versions.Count > 1)
            {
                do
                {
                    try
                    {
                        this.docTesting.Versions[1].Delete();
                    }
                    catch
                    {
                        break;
                    }
                } while (this.docTesting.Versions.Count > 0);
            }
        }

        public void DeleteCustomProperties()
        {
            Microsoft.Office.Core.DocumentProperties docproperties;

            docproperties = null;
            docproperties = this.docTesting.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
            // Custom properties are blanked in the same per-property way as built-in ones.
            foreach (Microsoft.Office.Core.DocumentProperty customProp in docproperties)
            {
                try
                {
                    customProp.Value = null;
                }
                catch
                {
                }
            }
        }

    }
}
