using UnityEngine;

public class Global
{
    public enum Languages {
  ENGLISH,
  ARABIC,
  FRENCH
};

/// <summary>
    /// Used to decide cut copy and paste
    /// </summary>
    public enum TextEditOptions
    {
        CUT, COPY, PASTE
    }

    /// <summary>
    /// Set by SetLanguage; decides which password input fields LoginController looks up.
    /// </summary>
    public static Languages selectedLanguage;
}
