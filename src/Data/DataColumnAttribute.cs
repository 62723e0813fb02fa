using System;

namespace Data
{
    /// <summary>Names the table column that a DataEntry property is stored in.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataColumnAttribute : Attribute
    {
        public DataColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
