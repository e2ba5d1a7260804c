/*
 * Maps the SQLite row for the password and language; Key is a primary key without AutoIncrement.
 */
using SQLite;

public class LoginDetail
{
    [PrimaryKey]
    public int Key { get; set; }
    public string Password { get; set; }
    public string Language { get; set; }
}
