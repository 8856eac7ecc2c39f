/*
 * Pairs a name with a target string and collects items in insertion order; AddItem keeps
 * duplicates because Items is a plain list.
 */
using System.Collections.Generic;

namespace CSharpVisualBasic.DOM
{
    class NameGroup
    {
        public string Name;
        public string Target;

        public List<string> Items = new List<string>();

        public NameGroup(string name, string target)
        {
            Name = name;
            Target = target;
        }
        public void AddItem(string item)
        {
            Items.Add(item);
        }
    }
}
