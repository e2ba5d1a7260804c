using UnityEngine;

/// <summary>
/// The character table imported from the sheet "Feuil1" (shipped as Feuil1.csv).
/// </summary>
public class Feuil1 : ScriptableObject
{
    public Feuil1Data[] dataArray;
}
