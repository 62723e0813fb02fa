/*
 * Holds a user's login name, email and customer id.
 */
using UnityEngine;

public class UserLoginData
{
    public string JalviTiaUserName;
    public string Email;
    public int CustomerId;
}
