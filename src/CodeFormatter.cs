/// <summary>
/// Colors source text in a RichTextBox by selecting character ranges and setting SelectionColor for
/// comments, keywords, string literals, types and preprocessor terms. FormatCode loads the text
/// into the box and walks it one newline-delimited line at a time. It passes each helper the line
/// text and lineStart, the index of the newline before that line, so a column c on the line is box
/// position lineStart + 1 + c. FormatCode carries the block-comment state from line to line.
/// ColorStringLiterals can move FormatCode's line position forward by ref when a literal runs past
/// the end of its line. Where ranges overlap, a later color replaces an earlier one, so the order
/// of the passes matters.
/// </summary>
internal static class CodeFormatter
{
	/// <summary>
	/// Win32 call: a nonzero handle stops that window from repainting, and 0 lets painting resume.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
	private static extern int LockWindowUpdate(int windowHandle);
	/// <summary>
	/// The keywords set must be non-null because it is enumerated, while preprocessorKeywords may
	/// be null and then the preprocessor pass is skipped.
	/// </summary>
	public static void FormatCode(System.Windows.Forms.RichTextBox codeBox, string code, System.Collections.Generic.HashSet<string> keywords, System.Collections.Generic.List<string> preprocessorKeywords, string commentStart, bool isCurlyBrace, CodeLanguage language)
	{
		// user32 is only called on Windows NT platforms, and the matching unlock runs in the
		// finally block.
		if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT)
			LockWindowUpdate(codeBox.Handle.ToInt32());
		codeBox.Clear();
		codeBox.Text = string.Concat(code, CodeParsing.TextTerminator);
		// Reading the text back from the box makes every offset computed on code refer to exactly
		// the characters the box holds.
		code = codeBox.Text;

		try
		{
			bool isVBNet = (App.Conversion == CodeLanguage.VBCode);
			// Passed to ColorStringLiterals as supportsDoubledQuotes, so a doubled quote counts as
			// an escape when the source is C# or VB.
			bool supportsKeys = (App.Source == CodeLanguage.CSharpCode || App.Source == CodeLanguage.VBCode);
			bool isJava = (App.Source == CodeLanguage.JavaCode || App.Conversion == CodeLanguage.JavaCode);
			bool isCPlus = (App.Source == CodeLanguage.CPlusCode);

			if (isCurlyBrace)
			{
				int temp = -1;
				// Each backslash-quote pair that is judged escaped has its two characters replaced
				// by "**" in the local copy only. Offsets stay aligned with the box, and string
				// scans no longer stop at escaped quotes.
				while ((temp = StringFunctions.IndexOf(code, @"\""", temp + 1)) > -1)
				{
					if (CodeParsing.IsEscapedCharacter(code, temp + 1))
					{
						CodeParsing.ReplaceAt(ref code, temp, 2, "**");
					}
				}
			}

			bool isMultiLineComment = false;
			// i is the index of the newline before the current line (-1 for the first line), and
			// EOL is the next newline or -1. For "ab\ncd", the first pass gives line "ab" with
			// i=-1 and EOL=2, the second gives "cd" with i=2 and EOL=-1, and then the loop ends.
			for (int i = -1; ; )
			{
				string line;
				int EOL = code.IndexOf('\n', i + 1);
				if (EOL == -1)
				{
					line = code.Substring(i + 1);
				}
				else
				{
					line = code.Substring(i + 1, EOL - i - 1);
				}
				// An empty line is skipped, but i still advances below.
				if (line.Length > 0)
				{
					int lastIndex = -1;
					bool singleIsMultiLineComment = false;
					if (isCurlyBrace && !isMultiLineComment && !isVBNet)
					{
						lastIndex = CodeParsing.IndexOfWord(line, "/*", 0, false, true);
						isMultiLineComment = (lastIndex > -1 && (lastIndex - 1 <= -1 || !(line[lastIndex - 1] == '/')));
						if (isMultiLineComment)
						{
							singleIsMultiLineComment = StringFunctions.StartsWith(line.TrimStart(), "/*");
						}
					}
					// A line whose first token opens a block comment is never also treated as a
					// line comment.
					bool lineIsComment = (!singleIsMultiLineComment && StringFunctions.StartsWith(line.TrimStart(), commentStart));

					if (isMultiLineComment || lineIsComment)
					{
						int lastAsterisk;
						if (isMultiLineComment)
						{
							if (!singleIsMultiLineComment)
							{
								ColorKeywords(keywords, codeBox, line, commentStart, isCurlyBrace, i, preprocessorKeywords, language);

								ColorStringLiterals(codeBox, code, ref line, lastIndex, isCurlyBrace, supportsKeys, isJava, isCPlus, ref i, ref EOL);

								ColorTypes(keywords, codeBox, line, commentStart, isCurlyBrace, i);
							}

							//Find the end of the multiline comment:
							lastAsterisk = StringFunctions.IndexOf(line, "*/");
							if (lastAsterisk > -1 && lastAsterisk + 2 < line.Length && StringFunctions.StartsWith(line.Substring(lastAsterisk + 2).TrimStart(), "/*"))
							{
								lastAsterisk = StringFunctions.IndexOf(line, "*/", lastAsterisk + 2);
							}
						}
						else
						{
							lastAsterisk = -1;
						}

						if (lineIsComment || singleIsMultiLineComment)
						{
							if (lastAsterisk == -1)
							{
								codeBox.Select(i + 1, line.Length);
							}
							else
							{
								codeBox.Select(i + 1, lastAsterisk + "*/".Length);
							}
						}
						else if (isMultiLineComment)
						{
							if (lastAsterisk == -1)
							{
								// On a continuation line lastIndex is -1, so the range begins at
								// the preceding newline and reaches the end of the line.
								codeBox.Select(i + 1 + lastIndex, line.Length - lastIndex);
							}
							else
							{
								codeBox.Select(i + 1 + lastIndex, lastAsterisk + "*/".Length - lastIndex);
							}
						}
						codeBox.SelectionColor = TorbeLio.GetSnippetColor(SnippetColorItem.CommentItems);
						if (isMultiLineComment && lastAsterisk > -1)
						{
							isMultiLineComment = false;
						}
					}
					else //find keywords, strings, types and preprocessors
					{
						ColorKeywords(keywords, codeBox, line, commentStart, isCurlyBrace, i, preprocessorKeywords, language);

						// A trailing comment is colored after the keywords so that it covers any
						// keywords inside it. Its position is then passed on so that quotes after
						// it are ignored.
						int commentLocation = CodeParsing.IndexOfWord(line, commentStart, 0, true, true);
						if (commentLocation > -1)
						{
							codeBox.Select(commentLocation + i + 1, line.Length - commentLocation);
							codeBox.SelectionColor = TorbeLio.GetSnippetColor(SnippetColorItem.CommentItems);
						}

						//Find the string literals (need to do this after the comment so that comment symbols appearing within a string literal don't get comment color).
						ColorStringLiterals(codeBox, code, ref line, commentLocation, isCurlyBrace, supportsKeys, isJava, isCPlus, ref i, ref EOL);

						// ColorStringLiterals may have moved line, i and EOL to a later line, and
						// types are colored on that line.
						ColorTypes(keywords, codeBox, line, commentStart, isCurlyBrace, i);
					}
				}
				i = EOL;
				// Scanning stops after the last line (EOL is -1), or once the line position passes
				// 100000, so text beyond that point is left uncolored.
				if (!(i <= 100000 && i > -1))
				{
					break;
				}
			}

			//Deselect the highlighted text.
			codeBox.Select(0, 0);
		}
		finally
		{
			//Unfreeze the converted code box
			if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT)
				LockWindowUpdate(0);
		}
	}
	/// <summary>
	/// Finds quotes left to right, stopping at commentLocation. For Java and C++ a literal ends at
	/// the next quote, because FormatCode has already masked escaped quotes. Other languages skip
	/// doubled quotes when supportsDoubledQuotes is set. An unclosed literal colors the following
	/// lines until one contains a quote, and updates line, lineStart and lineEnd so that the caller
	/// continues from there.
	/// </summary>
	private static void ColorStringLiterals(System.Windows.Forms.RichTextBox codeBox, string code, ref string line, int commentLocation, bool isCurlyBrace, bool supportsDoubledQuotes, bool isJava, bool isCPlus, ref int lineStart, ref int lineEnd)
	{
		int firstQuote = -1;
		while (firstQuote < line.Length - 1)
		{
			firstQuote = StringFunctions.IndexOf(line, "\"", firstQuote + 1);
			if (firstQuote == -1 || (commentLocation != -1 && firstQuote >= commentLocation))
			{
				break;
			}

			//If the program is being closed, then exit so that controls that have already been released are not accessed.
			if (App.Closing == true)
			{
				return;
			}

			//Skip a double-quote character literal ('"'):
			if (!isCurlyBrace || firstQuote <= 0 || firstQuote + 1 >= line.Length || line[firstQuote - 1] != '\'' || line[firstQuote + 1] != '\'')
			{
				int quoteLocation = -1;

				if (isJava || isCPlus)
				{
					quoteLocation = StringFunctions.IndexOf(line, "\"", firstQuote + 1);
				}
				else
				{
					bool multilineString = false;
					quoteLocation = firstQuote;

					for ( ; ; )
					{
						if (App.Closing == true)
						{
							return;
						}

						quoteLocation = StringFunctions.IndexOf(line, "\"", quoteLocation + 1);
						if (quoteLocation == -1)
						{
							multilineString = true;
							// No closing quote is on this line, so everything from the opening
							// quote to the line end is string colored.
							codeBox.Select(firstQuote + lineStart + 1, line.Length - firstQuote);
							codeBox.SelectionColor = TorbeLio.GetSnippetColor(SnippetColorItem.StringLiteralItems);
							// This loop does not run if the current line was already the last one.
							// Otherwise each following line is loaded the same way FormatCode
							// loads lines.
							while (lineEnd > -1) //get the following lines, since the string goes on for multiple lines
							{
								lineStart = lineEnd;
								lineEnd = code.IndexOf('\n', lineStart + 1);
								if (lineEnd == -1)
								{
									line = code.Substring(lineStart + 1);
								}
								else
								{
									line = code.Substring(lineStart + 1, lineEnd - lineStart - 1);
								}
								// Doubled quotes on continuation lines are masked whatever the
								// language, keeping the same length, so they cannot end the
								// literal.
								line = line.Replace("\"\"", "**");
								quoteLocation = StringFunctions.IndexOf(line, "\"", 0);
								if (quoteLocation > -1) //if found an ending to the multi-line string
								{
									codeBox.Select(lineStart + 1, quoteLocation + 1);
									codeBox.SelectionColor = TorbeLio.GetSnippetColor(SnippetColorItem.StringLiteralItems);
									// The outer scan now runs on the closing line, resuming after
									// its closing quote.
									firstQuote = quoteLocation;
									break;
								}

								//all of the current line is in the multi-line string
								codeBox.Select(lineStart + 1, line.Length);
								codeBox.SelectionColor = TorbeLio.GetSnippetColor(SnippetColorItem.StringLiteralItems);
								if (App.Closing == true)
								{
									return;
								}
							}
							break;
						}

						if (!supportsDoubledQuotes) //Language does not support doubled-quote escapes.
						{
							break;
						}

						// For "a""b" the first quote is at 0. The quote at 2 is followed by
						// another, so the search resumes from 4 and finds 5. Position 5 is the
						// line end, so 1 + 5 - 0 = 6 characters are colored.
						if (quoteLocation + 1 == line.Length) //Is the quote the last character on the line?
						{
							break;
						}

						if (line[quoteLocation + 1] != '"') //Does the string literal end with this double-quote?
						{
							break;
						}
						quoteLocation++; //Step past the doubled double-quote.
					}

					if (multilineString)
					{
						// The multi-line literal is already colored, so the single-line coloring
						// below is skipped.
						continue;
					}
				}

				// When a Java or C++ quote has no closing partner, nothing is colored, and the
				// next search ends the scan.
				if (quoteLocation > -1)
				{
					codeBox.Select(firstQuote + lineStart + 1, 1 + quoteLocation - firstQuote);
					codeBox.SelectionColor = TorbeLio.GetSnippetColor(SnippetColorItem.StringLiteralItems);
					// The next search starts after the closing quote, so a closing quote is never
					// mistaken for an opening one.
					firstQuote = quoteLocation;
				}
			}
		}
	}
	/// <summary>
	/// Runs ColorType for each name in KnownTypes.Names against one line.
	/// </summary>
	private static void ColorTypes(System.Collections.Generic.HashSet<string> keywords, System.Windows.Forms.RichTextBox codeBox, string line, string commentStart, bool isCurlyBrace, int lineStart)
	{
		foreach (string item in KnownTypes.Names)
		{
			ColorType(codeBox, line, item, commentStart, isCurlyBrace, lineStart);
		}
	}
	/// <summary>
	/// Colors whole-word matches of typeName. In languages without curly braces, a match right
	/// after '[' is skipped. In curly-brace languages a match followed by '(' is skipped when it is
	/// at column 0, after '~', or after only an access modifier. "public Foo()" stays uncolored,
	/// while "x = new Foo()" gets type color. Every path moves i past the match.
	/// </summary>
	private static void ColorType(System.Windows.Forms.RichTextBox codeBox, string line, string typeName, string commentStart, bool isCurlyBrace, int lineStart)
	{
		int i = 0;
		while ((i = CodeParsing.IndexOfWord(line, typeName, i, false, true)) > -1)
		{
			if (App.Closing == true)
			{
				return;
			}

			//A type in brackets is an escaped identifier:
			if (!isCurlyBrace && i > 0 && line[i - 1] == '[')
			{
				i = i + typeName.Length;
			}
			else
			{
				if (isCurlyBrace)
				{
					//Don't color a type name that is followed by '(' (constructor or destructor names):
					int continueFrom = i + typeName.Length;
					if (CodeParsing.NextNonSpaceCharacter(line, continueFrom) == '(')
					{
						if (i == 0)
						{
							i = i + typeName.Length;
							continue;
						}

						//Get the contents from the beginning of the line to the start of the type:
						string testString = line.Substring(0, i).Trim();
						if (StringFunctions.EndsWithChar(testString, '~')) //destructor
						{
							i = i + typeName.Length;
							continue;
						}

						if (testString == "public" || testString == "private" || testString == "protected" || (App.Source == CodeLanguage.CSharpCode && (testString == "internal" || testString == "protected internal")))
						{
							i = i + typeName.Length;
							continue;
						}
					}
				}

				codeBox.Select(i + lineStart + 1, typeName.Length);
				codeBox.SelectionColor = TorbeLio.GetSnippetColor(SnippetColorItem.TypeItems);
				i = i + typeName.Length;
			}
		}
	}
	/// <summary>
	/// Colors every entry of keywords first. It then adds contextual keywords for the language
	/// parameter, most of them only when the line holds a telltale phrase: for example, VB
	/// "Ascending" is colored only when "Order By" appears. It finishes with the preprocessor term
	/// at the start of the line.
	/// </summary>
	private static void ColorKeywords(System.Collections.Generic.HashSet<string> keywords, System.Windows.Forms.RichTextBox codeBox, string line, string commentStart, bool isCurlyBrace, int lineStart, System.Collections.Generic.List<string> preprocessorKeywords, CodeLanguage language)
	{
		foreach (string item in keywords)
		{
			ColorKeyword(codeBox, line, item, commentStart, isCurlyBrace, lineStart);
		}

		if (language == CodeLanguage.VBCode)
		{
			ColorKeyword(codeBox, line, "Async Function", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "Async Sub", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "Iterator Function", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "Iterator Property", commentStart, isCurlyBrace, lineStart);
			if (line.Contains("Key .") || line.Contains("New With") || StringFunctions.StartsWith(line.TrimStart(), "Key "))
			{
				ColorKeyword(codeBox, line, "Key", commentStart, isCurlyBrace, lineStart);
			}
			// Only an exact whole-line match is colored, as a single keyword.
			if (line == "Option Strict Off")
			{
				ColorKeyword(codeBox, line, line, commentStart, isCurlyBrace, lineStart);
			}
			if (line.Contains("In "))
			{
				ColorKeyword(codeBox, line, "From", commentStart, isCurlyBrace, lineStart);
			}
			ColorKeyword(codeBox, line, "Where", commentStart, isCurlyBrace, lineStart);
			if (line.Contains("Order By"))
			{
				ColorKeyword(codeBox, line, "Order By", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "Ascending", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "Descending", commentStart, isCurlyBrace, lineStart);
			}
			if (line.Contains("Join ") && line.Contains("On "))
			{
				ColorKeyword(codeBox, line, "Join", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "Group", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "By", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "Into", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "Equals", commentStart, isCurlyBrace, lineStart);
			}
			else if ((line.Contains("Group ") && line.Contains("By ")) || (line.Contains("Into ") && line.Contains(" = Group") || line.Contains("Into Group")))
			{
				ColorKeyword(codeBox, line, "Group", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "By", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "Into", commentStart, isCurlyBrace, lineStart);
			}
			if (line == "Option Infer On")
			{
				ColorKeyword(codeBox, line, line, commentStart, isCurlyBrace, lineStart);
			}
			if (line.Contains("From {"))
			{
				ColorKeyword(codeBox, line, "From", commentStart, isCurlyBrace, lineStart);
			}
		}

		if (language == CodeLanguage.CSharpCode)
		{
			// In C#, "async" is colored only on lines that begin with an access modifier.
			if (StringFunctions.StartsWith(line.TrimStart(), "public") || StringFunctions.StartsWith(line.TrimStart(), "private") || StringFunctions.StartsWith(line.TrimStart(), "internal") || StringFunctions.StartsWith(line.TrimStart(), "protected"))
			{
				ColorKeyword(codeBox, line, "async", commentStart, isCurlyBrace, lineStart);
			}

			ColorKeyword(codeBox, line, "yield break", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "yield return", commentStart, isCurlyBrace, lineStart);
			if (line.Contains(" in"))
			{
				ColorKeyword(codeBox, line, "from", commentStart, isCurlyBrace, lineStart);
			}
			ColorKeyword(codeBox, line, "where", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "select", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "let", commentStart, isCurlyBrace, lineStart);
			if (line.Contains("orderby"))
			{
				ColorKeyword(codeBox, line, "orderby", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "ascending", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "descending", commentStart, isCurlyBrace, lineStart);
			}
			if (line.Contains("join ") && line.Contains("on "))
			{
				ColorKeyword(codeBox, line, "join", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "on", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "group", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "by", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "into", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "equals", commentStart, isCurlyBrace, lineStart);
			}
			else if (line.Contains("group ") && line.Contains("by "))
			{
				ColorKeyword(codeBox, line, "group", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "by", commentStart, isCurlyBrace, lineStart);
				ColorKeyword(codeBox, line, "into", commentStart, isCurlyBrace, lineStart);
			}
			else if (line.Contains("select "))
			{
				ColorKeyword(codeBox, line, "into", commentStart, isCurlyBrace, lineStart);
			}

			if (StringFunctions.StartsWith(line.TrimStart(), "catch"))
			{
				ColorKeyword(codeBox, line, "when", commentStart, isCurlyBrace, lineStart);
			}

			ColorKeyword(codeBox, line, "private get", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "public get", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "internal get", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "protected get", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "private set", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "public set", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "internal set", commentStart, isCurlyBrace, lineStart);
			ColorKeyword(codeBox, line, "protected set", commentStart, isCurlyBrace, lineStart);

			// A bare get or set is colored only when it stands alone on its line.
			if (line.Trim() == "get")
			{
				ColorKeyword(codeBox, line, "get", commentStart, isCurlyBrace, lineStart);
			}
			else if (line.Trim() == "set")
			{
				ColorKeyword(codeBox, line, "set", commentStart, isCurlyBrace, lineStart);
			}

			else if (line.Contains("partial "))
			{
				if (line.Contains("class ") || line.Contains("struct ") || line.Contains("interface "))
				{
					ColorKeyword(codeBox, line, "partial", commentStart, isCurlyBrace, lineStart);
				}
			}
		}

		//Preprocessors:
		if (preprocessorKeywords != null && StringFunctions.StartsWithChar(line.TrimStart(), '#'))
		{
			foreach (string prepKeyword in preprocessorKeywords)
			{
				if (CodeParsing.StartsWithWord(line.TrimStart(), prepKeyword, false, true))
				{
					// Searching the untrimmed line gives the column including indentation, which
					// the box offset needs.
					int firstPrepKeyword = StringFunctions.IndexOf(line, prepKeyword);
					codeBox.Select(firstPrepKeyword + lineStart + 1, prepKeyword.Length);
					codeBox.SelectionColor = TorbeLio.GetSnippetColor(SnippetColorItem.PreprocessorTermItems);
					if (isCurlyBrace || !StringFunctions.ContainsText(line, " Then"))
					{
						break;
					}
					int thenStatement = StringFunctions.LastIndexOf(line, "Then");
					codeBox.Select(thenStatement + lineStart + 1, "Then".Length);
					codeBox.SelectionColor = TorbeLio.GetSnippetColor(SnippetColorItem.PreprocessorTermItems);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Colors each match that IndexOfKeyword finds, moving past the keyword each time. For "    If
	/// x" with lineStart 40, a match at 4 selects 2 characters from position 45. In languages
	/// without curly braces, a match right after '[' is left uncolored.
	/// </summary>
	private static void ColorKeyword(System.Windows.Forms.RichTextBox codeBox, string line, string keyword, string commentStart, bool isCurlyBrace, int lineStart)
	{
		int i = 0;
		while ((i = CodeParsing.IndexOfKeyword(line, keyword, i, false, true)) > -1)
		{
			if (App.Closing == true)
			{
				return;
			}

			//A keyword in brackets is an escaped identifier:
			if (isCurlyBrace || !(i > 0 && line[i - 1] == '['))
			{
				codeBox.Select(i + lineStart + 1, keyword.Length);
				codeBox.SelectionColor = TorbeLio.GetSnippetColor(SnippetColorItem.KeywordItems);
			}
			i += keyword.Length;
		}
	}
}
