/*
 * Maps a SQLite row pairing a plain message with its encrypted form; Id auto-increments.
 */
using SQLite;

public class MessageDetail
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string SimpleMessage { get; set; }
    public string EncryptedMessage { get; set; }
}
