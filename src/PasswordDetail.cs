/*
 * Maps a SQLite row pairing a plain password with its encrypted form; Id auto-increments.
 */
using SQLite;

public class PasswordDetail
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string SimplePassword { get; set; }
    public string EncryptedPassword { get; set; }
}
