using System;

namespace Data
{
    /// <summary>
    /// Base of a database row: an entry is made by the data layer through its (int id) constructor.
    /// </summary>
    public abstract class DataEntry
    {
        private readonly int _id;

        protected DataEntry(int id)
        {
            _id = id;
        }

        public virtual int Id => _id;

        public static T GetInstance<T>(int id) where T : DataEntry
        {
            throw new NotImplementedException("[data]");
        }
    }
}
