/*
 * Tracks the condition under which each line is active, as lines are fed to ProcessLine in order.
 * A stack holds one IfDefBlock per open #if. Each block keeps its own if and else-if conditions
 * and rebuilds a combined expression string whenever an #elif or #else arrives. When App._g42 is
 * zero the directives and operators #If, Then, AndAlso and Not are used, otherwise the #if, && and
 * ! forms. Clone returns a copy whose stack is built from each block's Clone.
 */
using System;
using System.Collections.Generic;

class PreprocessorIfDef
{
	private Stack<IfDefBlock> _blocks = new Stack<IfDefBlock>();

	public string CurrentCondition
	{
		get
		{
			// An empty string means no block is open.
			if (_blocks.Count == 0)
				return "";
			else
				return _blocks.Peek().Condition;
		}
	}
	public PreprocessorIfDef Clone
	{
		get
		{
			PreprocessorIfDef e = (PreprocessorIfDef)this.MemberwiseClone();
			e._blocks = _g259._g261(_blocks, (IfDefBlock c) => c.Clone);
			return e;
		}
	}

	public void ProcessLine(string line)
	{
		if ((App._g42 != 0 && ElvaLin_g1145._g1149(line.TrimStart(new char[0]), "#if ")) || (App._g42 == 0 && ElvaLin_g1145._g1149(line.TrimStart(new char[0]), "#If ")))
		{
			string condition;
			// "#if " and "#If " have the same length, so this Substring serves both spellings.
			condition = line.TrimStart(new char[0]).Substring("#if ".Length).Trim();
			if (App._g42 == 0 && ElvaLin_g1145.ElvaLin_g1150(condition, " Then"))
				condition = condition.Substring(0, condition.Length - " Then".Length);

			string parentCondition;
			if (_blocks.Count == 0)
				parentCondition = "";
			else
				parentCondition = _blocks.Peek().Condition;
			// Each nested block records the enclosing condition, so a #if X inside #if P reports
			// "(P) && (X)".
			_blocks.Push(new IfDefBlock(condition, parentCondition));
			return;
		}
		if (App._g42 != 0 && ElvaLin_g1145._g1149(line.TrimStart(new char[0]), "#elif "))
		{
			string condition;
			condition = line.TrimStart(new char[0]).Substring("#elif ".Length).Trim();
			// An #elif, #else or #endif with no open block is ignored.
			if (_blocks.Count > 0)
				_blocks.Peek().AddElseIf(condition);
			return;
		}
		if (App._g42 == 0 && ElvaLin_g1145._g1149(line.TrimStart(new char[0]), "#ElseIf "))
		{
			string condition;
			condition = line.TrimStart(new char[0]).Substring("#ElseIf ".Length).Trim();
			if (ElvaLin_g1145.ElvaLin_g1150(condition, " Then"))
				condition = condition.Substring(0, condition.Length - " Then".Length);
			if (_blocks.Count > 0)
				_blocks.Peek().AddElseIf(condition);
			return;
		}
		// Only the whole trimmed line is compared, so any text after #else or #endif stops the
		// directive from matching.
		if ((App._g42 != 0 && line.Trim() == "#else") || (App._g42 == 0 && line.Trim() == "#Else"))
		{
			if (_blocks.Count > 0)
				_blocks.Peek().SetElse();
		}
		else if ((App._g42 != 0 && line.Trim() == "#endif") || (App._g42 == 0 && line.Trim() == "#End If"))
		{
			if (_blocks.Count > 0)
				_blocks.Pop();
		}
	}

	private class IfDefBlock
	{
		private string _ifCondition = "";
		private List<string> _elseIfConditions = new List<string>();
		private string _parentCondition = "";
		private string _condition = "";

		public IfDefBlock(string condition, string parentCondition)
		{
			_ifCondition = condition;
			_parentCondition = parentCondition;
			if (_parentCondition.Length == 0)
				_condition = _ifCondition;
			else if (App._g42 == 0)
				_condition = "(" + _parentCondition + ") AndAlso (" + _ifCondition + ")";
			else
				_condition = "(" + _parentCondition + ") && (" + _ifCondition + ")";
		}
		public IfDefBlock Clone
		{
			get
			{
				IfDefBlock c = (IfDefBlock)this.MemberwiseClone();
				c._elseIfConditions = _g259._g261<string>(_elseIfConditions, null);
				return c;
			}
		}
		public string Condition
		{
			get
			{
				return _condition;
			}
		}

		/// <summary>
		/// NegatedConditions is read before the new condition is added, so only the earlier
		/// branches are negated. For example, #if A followed by #elif B C gives "! A &amp;&amp; (B
		/// C)".
		/// </summary>
		public void AddElseIf(string condition)
		{
			string t;
			if (App._g42 == 0)
				t = "AndAlso";
			else
				t = "&&";

			if (_parentCondition.Length == 0)
			{
				if (condition.IndexOf(' ') > -1)
					_condition = NegatedConditions + " " + t + " (" + condition + ")";
				else
					_condition = NegatedConditions + " " + t + " " + condition;
			}
			else
			{
				if (condition.IndexOf(' ') > -1)
					_condition = "(" + _parentCondition + ") " + t + " " + NegatedConditions + " " + t + " (" + condition + ")";
				else
					_condition = "(" + _parentCondition + ") " + t + " " + NegatedConditions + " " + t + " " + condition;
			}
			_elseIfConditions.Add(condition);
		}
		public void SetElse()
		{
			// For example, after #if A and #elif B, an #else gives "! A && ! B".
			if (_parentCondition.Length == 0)
				_condition = NegatedConditions;
			else if (App._g42 == 0)
				_condition = "(" + _parentCondition + ") AndAlso " + NegatedConditions;
			else
				_condition = "(" + _parentCondition + ") && " + NegatedConditions;
		}

		private string NegatedConditions
		{
			get
			{
				string t;
				string n;
				if (App._g42 == 0)
				{
					t = "AndAlso";
					n = "Not";
				}
				else
				{
					t = "&&";
					n = "!";
				}

				string result;
				// A condition containing a space is put in parentheses before it is negated, while
				// a single token is not.
				if (_ifCondition.IndexOf(' ') > -1)
					result = n + " (" + _ifCondition + ")";
				else
					result = n + " " + _ifCondition;

				foreach (string s in _elseIfConditions)
				{
					if (s.IndexOf(' ') > -1)
						result += " " + t + " " + n + " (" + s + ")";
					else
						result += " " + t + " " + n + " " + s;
				}
				return result;
			}
		}

	}
}
