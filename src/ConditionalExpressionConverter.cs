/*
 * Rewrites the result branches of a conditional in one line of code, in place through the ref
 * string, using the given ExpressionConverter for each branch. It first tries
 * ConditionalExpressionParser.TryParse, which yields each branch's text and start position. If
 * that fails, it looks for an If( or IIf( call, finds its round brackets and splits the arguments
 * at top-level commas. Literal branches are never passed to the converter. The method returns true
 * only when at least one branch changed, and only then is the line rewritten.
 */
using System;

internal static class ConditionalExpressionConverter
{
    //Converts the result branches of a conditional expression, or of the arguments of an If(...) / IIf(...) call.
    public static bool ConvertBranches(ExpressionConverter _Converter, ref string _Line)
    {
        int TruePosition;
        string TruePart;
        int FalsePosition;
        string FalsePart;

        if (ConditionalExpressionParser.TryParse(_Line, out TruePosition, out TruePart, out FalsePosition, out FalsePart))
        {
            //The later part is replaced first so that the earlier position stays valid.
            bool FalsePartConverted = false;
            if (!ConditionalExpressionParser.IsLiteral(FalsePart))
            {
                // The length is saved first because ConvertExpression replaces FalsePart through
                // ref, and ReplaceAt must remove the span of the old text.
                int OriginalFalseLength = FalsePart.Length;
                if (_Converter.ConvertExpression(ref FalsePart))
                {
                    FalsePartConverted = true;
                    StringEditHelper.ReplaceAt(ref _Line, FalsePosition, OriginalFalseLength, FalsePart);
                }
            }

            bool TruePartConverted = false;
            if (!ConditionalExpressionParser.IsLiteral(TruePart))
            {
                int OriginalTrueLength = TruePart.Length;
                if (_Converter.ConvertExpression(ref TruePart))
                {
                    TruePartConverted = true;
                    StringEditHelper.ReplaceAt(ref _Line, TruePosition, OriginalTrueLength, TruePart);
                }
            }

            if (TruePartConverted || FalsePartConverted)
                return true;
        }
        else if (KeywordHelper.ContainsCall(_Line, "If(") || KeywordHelper.ContainsCall(_Line, "IIf("))
        {
            // The position found here is the open bracket; FindClosing returns -1 when no matching
            // close bracket exists, and then the line is left unchanged.
            int OpenPosition = FindCallOpenPosition(_Line);
            int ClosePosition = BracketHelper.FindClosing(_Line, OpenPosition, BracketType.Round);

            if (ClosePosition > -1)
            {
                string Arguments = BracketHelper.GetBetween(_Line, OpenPosition, ClosePosition).Trim();

                if (Arguments.Length > 0)
                {
                    string[] ArgumentParts = StringEditHelper.SplitTopLevel(Arguments, ',');

                    // Two arguments are treated as the two branches, and three as a condition plus
                    // two branches; any other count leaves the line unchanged.
                    if (ArgumentParts.Length == 2)
                    {
                        TruePart = ArgumentParts[0].Trim();
                        FalsePart = ArgumentParts[1].Trim();

                        // The && short-circuits, so a literal branch never reaches
                        // ConvertExpression and counts as not converted.
                        bool FirstConverted = !ConditionalExpressionParser.IsLiteral(TruePart) && _Converter.ConvertExpression(ref TruePart);
                        bool SecondConverted = !ConditionalExpressionParser.IsLiteral(FalsePart) && _Converter.ConvertExpression(ref FalsePart);

                        if (FirstConverted || SecondConverted)
                        {
                            // Only the text between the brackets is replaced; with OpenPosition 4
                            // and ClosePosition 20 the span starts at 5 with length 15, and the
                            // parts are rejoined with ", ", which normalises the original spacing.
                            StringEditHelper.ReplaceAt(ref _Line, OpenPosition + 1, ClosePosition - OpenPosition - 1, TruePart + ", " + FalsePart);
                            return true;
                        }
                    }
                    else if (ArgumentParts.Length == 3)
                    {
                        // The condition is only trimmed, never converted, before being written
                        // back.
                        string Condition = ArgumentParts[0].Trim();
                        TruePart = ArgumentParts[1].Trim();
                        FalsePart = ArgumentParts[2].Trim();

                        bool TrueConverted = !ConditionalExpressionParser.IsLiteral(TruePart) && _Converter.ConvertExpression(ref TruePart);
                        bool FalseConverted = !ConditionalExpressionParser.IsLiteral(FalsePart) && _Converter.ConvertExpression(ref FalsePart);

                        if (TrueConverted || FalseConverted)
                        {
                            StringEditHelper.ReplaceAt(ref _Line, OpenPosition + 1, ClosePosition - OpenPosition - 1, Condition + ", " + TruePart + ", " + FalsePart);
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    //Returns the position of the open bracket of the first If(...) or IIf(...) call in the line.
    private static int FindCallOpenPosition(string _Line)
    {
        int Position = _Line.IndexOf("If(", StringComparison.OrdinalIgnoreCase);
        while (Position > -1)
        {
            int Start = Position > 0 && char.ToUpperInvariant(_Line[Position - 1]) == 'I' ? Position - 1 : Position;
            // A letter, digit or underscore before the call name means it is part of a longer
            // identifier, so the search moves on.
            if (Start == 0 || !(char.IsLetterOrDigit(_Line[Start - 1]) || _Line[Start - 1] == '_'))
                return Position + 2;
            Position = _Line.IndexOf("If(", Position + 1, StringComparison.OrdinalIgnoreCase);
        }
        // When no standalone call is found, the first open bracket in the line is used.
        return _Line.IndexOf('(');
    }
}
