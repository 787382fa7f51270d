// Stand-in for Windows PowerShell (System.Management.Automation): the objects a pipeline returns.
// Only the members that the plug-in parts call: a PSObject wraps a base object and carries named
// properties; it compares and prints as its base object.
using System.Collections;
using System.Collections.Generic;

namespace System.Management.Automation
{
    public class PSObject
    {
        private readonly PSMemberInfoCollection<PSPropertyInfo> properties = new PSMemberInfoCollection<PSPropertyInfo>();
        private readonly object baseObject;

        public PSObject(object obj)
        {
            baseObject = obj;
        }

        public PSMemberInfoCollection<PSPropertyInfo> Properties
        {
            get { return properties; }
        }

        public override bool Equals(object obj)
        {
            PSObject other = obj as PSObject;
            return baseObject.Equals(other != null ? other.baseObject : obj);
        }

        public override int GetHashCode()
        {
            return baseObject.GetHashCode();
        }

        public override string ToString()
        {
            return baseObject.ToString();
        }
    }

    public abstract class PSPropertyInfo
    {
        public abstract string Name { get; }
        public abstract object Value { get; set; }
    }

    /// <summary>A property holding a value of its own.</summary>
    public class PSNoteProperty : PSPropertyInfo
    {
        private readonly string name;

        public PSNoteProperty(string name, object value)
        {
            this.name = name;
            Value = value;
        }

        public override string Name
        {
            get { return name; }
        }

        public override object Value { get; set; }
    }

    public class PSMemberInfoCollection<T> : IEnumerable<T> where T : PSPropertyInfo
    {
        private readonly List<T> members = new List<T>();

        public void Add(T member)
        {
            members.Add(member);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return members.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
