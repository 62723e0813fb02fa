using System;

namespace Data
{
    /// <summary>Keeps the local database in step with the cloud.</summary>
    public static class SynchronizationManager
    {
        public static void Reset()
        {
            throw new NotImplementedException("[data]");
        }
    }
}
