using System;

namespace Data
{
    /// <summary>Names the database table that a DataEntry class is stored in.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DataTableAttribute : Attribute
    {
        public DataTableAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
