using System;

namespace WordHost
{
    /// <summary>
    /// What Word does for the add-in and no more: opens the document, creates the add-in's module
    /// and runs it in the host window until that is closed.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: WordHost.exe FILE");
                return 2;
            }

            var word = new Microsoft.Office.Interop.Word.Application();
            word.Documents.Open(System.IO.Path.GetFullPath(args[0]));
            new PerfectIt.AddinModule().RunInHost(word);
            return 0;
        }
    }
}
