using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Aspose.Words;
using TorvoTor.DataTypes;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Interop.Word;
using LanguageExt.Common;
using LanguageExt;
using Document = TorvoTor.PerfectIt.Interop.Word.Document;
using PerfectIt.Configuration;

namespace PerfectIt
{
    /// <summary>
    /// Utility methods for working with Aspose documents.
    /// </summary>
    public static class AsposeDocument
    {
        /// <summary>
        /// Converts from the <see cref="Document"/> primary interop type to the <see cref="Aspose.Words.Document"/> type.
        /// </summary>
        public static Either<Failure, Aspose.Words.Document> ToAsposeDocument(this Document document)
        {
			Either<Failure, Aspose.Words.Document> result;
			// Converting from the interop OLE automation document to an Aspose document results in a relatively expensive memory copy.
			// Also if no document range is selected, then its an unavoidable copy.  As such, we have to be economical with that copy.
			
			// For some reason the .WordOpenXML will sometimes fail if just the document range is used.
			// The solution is to first try to use the document range, and if that fails then just generate
			// a memory copy of the entire document.
			string xml;
			try
			{
				xml = document.Range().WordOpenXML;
			}
			catch
			{
				try
				{
					xml = document.WordOpenXML;
				}
				catch
				{
					// Reached only when both the range and whole-document XML fail; the saved file
					// on disk is read instead.
					return ToAsposeDocumentFromFile(document);
				}
			}
			var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
			// The stream holds the UTF-8 bytes of the flat Open XML package text, so Aspose must
			// detect that format from the content rather than from a file extension.
			var asposeDocument = new Aspose.Words.Document(stream);
			result = asposeDocument;
			return result;
        }

		public static Either<Failure, string> CopyFromLocalOrWeb(string source, string destination)
		{
			Either<Failure, string> result;
			// Any path not starting with "http" is treated as a file path, so a UNC or local path
			// is copied and a web address is downloaded.
			if (!source.StartsWith("http"))
			{
				File.Copy(source, destination, true);
				result = destination;
			}
			else
			{
				try
				{
					using (var webClient = new WebClient())
					{
						// Removes any leftover copy of a same-named document before downloading
						// over it.
						File.Delete(destination);
						webClient.DownloadFile(source, destination);
						result = destination;
					}
				}
				catch
				{
					MessageBox.Show("The document appears to be saved on a location that can't be written to or might not be supported.");

					// Rethrown after warning the user, so the caller's catch still logs the
					// failure and deletes the temporary file.
					throw;
				}
			}

			return result;
		}

		/// <summary>
		/// <para>Attempts to convert the <see cref="Document"/> type to the <see cref="Aspose.Words.Document"/> type by first copying the actual file to local storage.</para>
		/// <para>This approach allows opening of password protected documents without needing to call <see cref="Document.Unprotect"/>.</para>
		/// </summary>
		public static Either<Failure, Aspose.Words.Document> ToAsposeDocumentFromFile(this Document document)
		{
			Either<Failure, Aspose.Words.Document> result;
			var logger = SingletonServices.Logger;
			var source = Path.Combine(document.Path, document.Name);
			// Keyed only by document name, so two open documents with the same name share one
			// temporary file.
			var destination = Path.Combine(SingletonServices.LocalFolder, document.Name);

			logger.LogDebug("Opening in Aspose from file {Source} via {Destination}", new { source, destination });
			try
			{
				CopyFromLocalOrWeb(source, destination);

				var asposeDocument = new Aspose.Words.Document(destination);
				result = asposeDocument;
			}
			catch (IncorrectPasswordException)
			{
				MessageBox.Show("Password protected documents can only be opened if the contents are un-protected.");

				// Rethrown so the caller receives the failure as an exception rather than as a
				// Left value.
				throw;
			}
			catch (Exception ex)
			{
				logger.LogFatal("Unable to open Aspose document {Source} {Destination} {@Exception}", new { source, destination, ex });

				throw;
			}
			finally
			{
				// Runs on success too; the Aspose document has already loaded its contents, so the
				// temporary copy is no longer needed.
				try
				{
					File.Delete(destination);
				}
				catch (Exception ex)
				{
					logger.LogError("Unable to delete temporary Aspose document {@Exception}", ex);
				}
			}

			return result;
		}
	}
}
