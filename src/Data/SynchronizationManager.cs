namespace Data
{
    /// <summary>Keeps the local database in step with the cloud.</summary>
    public static class SynchronizationManager
    {
        /// <summary>
        /// On sign-out: ends the session in progress and drops the rows held in memory, so the next user's data is
        /// read from the database file. (This program keeps no cloud copy; the database file is the store.)
        /// </summary>
        public static void Reset()
        {
            SessionAndActivityManager.Instance.CloseActivity();
            DataEntry.ForgetAll();
        }
    }
}
