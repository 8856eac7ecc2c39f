/*
 * Represents a converted method statement: the constructor hands its parts to the Statement base
 * and then builds a MethodHeader from the visibility, declaration and modifiers.
 */
namespace SharpVectors.Converters.Vb
{
    internal sealed class Method : Statement
    {
        #region Public Constructors

        public Method(string statement, string visibility, string modifiers, string declaration, string parameters,
            bool hasEmptyParameters, bool isStatic, IndentationStateModel indentationStateModel,
            bool hasOrHadMalformedFirstArgument) :
            base(statement, parameters, hasEmptyParameters, isStatic, hasOrHadMalformedFirstArgument,
                visibility, modifiers, declaration, indentationStateModel)
        {
            // Runs after the base constructor, so Header is set by the time construction ends.
            InitialiseHeader();
        }

        #endregion Public Constructors

        #region Public Properties

        public MethodHeader Header
        {
            get;
            private set;
        }

        /// <summary>
        /// Hides the base Parent with a cast to Method; a null parent stays null, and a parent of
        /// another type throws InvalidCastException.
        /// </summary>
        public new Method Parent
        {
            get
            {
                return (Method)base.Parent;
            }
        }

        #endregion Public Properties

        #region Protected Methods

        protected override void InitialiseHeader()
        {
            this.Header = new MethodHeader(this.Visibility, this.Declaration, this.Modifiers);
        }

        #endregion Protected Methods
    }
}
