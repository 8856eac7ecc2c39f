/*
 * Tracks the stack of open blocks that a line-by-line code conversion keeps in
 * ConversionState.OpenBlocks, along with small records for pending declarations and text
 * replacements. CloseBlock pops the innermost OpenBlock and asks EvaluateBlockEnd whether a
 * closing statement is due and which enclosing scopes ended. It then queues a BlockEnd with the
 * indented end text, trailing text and context. EvaluateBlockEnd also resets the InEnum,
 * InInterface and InProperty flags of the shared state by reference when the matching block
 * closes. The Clone properties call Clone on the nested context or modifier list rather than
 * copying the reference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Drawing.Imaging;

/// <summary>
/// One entry on the open-block stack; Indent is prefixed to the end text on closing, and a
/// non-empty EndText overrides the default chosen from Type.
/// </summary>
class OpenBlock
{
	public BlockType Type;
	public BlockState State;

	public string Indent;

	public bool Handled;

	/// <summary>
	/// Empty means GetDefaultEndText supplies the closing keyword; TrailingText is passed into the
	/// BlockEnd even when no end is written.
	/// </summary>
	public string EndText = "";
	public string TrailingText = "";

	/// <summary>
	/// Set only by the first constructor and only for IfBlock, so other blocks carry a null context
	/// into their BlockEnd.
	/// </summary>
	public BlockContext Context;

	/// <summary>
	/// Starts the block in HeaderState and stores a clone of the caller's context rather than the
	/// reference.
	/// </summary>
	public OpenBlock(BlockType type, string indent, BlockContext context)
	{
		Type = type;
		State = BlockState.HeaderState;
		Indent = indent;
		Handled = false;

		if (context != null && type == BlockType.IfBlock) {
			Context = context.Clone;
		}
	}

	/// <summary>
	/// Lets the caller choose the starting state, such as WaitingForClosingBrace; Context stays
	/// null.
	/// </summary>
	public OpenBlock(BlockType type, BlockState state, string indent)
	{
		Type = type;
		State = state;
		Indent = indent;
		Handled = false;
	}

	/// <summary>
	/// Strings and enums need no copying, so only Context gets its own Clone call.
	/// </summary>
	public OpenBlock Clone {
		get {
			OpenBlock c = (OpenBlock) this.MemberwiseClone();

			if (Context != null) {
				c.Context = Context.Clone;
			}

			return c;
		}
	}

	/// <summary>
	/// Else and ElseIf share the If terminator, Catch and Finally share Try's, and lambda blocks
	/// reuse the function or sub ending. Unlisted types such as CheckedBlock, DoWhileBlock or
	/// UnknownBlock return an empty string, and CloseBlock then writes nothing.
	/// </summary>
	private static string GetDefaultEndText(BlockType blockType)
	{
		BlockType c = blockType;
		switch (c) {
			case BlockType.IfBlock:
			case BlockType.ElseIfBlock:
			case BlockType.ElseBlock:
				return Keywords.EndIf;
			case BlockType.SwitchBlock:
				return Keywords.EndSelect;
			case BlockType.ForBlock:
			case BlockType.ForEachBlock:
				return Keywords.Next;
			case BlockType.WhileBlock:
				return Keywords.EndWhile;
			case BlockType.SubBlock:
				return Keywords.EndSub;
			case BlockType.FunctionBlock:
				return Keywords.EndFunction;
			case BlockType.PropertyBlock:
				return Keywords.EndProperty;
			case BlockType.OperatorBlock:
				return Keywords.EndOperator;
			case BlockType.GetBlock:
				return Keywords.EndGet;
			case BlockType.SetBlock:
				return Keywords.EndSet;
			case BlockType.ExplicitEventBlock:
				return Keywords.EndEvent;
			case BlockType.EventAddHandlerBlock:
				return Keywords.EndAddHandler;
			case BlockType.EventRemoveHandlerBlock:
				return Keywords.EndRemoveHandler;
			case BlockType.TryBlock:
			case BlockType.CatchBlock:
			case BlockType.FinallyBlock:
				return Keywords.EndTry;
			case BlockType.NamespaceBlock:
				return Keywords.EndNamespace;
			case BlockType.ClassBlock:
				return Keywords.EndClass;
			case BlockType.StructBlock:
				return Keywords.EndStructure;
			case BlockType.EnumBlock:
				return Keywords.EndEnum;
			case BlockType.InterfaceBlock:
				return Keywords.EndInterface;
			case BlockType.FunctionLambdaBlock:
				return Keywords.EndFunction;
			case BlockType.SubLambdaBlock:
				return Keywords.EndSub;
			case BlockType.LockBlock:
				return Keywords.EndSyncLock;
			case BlockType.UsingBlock:
				return Keywords.EndUsing;
		}
		return "";
	}

	/// <summary>
	/// Reports through blockEnds and the out flags what closing the innermost block means for the
	/// caller. blockEnds is cleared first, so it holds only this call's result; with an empty stack
	/// or a pending cancel it stays empty and every flag is false.
	/// </summary>
	public static void CloseBlock(string indent, List<string> lines, int lineIndex, bool onlyAwaitingBrace, Queue<BlockEnd> blockEnds, out bool classClosed, out bool structClosed, out bool methodClosed, out bool interfaceClosed, out bool namespaceClosed, out bool eventClosed, ConversionState state)
	{
		classClosed = false;
		structClosed = false;
		methodClosed = false;
		interfaceClosed = false;
		namespaceClosed = false;
		eventClosed = false;

		bool             first           = true;

		blockEnds.Clear();

		// Each call pops at most one block: when closeNext is set the loop runs again with first
		// false and leaves through the else branch.
		while (true) {

			if (App.CancelRequested)
				break;

			if (state.OpenBlocks.Count == 0)
				break;

			if (first) {

				OpenBlock             block  = state.OpenBlocks.Pop();

				var writeEnd = false;
				var closeNext = false;
				var lambdaClosed = false;

				// The state flags go by ref, so closing an enum, interface or property updates
				// ConversionState directly.
				EvaluateBlockEnd(block,  lines,  lineIndex, first == true ? onlyAwaitingBrace : false, out writeEnd, out closeNext, out classClosed, out structClosed, out methodClosed, out interfaceClosed, out namespaceClosed, out eventClosed, out lambdaClosed, ref state.InEnum, ref state.InInterface, ref state.InProperty);

				var        endText     = "";
				var        fullEndText = "";
				BlockContext       context  = null;

				// Example: an IfBlock with empty EndText and an Indent of four spaces, not
				// followed by Else, gets four spaces plus Keywords.EndIf as fullEndText and passes
				// on its context.
				if (writeEnd == true) {

					endText     = "";

					if (block.EndText.Length > 0)
						endText     = block.EndText;
					else
						endText     = GetDefaultEndText(block.Type);

					if (endText.Length > 0) {
						fullEndText     = block.Indent + endText;
						context  = block.Context;
					}
				}

				// The BlockEnd is queued even when writeEnd is false, so the caller still receives
				// TrailingText and can see that no end line is due.
				BlockEnd             blockEnd     = new BlockEnd(writeEnd, fullEndText, block.TrailingText, context);

				blockEnds.Enqueue(blockEnd);

				if (closeNext == true) {
				}
				else {
					break;
				}
			}
			else {
				break;
			}
			first = false;
		}
	}

	/// <summary>
	/// Starts from writeEnd and closeNext both true, and each case overrides only what its block
	/// type needs. With onlyAwaitingBrace set, a block not in WaitingForClosingBrace returns at
	/// once with those defaults and no scope flags.
	/// </summary>
	private static void EvaluateBlockEnd(OpenBlock block, List<string> lines, int lineIndex, bool onlyAwaitingBrace, out bool writeEnd, out bool closeNext, out bool classClosed, out bool structClosed, out bool methodClosed, out bool interfaceClosed, out bool namespaceClosed, out bool eventClosed, out bool lambdaClosed, ref bool inEnum, ref bool inInterface, ref bool inProperty)
	{
		classClosed = false;
		structClosed = false;
		methodClosed = false;
		interfaceClosed = false;
		namespaceClosed = false;

		eventClosed = false;
		lambdaClosed = false;

		writeEnd = true;
		closeNext = true;

		if (onlyAwaitingBrace == true) {
			if (block.State != BlockState.WaitingForClosingBrace) {
				return;
			}
		}

		int nextLine = 0;

		switch (block.Type) {

			case BlockType.UnknownBlock:
				if (onlyAwaitingBrace == true) {
					writeEnd = false;
				}
				return;

			// Checked, unchecked and fixed blocks add a conversion note instead of an end
			// statement.
			case BlockType.CheckedBlock:
				ConversionNotes.Add(NoteType.EndOfCheckedBlock);
				writeEnd = false;
				return;

			case BlockType.UncheckedBlock:
				ConversionNotes.Add(NoteType.EndOfUnCheckedBlock);
				writeEnd = false;
				return;

			case BlockType.FixedBlock:
				ConversionNotes.Add(NoteType.EndOfFixedBlock);
				writeEnd = false;
				return;

			case BlockType.IfBlock:
			case BlockType.ElseIfBlock:
				// If the next code line starts with Else, the If chain continues, so no End If is
				// written and closeNext is cleared. Otherwise writeEnd stays set, and the
				// method ends with closeNext true.
				nextLine = LineUtility.NextCodeLine(lines, lineIndex + 1);
				if (nextLine > -1 && TextUtility.StartsWithKeyword(lines[nextLine].Trim(), Keywords.Else, false, true) == true) {
					writeEnd = false;
					closeNext = false;
					return;
				}
				else {
					writeEnd = true;
				}
				break;

			case BlockType.DoWhileBlock:
				writeEnd = false;
				return;

			case BlockType.FunctionLambdaBlock:
			case BlockType.SubLambdaBlock:
				lambdaClosed = true;
				return;

			// Works like the If case: a following Catch or Finally keeps the try chain open, so
			// the try terminator comes only after the last clause.
			case BlockType.TryBlock:
			case BlockType.CatchBlock:
				nextLine = LineUtility.NextCodeLine(lines, lineIndex + 1);
				if (nextLine > -1 && (TextUtility.StartsWithKeyword(lines[nextLine].Trim(), Keywords.Catch, false, true) == true || TextUtility.StartsWithKeyword(lines[nextLine].Trim(), Keywords.Finally, false, true) == true)) {
					writeEnd = false;
					closeNext = false;
					return;
				}
				else {
					writeEnd = true;
				}
				break;

			// Member and type cases only set flags; writeEnd stays true, so the default end text
			// is still written.
			case BlockType.SubBlock:
			case BlockType.FunctionBlock:
			case BlockType.OperatorBlock:
				methodClosed = true;
				return;

			case BlockType.ExplicitEventBlock:
				methodClosed = true;
				eventClosed = true;
				return;

			case BlockType.PropertyBlock:
				methodClosed = true;
				inProperty = false;
				return;

			case BlockType.EnumBlock:
				inEnum = false;
				return;

			case BlockType.InterfaceBlock:
				inInterface = false;
				interfaceClosed = true;
				return;

			case BlockType.ClassBlock:
				classClosed = true;
				return;

			case BlockType.StructBlock:
				structClosed = true;
				return;

			case BlockType.NamespaceBlock:
				namespaceClosed = true;
				return;
		}

		return;
	}
}

/// <summary>
/// Records a declaration seen at LineIndex; Handled starts false and Used keeps its default of
/// false.
/// </summary>
class PendingDeclaration
{
	public int LineIndex;

	public bool IsShared;
	public bool IsReadOnly;
	public bool Handled;
	public bool Used;

	public string Name = "";
	public string TypeName = "";
	public string Initializer = "";
	public List<string> Modifiers = new List<string>();

	public PendingDeclaration(string name, string typeName, bool isShared, List<string> modifiers, bool isReadOnly, string initializer, int lineIndex)
	{
		Name = name;
		TypeName = typeName;
		LineIndex = lineIndex;
		IsShared = isShared;
		IsReadOnly = isReadOnly;
		Handled = false;
		Initializer = initializer;
		Modifiers = modifiers;
	}

	/// <summary>
	/// Replaces the copied Modifiers reference with the result of ListUtility.Clone.
	/// </summary>
	public PendingDeclaration Clone {
		get {
			PendingDeclaration c = (PendingDeclaration) this.MemberwiseClone();
			c.Modifiers = ListUtility.Clone<string>(Modifiers, null);
			return c;
		}
	}
}

/// <summary>
/// Holds one edit: the text found, its replacement and the Position value given with it.
/// </summary>
class TextReplacement
{
	public string OriginalText;
	public string NewText;
	public int Position;

	public TextReplacement(string originalText, string newText, int position)
	{
		OriginalText = originalText;
		NewText = newText;
		Position = position;
	}
}
