/// <summary>
/// The signed-in account.
/// </summary>
public class User
{
    public enum UserStatus
    {
        DeviceOwner
    }

    public int Id;
    public string FirstName;
    public string LastName;

    private UserStatus _status;

    public void SetUserStatus(UserStatus status)
    {
        _status = status;
    }
}
