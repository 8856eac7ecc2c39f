/*
 * Runs a named sample through the sample converter and fills the main form's sample menu.
 * SampleAutoRun looks up the sample's source, clears earlier output and converts the source while
 * App.mAutoRunning is set. It passes the result to MainForm only when SomeConversion is true.
 * ShowAutoRun registers single samples and named groups with MainForm.Instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace InstantVB
{
    internal static class SampleRunner
    {
        public static void SampleAutoRun(Boolean SomeConversion, string sampleName)
        {
            // Returns at once while another sample conversion is running. SampleClassTest pumps
            // messages with DoEvents, so UI events could otherwise start a second conversion on
            // the same shared worker.
            if (App.mConvertingSampleVariety)
                return;

            //' Run the sample via the normal means:
            string Source;
            string Target;
            Samples.GetSourceAndTarget(sampleName, out Source, out Target);

            OutputPanel.ClearOutputAndConversions();
            // The flag is set only after the output has been cleared, and the finally block clears
            // it even if the conversion throws.
            App.mAutoRunning = true;
            try
            {
                string vbCode = SampleClassTestBackgoundWorker.SampleClassTest(Source, true, "");
                if (SomeConversion)
                {
                    MainForm.Instance.SampleName = Source;
                    MainForm.Instance.SetConversion(vbCode);
                }
            }
            finally
            {
                App.mAutoRunning = false;
            }
        }

        public static void ShowAutoRun()
        {
            MainForm.Instance.AddSample("Arrays", Sample.Arrays.ToString());
            // Each group maps display names to sample text. Duplicate keys would make the
            // collection initializer throw, so names must stay unique within a group. "Conditional
            // Compilation" appears in two groups, which is allowed.
            MainForm.Instance.AddSampleGroup("Conditional Statements", new Dictionary<string, string>() {
	{"Conditional Compilation", Sample.ConditionalCompilation.ToString()},
	{"Conditional Operator", Sample.ConditionalOperator.ToString()},
	{"Switch", Sample.Switch.ToString()}
});
            MainForm.Instance.AddSample("Generic Classes", Sample.GenericClasses.ToString());
            MainForm.Instance.AddSample("Generic Methods", Sample.GenericMethods.ToString());
            MainForm.Instance.AddSample("Inheritance", Sample.Inheritance.ToString());
            MainForm.Instance.AddSample("Interfaces", Sample.Interfaces.ToString());
            MainForm.Instance.AddSample("Lambdas", Sample.LambdasTest.ToString());
            MainForm.Instance.AddSample("LINQ", Sample.Linq.ToString());
            MainForm.Instance.AddSample("Logical Expressions", Sample.LogicalExpressions.ToString());
            MainForm.Instance.AddSampleGroup("Loops", new Dictionary<string, string>() {
	{"For Loops", Sample.ForLoops.ToString()},
	{"While Loops", Sample.WhileLoops.ToString()}
});
            // A doubled ampersand is the WinForms escape for showing a literal "&" in menu and
            // label text.
            MainForm.Instance.AddSampleGroup("Misc", new Dictionary<string, string>() {
	{"Attributes", Sample.AttributesSample.ToString()},
	{"Casting", Sample.Casting.ToString()},
	{"Conditional Compilation", Sample.ConditionalCompilation.ToString()},
	{"Enums", Sample.Enums.ToString()},
	{"Events && Delegates", Sample.EventsAndDelegates.ToString()},
	{"String Literals", Sample.StringLiterals.ToString()},
	{"Try-Catch-Finally", Sample.TryCatchFinally.ToString()},
	{"Unmanaged DLL Access", Sample.UnmanagedDLLAccess.ToString()}
});
            MainForm.Instance.AddSample("Object && Collection Initializers", Sample.ObjectAndCollectionInitializers.ToString());
            MainForm.Instance.AddSample("Operator Overloading", Sample.OperatorOverloading.ToString());
            MainForm.Instance.AddSample("Properties", Sample.Properties.ToString());
            MainForm.Instance.AddSample("Variable Declarations", Sample.VariableDeclarations.ToString());
        }
    }
}
