/*
 * Common base for property definitions: a display name that subclasses may change, plus an ID, a
 * read-only flag and a description fixed at construction. Cloning goes through the abstract
 * GetClone, so ICloneable callers also get the subclass's own copy.
 */
using System;
using System.Diagnostics;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Interfaces;

namespace QUADATO.Harness.PlatformCore.ProjectProperties
{
    [DebuggerDisplay("{DebuggerDisplay}")]
    public abstract class P8PropertyBase : ICloneable, IDebuggerDisplayable
    {
        private readonly string _id;
        private readonly bool _readonly;
        private readonly string _desc;

        public abstract P8PropertyBase GetClone();

        protected P8PropertyBase(string name, string id, bool isReadOnly, string description)
        {
            this.Name = name;
            _id = id;
            _readonly = isReadOnly;
            // A null description is stored as an empty string, so Description never returns null.
            _desc = description ?? string.Empty;
        }

        public string Name { get; protected set; }

        public string Id => _id;

        public bool Readonly => _readonly;

        public string Description => _desc;

        public string DebuggerDisplay => "{0} [{1}] - {2}".FormatMe(Name, Id, Description);

        public object Clone()
        {
            return this.GetClone();
        }
    }
}
