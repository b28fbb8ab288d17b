/*
 * A user name with one score, marked serializable.
 */
using System;

[Serializable]
public class User
{
    public string userName;
    public int userScore;
}
