using Proyecto26;
using UnityEngine;

/// <summary>
/// Writes the user's record to the REST database that SaveScore uses.
/// </summary>
public class FirebaseManager : MonoBehaviour
{
    public string databaseUrl = "https://highscores-db.example/";

    private string usersUrl;

    public void SetUp()
    {
        usersUrl = databaseUrl + "users/";
    }

    public void UpdateUserInDatabse(SO_User user)
    {
        RestClient.Put(usersUrl + System.Uri.EscapeDataString(user.userdisplayName) + ".json", user);
    }
}
