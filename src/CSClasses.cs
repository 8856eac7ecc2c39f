/*
 * Two argument holders for C#-to-VB conversion. ClassConvertToVBCeArgs copies a long positional
 * parameter list into base-class properties and its own read-only fields, builds method data only
 * for method constructs, and produces end-of-partial-class comment data once on first read.
 * CSTextSegmentInfo is an immutable record of a text span with its index, column bounds, comment
 * and static flag.
 */
using System.Collections.Generic;
using System.Windows.Forms;

class ClassConvertToVBCeArgs : ConvertToVBCeArgs
{
    private bool _ConversionOption;
    private bool _CommentOutDeclarationInitializeStatement;
    private List<string> _MainTypeComments;
    private bool _WithinStaticConstructor;
    private bool _WithinForEach;
    /// <summary>
    /// Every parameter is used; _p17 serves three roles: the static flag, the first argument to
    /// MethodConversionData, and one trigger for ConvertToPartialNamespace.
    /// </summary>
    public ClassConvertToVBCeArgs(ConvertToVB _p0, string _p1, string _p2, bool _p3, bool _p4, bool _p5, bool _p6, string _p7, bool _p8, int _p9, string _p10, string _p11, int _p12, int _p13, List<string> _p14, List<TypeParameterConstraintInfo> _p15, ForElementCategory _p16, bool _p17, bool _p18, bool _p19, bool _p20)
    {
        this.CSConstruct = _p0;
        this.CSFileName = _p1;
        this.PreserveFormatting = _p3;
        this.WithinInterface = _p4;
        this._ConversionOption = _p5;
        this._CommentOutDeclarationInitializeStatement = _p6;
        this.TypeName = _p7;
        this.IsGenericType = _p8;
        this.IndentLevel = _p9;
        this.CSMethodMemberEmptyLinesCount = _p12;
        this.LineIndex = _p13;
        this._MainTypeComments = _p14;
        this.TypeParameterConstraints = _p15;
        this._WithinStaticConstructor = _p18;
        this._WithinForEach = _p19;
        this.For = _p16;
        if (CSConstruct == ConvertToVB.Methods)
        {
            // The fourth argument is true only when the empty-line count is positive, so a count
            // of 2 passes true and 2, while a count of 0 passes false and 0.
            this.MethodData = new MethodConversionData(_p17, false, false, CSMethodMemberEmptyLinesCount > 0, CSMethodMemberEmptyLinesCount, _p13, false, _p4);
        }
        this.CommentTurnedOff = _p2;
        this.PreserveOriginalVBModules = _p20;
        this.EventHandlerData = _p10;
        this.EventHandlerVariableExtension = _p11;
        this._MemberIsStatic = _p17;
        // This is true for static members or for Fields and Properties constructs, but the next
        // check turns it off when CommentTurnedOff is an empty string. Because Length is read
        // there, _p2 must not be null whenever this flag comes out true.
        this.ConvertToPartialNamespace = _p17 || CSConstruct == ConvertToVB.Fields || CSConstruct == ConvertToVB.Properties;
        if (ConvertToPartialNamespace && this.CommentTurnedOff.Length == 0)
            ConvertToPartialNamespace = false;
    }

    public List<string> MainTypeComments
    {
        get
        {
            return _MainTypeComments;
        }
    }

    public bool CommentOutDeclarationInitializeStatement
    {
        get
        {
            return _CommentOutDeclarationInitializeStatement;
        }
    }

    public bool ConversionOption
    {
        get
        {
            return _ConversionOption;
        }
    }

    public bool WithinForEach
    {
        get
        {
            return _WithinForEach;
        }
    }

    public bool WithinStaticConstructor
    {
        get
        {
            return _WithinStaticConstructor;
        }
    }

    /// <summary>
    /// The first read with the partial-namespace flag on builds the CommentData and sets
    /// EndedPartialClass. Every later read returns that cached value without building it again.
    /// </summary>
    public CommentData EndPartialClassData
    {
        get
        {
            if (ConvertToPartialNamespace && !EndedPartialClass)
            {
                if ((CommentTurnedOff.Length > 0))
                {
                    // The temp path comes from EventHandlerVariableExtension, while the
                    // declaration output path comes from EventHandlerData.
                    string tempFile = FileUtil.GetFilePath(EventHandlerVariableExtension);
                    string declarationFilePath = OutputFileUtil.GetOutputFilePathNameFor(EventHandlerData);
                    _EndPartialClassData = new CommentData(CommentTurnedOff, declarationFilePath, tempFile, For, PreserveOriginalVBModules);
                }
                else
                {
                    _EndPartialClassData = null;
                }

                EndedPartialClass = true;
            }

            return _EndPartialClassData;
        }
    }
}

class CSTextSegmentInfo : ConversionItem
{
    private string _TheText;
    private int _FromIndex;
    private bool _IsStatic;
    private string _Comment;
    private int _StartColumn;
    private int _EndColumn;
    /// <summary>
    /// The parameters come in a different order from the fields: text, static flag, comment,
    /// from-index, start column, end column.
    /// </summary>
    public CSTextSegmentInfo(string _p0, bool _p1, string _p2, int _p3, int _p4, int _p5)
    {
        _TheText = _p0;
        _IsStatic = _p1;
        _Comment = _p2;
        _FromIndex = _p3;
        _StartColumn = _p4;
        _EndColumn = _p5;
    }

    public bool IsStatic
    {
        get
        {
            return _IsStatic;
        }
    }

    public int StartColumn
    {
        get
        {
            return _StartColumn;
        }
    }

    public int EndColumn
    {
        get
        {
            return _EndColumn;
        }
    }

    public string Comment
    {
        get
        {
            return _Comment;
        }
    }

    public int FromIndex
    {
        get
        {
            return _FromIndex;
        }
    }

    public string TheText
    {
        get
        {
            return _TheText;
        }
    }
}
