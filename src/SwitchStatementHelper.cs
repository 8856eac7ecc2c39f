/*
 * Bundles the state of a conversion that works through a list of cases: the code before and after
 * conversion, indentation, flags about new lines, the first if statement and the variable
 * declaration, counts and total lengths of converted cases, and the cases themselves. The
 * constructor stores each argument as given and then builds the CodeCommentHelper from part of
 * that state.
 */
using System.Collections.Generic;

internal class SwitchStatementHelper
{
    #region Initializations

    public string OriginalConvertedCode;
    public string ConvertedCode;
    public string Indentation;

    public bool StartingNewLine;
    public bool FirstIfStatementOutput;

    public bool VariableDeclaredButNotInitialized;
    public bool DeclarationIsObjectDataType;

    public int NumberOfCaseConverted;
    public int CumulativeCaseLengths;

    /// <summary>
    /// The list is kept by reference, not copied.
    /// </summary>
    public List<CaseStatementHelper> Cases;

    public bool HasRegExTrueFalseResults;

    public bool SelectCaseTests;

    public CodeCommentHelper Comment;
    #endregion

    public SwitchStatementHelper(string _OriginalConvertedCode, string _ConvertedCode, string _Indentation, bool _StartingNewLine, bool _FirstIfStatementOutput
        , bool _VariableDeclaredButNotInitialized, bool _DeclarationIsObjectDataType, int _NumberOfCaseConverted, int _CumulativeCaseLengths, List<CaseStatementHelper> _Cases
        , bool _SelectCaseTests, bool _HasRegExTrueFalseResults)
    {
        OriginalConvertedCode = _OriginalConvertedCode;
        ConvertedCode = _ConvertedCode;
        Indentation = _Indentation;

        StartingNewLine = _StartingNewLine;
        FirstIfStatementOutput = _FirstIfStatementOutput;
        VariableDeclaredButNotInitialized = _VariableDeclaredButNotInitialized;
        DeclarationIsObjectDataType = _DeclarationIsObjectDataType;

        NumberOfCaseConverted = _NumberOfCaseConverted;
        CumulativeCaseLengths = _CumulativeCaseLengths;
        Cases = _Cases;

        HasRegExTrueFalseResults = _HasRegExTrueFalseResults;

        SelectCaseTests = _SelectCaseTests;

        // Comment is built once here, so later changes to these fields do not update it; the
        // fourth argument is true exactly when NumberOfCaseConverted is above zero, so 0 gives
        // false and 3 gives true.
        Comment = new CodeCommentHelper(FirstIfStatementOutput, false, false, (NumberOfCaseConverted > 0), NumberOfCaseConverted, CumulativeCaseLengths, _HasRegExTrueFalseResults, VariableDeclaredButNotInitialized);
    }
}
