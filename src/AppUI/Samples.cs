// The conversion state that SampleMenu resets before converting a sample.
global using ConversionStatus = ConversionState;

using System.IO;

namespace SamplesConverter
{
    /// <summary>The samples of the Samples menu (SampleMenu.AddSampleItems), one per C# feature.</summary>
    internal enum Sample
    {
        Arrays,
        ConditionalCompilation,
        ConditionalOperator,
        Switch,
        GenericClasses,
        GenericMethods,
        Inheritance,
        Interfaces,
        LambdasTest,
        Linq,
        LogicalExpressions,
        ForLoops,
        WhileLoops,
        AttributesSample,
        Casting,
        Enums,
        EventsAndDelegates,
        StringLiterals,
        TryCatchFinally,
        UnmanagedDLLAccess,
        ObjectAndCollectionInitializers,
        OperatorOverloading,
        Properties,
        VariableDeclarations
    }

    /// <summary>
    /// The sample texts: each is a C# file of the samples folder, shipped inside the program as the
    /// resource "Samples.(name).cs". No expected VB text ships with them: the target is empty, and
    /// SampleMenu converts the source instead.
    /// </summary>
    internal static class Samples
    {
        public static void GetSourceAndTarget(Sample sample, out string source, out string target)
        {
            using (Stream stream = typeof(Samples).Assembly.GetManifestResourceStream("Samples." + sample + ".cs"))
            using (StreamReader reader = new StreamReader(stream))
            {
                source = reader.ReadToEnd();
            }
            target = "";
        }
    }
}

namespace CSharpVisualBasic
{
    /// <summary>The engine's entry under the name SampleMenu calls it by.</summary>
    internal static class Converter
    {
        public static string Convert(string code, bool suppressProgress, string fileName)
        {
            return _g1872.Convert(code, suppressProgress, fileName);
        }
    }
}
