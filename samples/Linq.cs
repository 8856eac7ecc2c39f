/*
 * The query is deferred and runs only when shortNames is enumerated; count counts the names that
 * start with "A".
 */
using System.Collections.Generic;
using System.Linq;

public class LinqExamples
{
    public void Run(List<string> names)
    {
        var shortNames = from name in names
                         where name.Length < 5
                         orderby name
                         select name.ToUpper();

        int count = names.Where(n => n.StartsWith("A")).Count();
    }
}
