/*
 * Exposes two conversion settings as static properties that read and write string values through
 * TorbeLio under fixed keys, converting between the stored text and the property types.
 */
using System;
using System.Windows.Forms;

namespace LorriVik
{
	internal static partial class ConversionOptions
	{
		#region Translation Options Variables

		private const string BypassAssemblyResolutionDialogsKey = "Bypass assembly resolution dialogs";

		public static bool BypassAssemblyResolutionDialogs
		{
			get
			{
				// Convert.ToBoolean accepts "true" or "false" in any case, and the setter
				// lowercases its value to match.
				return Convert.ToBoolean(TorbeLio.GetOptionValue(BypassAssemblyResolutionDialogsKey, "false"));
			}
			set
			{
				TorbeLio.SetOptionValue(BypassAssemblyResolutionDialogsKey, value.ToString().ToLower());
			}
		}

		private const string ConvertedLinkedFolderSuffixKey = "Converted linked folder suffix";

		public static string ConvertedLinkedFolderSuffix
		{
			get
			{
				return TorbeLio.GetOptionValue(ConvertedLinkedFolderSuffixKey, " - " + App.TargetLanguageName);
			}
			set
			{
				TorbeLio.SetOptionValue(ConvertedLinkedFolderSuffixKey, value);
			}
		}

		#endregion
	}
}
