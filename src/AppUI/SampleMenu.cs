/*
 * Drives the built-in samples. AddSampleItems fills the main form's sample menu with single
 * entries and with grouped submenus, each keyed by a Sample value. LoadSample turns a chosen
 * Sample into C# text, converts it to VB and, if asked, shows both panes. Conversion status is
 * reset before each conversion so results from an earlier sample do not carry over.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using System.Resources;

using SamplesConverter;

static partial class AppUI
{
    internal static class SampleMenu
    {
        public static void LoadSample(bool display, Sample theSample)
        {
            // Nothing is loaded once the application has begun closing, so MainForm is not touched
            // during shutdown.
            if (App.IsClosing)
                return;

            string csharpCode, targetCode;
            // Samples hands back both the sample's C# source and its target text through out
            // parameters.
            Samples.GetSourceAndTarget(theSample, out csharpCode, out targetCode);

            ConversionStatus.Reset();
            // Conversion runs even when display is false, so the status reset and the converter's
            // work happen either way; only the form update depends on display.
            string source = CSharpVisualBasic.Converter.Convert(csharpCode, true, "");

            if (display)
            {
                // The source pane is filled before the converted output is shown.
                MainForm.SourceCode = csharpCode;
                MainForm.ShowConvertedCode(source);
            }
        }


        public static void AddSampleItems()
        {
            MainForm.AddSampleItem("Arrays", Sample.Arrays);
            // Each group becomes a submenu whose entries are the dictionary keys; Conditional
            // Compilation appears here and again under Misc, so both entries load the same sample.
            MainForm.AddSampleGroup("Conditional Statements",
                new Dictionary<string, Sample> { { "Conditional Compilation", Sample.ConditionalCompilation }, { "Conditional Operator", Sample.ConditionalOperator }, { "Switch", Sample.Switch } });
            MainForm.AddSampleItem("Generic Classes", Sample.GenericClasses);
            MainForm.AddSampleItem("Generic Methods", Sample.GenericMethods);
            MainForm.AddSampleItem("Inheritance", Sample.Inheritance);
            MainForm.AddSampleItem("Interfaces", Sample.Interfaces);
            MainForm.AddSampleItem("Lambdas", Sample.LambdasTest);
            MainForm.AddSampleItem("LINQ", Sample.Linq);
            MainForm.AddSampleItem("Logical Expressions", Sample.LogicalExpressions);
            MainForm.AddSampleGroup("Loops", new Dictionary<string, Sample> { { "For Loops", Sample.ForLoops }, { "While Loops", Sample.WhileLoops } });
            MainForm.AddSampleGroup("Misc", new Dictionary<string, Sample> { { "Attributes", Sample.AttributesSample }, { "Casting", Sample.Casting }, { "Conditional Compilation", Sample.ConditionalCompilation }, { "Enums", Sample.Enums }, { "Events && Delegates", Sample.EventsAndDelegates }, { "String Literals", Sample.StringLiterals }, { "Try-Catch-Finally", Sample.TryCatchFinally }, { "Unmanaged DLL Access", Sample.UnmanagedDLLAccess } });
            // In Windows Forms captions a doubled ampersand shows as one literal &, because a lone
            // & marks an access key.
            MainForm.AddSampleItem("Object && Collection Initializers", Sample.ObjectAndCollectionInitializers);
            MainForm.AddSampleItem("Operator Overloading", Sample.OperatorOverloading);
            MainForm.AddSampleItem("Properties", Sample.Properties);
            MainForm.AddSampleItem("Variable Declarations", Sample.VariableDeclarations);
        }
    }
}
