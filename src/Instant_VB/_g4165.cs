/*
 * Keeps a set of registered names and a few flags on top of the base name data. Callers register
 * names with _g4173 and test them with _g4180. The setters turn the three boolean properties on
 * and never off, and _g4178 replaces the replacement text. _g4179 is true only when requiresFlag
 * was true at construction and _g4175 has been called since.
 */
using System.Collections.Generic;

namespace Instant_VB
{
    internal sealed class _g4165 : Copyright_LorriVik_g2581
    {
        private readonly HashSet<string> _registeredNames = new HashSet<string>();
        private bool _flagSet;

        public readonly bool _g4168;

        public bool _g4169 { get; private set; }
        public string _g4170 { get; private set; }
        public bool Copyright_LorriVik_g4171 { get; private set; }
        public bool _g4172 { get; private set; }

        public _g4165(string name, string fullName, _g445 kind, bool isMarked,
            string replacement, bool requiresFlag, List<string> attributes)
            : base(name, fullName, kind, attributes)
        {
            _g4169 = isMarked;
            _g4170 = replacement;
            _g4168 = requiresFlag;
        }

        public void _g4173(string name)
        {
            // HashSet.Add already ignores duplicates, so registering a name twice keeps a single
            // entry either way.
            if (!_registeredNames.Contains(name))
                _registeredNames.Add(name);
        }

        public void _g4174()
        {
            Copyright_LorriVik_g4171 = true;
        }

        public void _g4175()
        {
            _flagSet = true;
        }

        public void Copyright_LorriVik_g4176()
        {
            _g4172 = true;
        }

        public void _g4177()
        {
            _g4169 = true;
        }

        public void _g4178(string replacement)
        {
            _g4170 = replacement;
        }

        /// <summary>
        /// Neither half can turn false again once true, so after both are met this stays true.
        /// </summary>
        public bool _g4179
        {
            get
            {
                return ((_g4168) && (_flagSet));
            }
        }

        public bool _g4180(string name)
        {
            return _registeredNames.Contains(name);
        }
    }
}
