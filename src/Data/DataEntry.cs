using System;
using System.Collections.Generic;
using System.Reflection;

namespace Data
{
    /// <summary>
    /// Base of a database row: an entry is made by the data layer through its (int id) constructor, and each row has
    /// one live instance, which GetInstance hands out.
    /// </summary>
    public abstract class DataEntry
    {
        private static readonly Dictionary<(Type, int), DataEntry> _live = new Dictionary<(Type, int), DataEntry>();

        private readonly int _id;

        protected DataEntry(int id)
        {
            _id = id;
        }

        public virtual int Id => _id;

        /// <summary>
        /// The live instance of the row with this id, loaded from the database the first time; a row that is not
        /// stored yet gives a fresh entry with that id.
        /// </summary>
        public static T GetInstance<T>(int id) where T : DataEntry
        {
            lock (_live)
            {
                if (_live.TryGetValue((typeof(T), id), out var live))
                    return (T)live;

                var entry = (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, new object[] { id }, null);
                DatabaseManager.Load(entry);
                _live[(typeof(T), id)] = entry;
                return entry;
            }
        }

        /// <summary>Drops every live instance, so that rows are read from the database again.</summary>
        internal static void ForgetAll()
        {
            lock (_live)
            {
                _live.Clear();
            }
        }
    }
}
