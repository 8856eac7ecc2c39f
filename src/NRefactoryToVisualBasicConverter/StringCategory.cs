/*
 * Describes one category string and where it may match, and is immutable apart from what its
 * constructor sets. Copy gives an equal but separate instance. Location turns the stored flags
 * into a CharactersLocation, or null when the category may match anywhere.
 */
namespace NRefactoryToVisualBasicConverter
{
    class StringCategory
    {
        public StringCategory(string text, bool anyLocation, bool inCode, bool inStrings, bool hasColumn, int column, int length, bool isPrivate, bool isShared)
        {
            this._text = text;
            this._anyLocation = anyLocation;
            this._inCode = inCode;
            this._inStrings = inStrings;
            this._hasColumn = hasColumn;
            this._column = column;
            this._length = length;
            this._isPrivate = isPrivate;
            this._isShared = isShared;
        }

        /// <summary>
        /// Returns a new object on every read, so each caller gets its own instance.
        /// </summary>
        public StringCategory Copy
        {
            get { return new StringCategory(_text, _anyLocation, _inCode, _inStrings, _hasColumn, _column, _length, _isPrivate, _isShared); }
        }

        public string Text { get { return _text; } }
        public bool AnyLocation { get { return _anyLocation; } }
        public bool IsPrivate { get { return _isPrivate; } }
        public bool IsShared { get { return _isShared; } }

        /// <summary>
        /// A null result means no location constraint; the column and length are passed through
        /// only in the constrained case.
        /// </summary>
        public CharactersLocation Location
        {
            get
            {
                if (_anyLocation) return null;
                return new CharactersLocation(_inStrings, false, _inCode, _hasColumn, _column, _length, false, true);
            }
        }

        private string _text;
        private bool _anyLocation;
        private bool _inCode;
        private bool _inStrings;
        private bool _hasColumn;
        private int _column;
        private int _length;
        private bool _isPrivate;
        private bool _isShared;
    }
}
