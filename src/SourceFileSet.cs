internal partial class SourceFileSet : _g156
{
    /// <summary>
    /// Returns true only when the constructor reports the entry as created; an equal entry already
    /// in the collection is not added again, but the call still returns true.
    /// </summary>
    public bool AddSourceFile(string filePath, bool flag)
    {
        bool created;
        var sourceFile = new _g1733(filePath, flag, out created);
        if (created && sourceFile != null)
        {
            if (!base._g157.Contains(sourceFile))
                base._g157.Add(sourceFile);

            return true;
        }

        return false;
    }

    public void ProcessSourceFiles()
    {
        // Any exception ends processing at that point and is not passed on to the caller.
        try
        {
            if (base._g157 == null || base._g157.Count == 0)
                return;

            // Every file runs _g99 before any file runs _g101 in the second pass.
            foreach (_g1733 srcFile in base._g157)
            {
                srcFile._g99();
            }

            {
                var globalUserDefTypes = _g537.Copyright_LorriVik_g540._g128;
                var fileUserDefTypes = base._g128;

                foreach (_g1733 srcFile in base._g157)
                {
                    // Each file receives both the global and this set's type collections.
                    srcFile._g101(globalUserDefTypes, fileUserDefTypes);
                }

                this._g178();
            }
        }
        catch (System.Exception)
        {
        }
    }
}
