/*
 * Holds the app's persisted state and its character table. Start opens "Crypt.db" through
 * DataService, and Initialize loads or creates the login record and reads all saved passwords and
 * messages into lists. The save and delete methods keep those lists in step with the database.
 * GetData and GetCode translate between two-digit codes and characters using the serialized Feuil1
 * table, and VerifyPassword compares against the loaded login password.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;

public class LoadGameData : Singleton<LoadGameData>
{
    private DataService service;
    public LoginDetail creds;
    public List<PasswordDetail> allSavedPassword;
    public List<MessageDetail> allSavedMessages;
    [SerializeField] public Feuil1 data;

    private void Start()
    {
        service = new DataService("Crypt.db");
        Initialize();
    }

    /// <summary>
    /// Scans the whole table and returns the Data of the last row whose code, padded to two digits,
    /// matches; a row code "7" is compared as "07". With no match the result is an empty string,
    /// and only an exception returns the code itself.
    /// </summary>
    public string GetData(string code)
    {
        CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
        string value = string.Empty;

        try
        {
            foreach (Feuil1Data _data in data.dataArray)
            {
                string _iteratedCode = (_data.Code.Length == 1 ? "0" + _data.Code : _data.Code);
                if (_iteratedCode == code)
                {
                    value = _data.Data;
                }
            }
            return (value);
        }
        catch (Exception e)
        {
            Debug.Log("Character doesnot exist in our library!!!" + code);
            return (code);
        }
        
    }

    public string GetCode(string ch)
    {
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
            // Finds the first row whose Data equals ch by ordinal comparison and pads a one-digit
            // code with a leading zero, so "5" becomes "05".
            string code = data.dataArray.ToList().Find(x => string.Equals(x.Data, ch, StringComparison.Ordinal)).Code;
            return (code.Length == 1 ? "0" + code : code);
        }
        catch (Exception e)
        {
            // When no row matches, Find returns null and reading Code throws, so an unknown
            // character falls back to the first row's code with "0" prefixed.
            return ("0" + data.dataArray[0].Code);
        }
        
    }

    public int SaveData(string password)
    {
        creds.Password = password;
        return (service.UpdateRecord(creds));
    }

    public int SaveData(LoginDetail credsObj)
    {
        return (service.UpdateRecord(credsObj));
    }

    public int DeleteData(SavedTextDetail savedTextDetail)
    {
        if (savedTextDetail.isPasswordField)
        {
            // Entries are matched by plain text, so the first entry with that text is removed from
            // both the list and the database.
            var _objToDelete = allSavedPassword.Find(x => x.SimplePassword == savedTextDetail.simpleText);
            allSavedPassword.Remove(_objToDelete);
            return service.DeleteRecord(_objToDelete);
        }
        else
        {
            var _objToDelete = allSavedMessages.Find(x => x.SimpleMessage == savedTextDetail.simpleText);
            allSavedMessages.Remove(_objToDelete);
            return service.DeleteRecord(_objToDelete);
        }
        
    }

    public bool VerifyPassword(string value)
    {
        if (value == creds.Password)
        {
            return (true);
        }
        else
        {
            return (false);
        }
    }

    void Initialize()
    {
        // An empty TableInfo result means the LoginDetail table does not exist yet, so it is
        // created with one row whose Key is 1 and whose password is empty; otherwise the first
        // stored row becomes creds.
        if (service.TableInfo("LoginDetail").ToList().Count == 0)
        {
            service.CreateTable<LoginDetail>();
            creds = new LoginDetail
            {
                Key = 1,
                Password = string.Empty
            };
            service.InsertRecord(creds);
        }
        else
        {
            creds = service.GetRecord<LoginDetail>().ToList()[0];
        }

        allSavedPassword = service.GetRecord<PasswordDetail>().ToList();
        allSavedMessages = service.GetRecord<MessageDetail>().ToList();
    }

    /// <summary>
    /// Returns 5 when an entry with the same plain text is already in memory, otherwise the
    /// InsertRecord result. The entry joins the list only when that result is 1, so the list
    /// follows the database.
    /// </summary>
    public int SaveSimpleAndEncrypedText(string sText, string eText, bool isPassword)
    {
        int _status = 0;

        if (isPassword)
        {
            var _savingPassword = new PasswordDetail
            {
                SimplePassword = sText,
                EncryptedPassword = eText
            };

            if (allSavedPassword.Find(x => x.SimplePassword == _savingPassword.SimplePassword) != null)
            {
                _status = 5;
            }
            else
            {
                _status = service.InsertRecord(_savingPassword);
                if (_status == 1)
                {
                    allSavedPassword.Add(_savingPassword);
                }
            }
        }
        else
        {
            var _savingMessage = new MessageDetail
            {
                SimpleMessage = sText,
                EncryptedMessage = eText
            };

            if (allSavedMessages.Find(x => x.SimpleMessage == _savingMessage.SimpleMessage) != null)
            {
                _status = 5;
            }
            else
            {
                _status = service.InsertRecord(_savingMessage);
                if (_status == 1)
                {
                    allSavedMessages.Add(_savingMessage);
                }
            }
        }

        return (_status);
    }

    public void ResetDB()
    {
        var _defaultLoginDetail = new LoginDetail
        {
            Key = 1,
            Password = string.Empty,
            Language = Global.Languages.ENGLISH.ToString()
        };
        service.UpdateRecord(_defaultLoginDetail);
    }
}
