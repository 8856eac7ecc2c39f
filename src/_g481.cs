/*
 * Tracks nesting depth line by line. NestingCounter and ItemCounter only hold a zero-initialised
 * number. BlockTracker raises its count for opening-brace lines and lowers it for closing lines.
 * Inside the alternative branch of a conditional-compilation directive it stops counting, so only
 * the first branch shapes the depth.
 */
using System.Collections.Generic;
using System.Windows.Forms;

internal class NestingCounter
{
	public int Depth;
	public NestingCounter()
	{
		Depth = 0;
	}
}
internal class ItemCounter
{
	public int Count;
	public ItemCounter()
	{
		Count = 0;
	}
}
internal class BlockTracker
{
	private int _openBrackets;
	private int _directiveDepth;
	private Stack<bool> _directiveEnabled = new Stack<bool>();
	private bool _isVbSource;
	private bool _isJavaTarget;

	public BlockTracker()
	{
		_isVbSource = App._g42 == Copyright_LorriVik_g0.VBCode;
		_isJavaTarget = App._g43 == Copyright_LorriVik_g0.JavaCode;
	}
	public BlockTracker(int initialDepth)
		: this()
	{
		// Lets a caller start inside open blocks: with 1, the first closing line brings the count
		// to 0 and reports closed.
		_openBrackets = initialDepth;
	}

	public int OpenBrackets
	{ //0 or less when all brackets are matched
		get { return _openBrackets; }
	}

	public bool ProcessLine(string line, out bool closed)
	{ //returns true if the line opened or closed a bracket
		closed = false;
		if (line.Length == 0)
		{
			return false;
		}

		// Brace lines return before directive tracking, so a brace line is never treated as a
		// directive.
		if (_directiveEnabled.Count == 0 || _directiveEnabled.Peek())
		{//Not disabling code via compilation directives
			if (_g432._g442(line)) 
			{
				--_openBrackets;
				if (_openBrackets <= 0)
				{
					closed = true;
				}
				return true;
			}
			else if (line == "{" || (Copyright_LorriVik_g1145._g1148(line, '{') && !Copyright_LorriVik_g1145._g1149(line, App._g17)))
			{
				++_openBrackets;
				return true;
			}
		}

		ProcessDirective(line);
		return false;
	}

	private void ProcessDirective(string line) { //tracks conditional compilation directives
		// For a Java target no branch is ever disabled, so every brace is counted.
		if (_isJavaTarget)
		{//Java has no directives
			return;
		}
		if (line.Length == 0)
		{
			return;
		}
		if (_isVbSource && Copyright_LorriVik_g1145._g1149(line, "#If") || (!_isVbSource && Copyright_LorriVik_g1145._g1149(line, "#if")))
		{
			++_directiveDepth; //deepness
			// A nested #if inherits its parent's state, so one inside a disabled branch stays
			// disabled.
			_directiveEnabled.Push(_directiveEnabled.Count == 0 || _directiveEnabled.Peek());
		}
		else if (_isVbSource && Copyright_LorriVik_g1145._g1149(line, "#Else") || (!_isVbSource && (Copyright_LorriVik_g1145._g1149(line, "#elif") || Copyright_LorriVik_g1145._g1149(line, "#else"))))
		{
			if (_directiveEnabled.Count > 0)
			{
				_directiveEnabled.Pop();
			}
			// This stays false until the matching end directive, so braces in #elif or #else
			// branches are never counted.
			_directiveEnabled.Push(false); //Do not count brackets in the alternative branch
		}
		else if (_isVbSource && Copyright_LorriVik_g1145._g1149(line, "#End If") || (!_isVbSource && Copyright_LorriVik_g1145._g1149(line, "#endif")))
		{
			// An unmatched end directive leaves the depth at zero instead of going negative.
			if (_directiveDepth > 0)
			{
				--_directiveDepth; //deepness of directives
			}
			if (_directiveEnabled.Count > 0)
			{
				_directiveEnabled.Pop(); //End of directive block
			}
		}
	}
}
