using Data;

/// <summary>
/// The signed-in account. It is kept in the local database, so that a user who signed in here before can sign in
/// again while the server cannot be reached.
/// </summary>
[DataTable("User")]
public class User : DataEntry
{
    public enum UserStatus
    {
        Registered,
        DeviceOwner
    }

    public User(int id) : base(id)
    {
    }

    [DataColumn("userName")]
    public string UserName { get; set; }
    [DataColumn("passwordHash")]
    public string PasswordHash { get; set; }
    [DataColumn("firstName")]
    public string FirstName { get; set; }
    [DataColumn("lastName")]
    public string LastName { get; set; }
    [DataColumn("status")]
    public int Status { get; set; }

    public void SetUserStatus(UserStatus status)
    {
        Status = (int)status;
    }
}
