/*
 * Holds what was recorded for one converted file: its text, its folder, the error count and error
 * spots, a start and end line, the preprocessor symbols and whether it is a resource file for a
 * designer. Only the constructor assigns these values.
 */
using System.Collections.Generic;

internal class FolderFileInfo : ConversionItemBase
{
	public readonly bool isResourceFileForDesigner;
	public readonly int startLineNum;
	public readonly int endLineNum;
	public readonly List<ErrorSpot> errorSpots;
	public readonly List<string> preprocessorSymbols;
	public readonly string fileText;
	public string folderName { get; private set; }
	public int numErrors { get; private set; }
	/// <summary>
	/// The two lists are kept by reference, not copied, so later changes the caller makes to them
	/// show through these fields.
	/// </summary>
	public FolderFileInfo(string folderName, bool isResourceFileForDesigner, string fileText, int numErrors, int startLineNum, int endLineNum, List<ErrorSpot> errorSpots, List<string> preprocessorSymbols)
	{
		this.folderName = folderName;
		this.numErrors = numErrors;
		this.isResourceFileForDesigner = isResourceFileForDesigner;
		this.startLineNum = startLineNum;
		this.endLineNum = endLineNum;
		this.errorSpots = errorSpots;
		this.preprocessorSymbols = preprocessorSymbols;
		this.fileText = fileText;
	}
}
