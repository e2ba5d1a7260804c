/// <summary>
/// One row of the sheet "Feuil1": a character's code and the character.
/// </summary>
[System.Serializable]
public class Feuil1Data
{
    public string Code;
    public string Data;
}
