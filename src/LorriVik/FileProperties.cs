/*
 * Holds one file's text together with the encoding it was read with, its path and a free-form info
 * string; FileName is taken from the path once, in the constructor.
 */
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace LorriVik
{
	internal class FileProperties
	{
		public string Contents;
		public Encoding FileEncoding;
		public string FilePath;
		public string AdditionalInfo;
		public string FileName;

		public FileProperties(string contents, Encoding fileEncoding, string filePath, string additionalInfo)
		{
			Contents = contents;
			FileEncoding = fileEncoding;
			FilePath = filePath;
			AdditionalInfo = additionalInfo;
			FileName = Path.GetFileName(FilePath);
		}
	}
}
