using System.Collections.Generic;
using System.IO;
using SQLite;
using UnityEngine;

/// <summary>
/// The app's SQLite database in Application.persistentDataPath. Creates the PasswordDetail and
/// MessageDetail tables; LoginDetail is left to LoadGameData, which detects the first run by its
/// absence.
/// </summary>
public class DataService
{
    private SQLiteConnection _connection;

    public DataService(string databaseName)
    {
        _connection = new SQLiteConnection(Path.Combine(Application.persistentDataPath, databaseName));
        _connection.CreateTable<PasswordDetail>();
        _connection.CreateTable<MessageDetail>();
    }

    /// <summary>
    /// The table's columns; empty when there is no such table.
    /// </summary>
    public List<SQLiteConnection.ColumnInfo> TableInfo(string tableName)
    {
        return (_connection.GetTableInfo(tableName));
    }

    public void CreateTable<T>()
    {
        _connection.CreateTable<T>();
    }

    public int InsertRecord(object record)
    {
        return (_connection.Insert(record));
    }

    /// <summary>
    /// All rows of T's table.
    /// </summary>
    public IEnumerable<T> GetRecord<T>() where T : new()
    {
        return (_connection.Table<T>());
    }

    public int UpdateRecord(object record)
    {
        return (_connection.Update(record));
    }

    public int DeleteRecord(object record)
    {
        return (_connection.Delete(record));
    }
}
