/*
 * Keeps parallel two-dimensional arrays of list box text and images, and restores the current text
 * from the actual text wherever a current cell has been cleared, leaving edited cells alone.
 */
using System;
using System.Drawing;

namespace PerfectIt
{
    #region Supporting classes

    public class MyListBoxProperties
    {
        public string[,] arrListBoxActualText;
        public string[,] arrListBoxCurrentText;
        public string[,] arrUndoText;
        public string[,] arrOriginalRangeText;
        public Image[,] arrPictures;
        private static readonly TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter logger = TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter.GetLogger(typeof(MyListBoxProperties));

        public MyListBoxProperties()
        {
            using (logger.Enter())
            {
            }
        }

        /// <summary>
        /// Precondition: arrListBoxActualText is set, and the current array, if already present, is
        /// at least as large in both dimensions, or indexing throws.
        /// </summary>
        public void CopyActualToCurrent()
        {
            using (logger.Enter())
            {
                try
                {
                    if (arrListBoxCurrentText == null)
                        arrListBoxCurrentText = new string[arrListBoxActualText.GetUpperBound(0) + 1, arrListBoxActualText.GetUpperBound(1) + 1];

                    for (int i = 0; i <= arrListBoxActualText.GetUpperBound(0); i++)
                    {
                        for (int j = 0; j <= arrListBoxActualText.GetUpperBound(1); j++)
                        {
                            // Example: actual[0,1] = "abc" with current[0,1] = "" becomes "abc",
                            // while current[0,1] = "ab" is kept. An empty actual cell never
                            // overwrites anything.
                            if (!String.IsNullOrEmpty(arrListBoxActualText[i, j]))
                            {
                                // The code may have erased these but retained part of the other strings. Only copy the original version if they've been erased
                                if (string.IsNullOrEmpty(arrListBoxCurrentText[i, j]))
                                    arrListBoxCurrentText[i, j] = string.Copy(arrListBoxActualText[i, j]);
                            }
                        }
                    }
                }
                catch (Exception scan1)
                {
                    logger.Error(LogTags.UnexpectedFlowException, scan1);
                    // Rethrows after logging, so the caller still sees the failure and the current
                    // array may be left partly filled.
                    throw;
                }
            }
        }
    }


    #endregion
}
