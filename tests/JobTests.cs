/*
 * Runs the example end to end: each test starts the built Example.dll as a child dotnet process,
 * feeds it wait, click, type and show commands on standard input, and checks the scene dumps it
 * prints. Run and Open share one temporary folder per test. A test can seed the database through
 * Open before a Run, or read back through Open what a run stored. Application.persistentDataPath,
 * the scene roots and the Singleton instance are static state of this process, which Open and
 * LoadScene change directly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using ArabicSupport;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test a job. The example runs as a separate process in a new folder (the same folder again is
/// a later start); LoadGameData's own calls run in this process, so the tests run one at a time.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Objects are addressed by their full slash-separated path from a root, so these prefixes are
    /// joined to child names in the commands and the expected output.
    /// </summary>
    const string Block3 = "Canvas/SetPasswordPanel/Contents/Block3/";
    const string Block2 = "Canvas/EnterPasswordPanel/Contents/Block2/";
    const string Editor = "Canvas/GamePanel/Editor/";
    const string Passwords = "Canvas/GamePanel/Passwords/Viewport/Content/";

    /// <summary>
    /// The first run's commands up to the GamePanel, in English with the password "abcd".
    /// </summary>
    const string FirstRun = "wait 7\nclick Canvas/LanguagePanel/OkButton\ntype " + Block3 + "PasswordInputField_EF = abcd\nclick " + Block3
        + "SetButton\nclick Canvas/ConfirmationPopup/SureButton";

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own empty folder and
    /// starts with no database.
    /// </summary>
    string _folder = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// Runs the built example on the commands; returns what each show printed, and the rest last.
    /// </summary>
    string[] Run(params string[] commands)
    {
        // The working directory is the test folder, the same folder Open later uses as
        // persistentDataPath, so the child's stored data and this process's reads meet there.
        var _start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = _folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8
        };
        using var _process = Process.Start(_start);
        // All commands are written at once and the input is then closed, so the child reaches end
        // of input after the last command; ReadToEnd below depends on the child finishing.
        _process.StandardInput.Write(string.Join("\n", commands) + "\n");
        _process.StandardInput.Close();
        // Output is read to the end before WaitForExit, so the child cannot stall on a full output
        // pipe while this process waits.
        string _output = _process.StandardOutput.ReadToEnd();
        _process.WaitForExit();
        // Each show's dump is separated by a blank line, so Run("wait 5.5", "show", "wait 1",
        // "show") yields the first dump at index 0 and the second at index 1.
        return _output.Split("\n\n");
    }

    /// <summary>
    /// A LoadGameData on the test folder's database, after the frame that runs its Start.
    /// </summary>
    LoadGameData Open()
    {
        // Set before the frame below, so that the component's Start opens the database in this
        // test's folder.
        Application.persistentDataPath = _folder;
        var _gameData = new GameObject().AddComponent<LoadGameData>();
        _gameData.data = Program.LoadTable();
        // One 0.02 s frame runs the pending Start; a LoadGameData returned before it would not
        // have loaded its data yet.
        Player.Frame(0.02f);
        return _gameData;
    }

    [Fact]
    public void SplashGivesWayToTheMainSceneAfterSixSeconds()
    {
        // The two shows fall at 5.5 s and 6.5 s, one on each side of the six-second switch.
        var _shown = Run("wait 5.5", "show", "wait 1", "show");

        Assert.Contains("Splash/Text", _shown[0]);
        Assert.DoesNotContain("Canvas", _shown[0]);
        // With no toggle clicked, Toggle (2) is on, and FirstRun, which clicks none, ends up in
        // English.
        Assert.Contains("Canvas/LanguagePanel/Toggle (2) [toggle on]", _shown[1]);
        Assert.DoesNotContain("Splash", _shown[1]);
    }

    [Fact]
    public void ChosenLanguageIsStoredAndLabelsKeepTheirAlignment()
    {
        var _shown = Run("wait 7", "click Canvas/LanguagePanel/Toggle (1)", "click Canvas/LanguagePanel/OkButton", "show");

        Assert.Contains("Canvas/SetPasswordPanel/Contents/Title: \"Choisissez votre mot de passe\" (MiddleCenter)", _shown[0]);
        Assert.Contains(Block3 + "PasswordInputField_EF/Placeholder: \"Quatre caractères\" (UpperLeft)", _shown[0]);
        Assert.DoesNotContain("LanguagePanel", _shown[0]);
        // Open reads back, in this process, the language the child stored in the shared folder.
        Assert.Equal("FRENCH", Open().creds.Language);
    }

    [Fact]
    public void ArabicShowsItsOwnFieldAndRightAlignedShapedLabels()
    {
        var _shown = Run("wait 7", "click Canvas/LanguagePanel/Toggle (3)", "click Canvas/LanguagePanel/OkButton", "show");

        // The expected strings are passed through ArabicFixer.Fix, so the comparison is against
        // the shaped text, not the raw letters.
        Assert.Contains($"Canvas/SetPasswordPanel/Contents/Title: \"{ArabicFixer.Fix("اختر كلمة المرور")}\" (MiddleRight)", _shown[0]);
        Assert.Contains($"{Block3}PasswordInputField_A/Placeholder: \"{ArabicFixer.Fix("أربعة أحرف")}\" (UpperRight)", _shown[0]);
        Assert.DoesNotContain("PasswordInputField_EF", _shown[0]);
    }

    [Fact]
    public void FirstPasswordIsPreviewedSavedAndOpensTheGamePanel()
    {
        var _shown = Run("wait 7", "click Canvas/LanguagePanel/OkButton", "type " + Block3 + "PasswordInputField_EF = abcd", "show",
            "type " + Block3 + "PasswordInputField_EF = abcde", "show", "type " + Block3 + "PasswordInputField_EF = abcd",
            "click " + Block3 + "SetButton", "show", "click Canvas/ConfirmationPopup/SureButton", "show");

        // Four typed characters fill the encoded preview. Five characters disable SetButton, and
        // going back to four enables it again before the click.
        Assert.Contains("Canvas/SetPasswordPanel/Contents/Block4/EncryptedInputField [input]: \"01020304Dd\"", _shown[0]);
        Assert.Contains(Block3 + "SetButton [button]", _shown[0]);
        Assert.Contains(Block3 + "SetButton [button, not interactable]", _shown[1]);
        Assert.Contains("Canvas/ConfirmationPopup/WarningBlock/Password: \"abcd\"", _shown[2]);
        Assert.Contains("Canvas/GamePanel/Passwords/Empty", _shown[3]);
        Assert.Contains("Canvas/GamePanel/Messages/Empty", _shown[3]);
        Assert.DoesNotContain("ResetPopup", _shown[3]);
        Assert.DoesNotContain("SetPasswordPanel", _shown[3]);
        Assert.DoesNotContain("ConfirmationPopup", _shown[3]);
    }

    [Fact]
    public void LaterStartChecksThePassword()
    {
        // This run stores the password, so the second run in the same folder is a later start and
        // gets EnterPasswordPanel instead of SetPasswordPanel.
        Run(FirstRun);
        var _shown = Run("wait 7", "click Canvas/LanguagePanel/OkButton", "type " + Block2 + "PasswordInputField_EF = a", "show",
            "type " + Block2 + "PasswordInputField_EF = abce", "show", "click " + Block2 + "VerifyMeButton", "wait 2.5", "show",
            "wait 3", "show", "type " + Block2 + "PasswordInputField_EF = abcd", "click " + Block2 + "VerifyMeButton", "wait 6", "show");

        // One character leaves VerifyMe disabled; four enable it. Verification still animates with
        // an empty error at 2.5 s, shows "Wrong Password" by 5.5 s, and the right password reaches
        // the GamePanel within 6 s.
        Assert.Contains(Block2 + "VerifyMeButton [button, not interactable]", _shown[0]);
        Assert.Contains(Block2 + "VerifyMeButton [button]", _shown[1]);
        Assert.Contains("Canvas/EnterPasswordPanel/Contents/Verifying [animating]", _shown[2]);
        Assert.Contains("Show Error: \"\"", _shown[2]);
        Assert.Contains("Show Error: \"Wrong Password\"", _shown[3]);
        Assert.DoesNotContain("[animating]", _shown[3]);
        Assert.Contains("Canvas/GamePanel/Title", _shown[4]);
        Assert.DoesNotContain("EnterPasswordPanel", _shown[4]);
    }

    [Fact]
    public void SavedEntriesAreListedAndARowCopiesItsEncodedText()
    {
        // Entries are seeded before the run starts. The two saved with true become password rows,
        // and the one saved with false becomes the single message row.
        var _gameData = Open();
        _gameData.SaveSimpleAndEncrypedText("abc", "010203Cc", true);
        _gameData.SaveSimpleAndEncrypedText("xyz", "242526Zz", true);
        _gameData.SaveSimpleAndEncrypedText("hi", "0809Ii", false);

        // Sibling rows sharing a name get #n suffixes, so Row(Clone)#2 is the second password row;
        // its copied text is pasted into the editor.
        var _shown = Run(FirstRun, "show", "click " + Passwords + "Row(Clone)#2/CopyButton", "click " + Editor + "PasteButton", "show", "wait 1", "show");

        Assert.Contains(Passwords + "Row(Clone)#1/Heading: \"password - 1\"", _shown[0]);
        Assert.Contains(Passwords + "Row(Clone)#1/Simple Text: \"abc\"", _shown[0]);
        Assert.Contains(Passwords + "Row(Clone)#2/Heading: \"password - 2\"", _shown[0]);
        Assert.Contains(Passwords + "Row(Clone)#2/Encrypted Text: \"242526Zz\"", _shown[0]);
        Assert.Contains("Canvas/GamePanel/Messages/Viewport/Content/Row(Clone)/Heading: \"message - 1\"", _shown[0]);
        Assert.DoesNotContain("Empty", _shown[0]);
        Assert.Contains(Editor + "InputField_EF [input]: \"242526Zz\"", _shown[1]);
        Assert.Contains("Canvas/GamePanel/Passwords/Copied", _shown[1]);
        // By the show one second after the copy, the Copied notice is gone.
        Assert.DoesNotContain("Copied", _shown[2]);
    }

    [Fact]
    public void DeletingARowRemovesItsEntryAndRenumbersTheRest()
    {
        var _gameData = Open();
        _gameData.SaveSimpleAndEncrypedText("abc", "010203Cc", true);
        _gameData.SaveSimpleAndEncrypedText("xyz", "242526Zz", true);

        var _shown = Run(FirstRun, "click " + Passwords + "Row(Clone)#1/DeleteButton", "show");

        // Only one row is left, so its path has no #n suffix, and its heading is renumbered from 2
        // to 1.
        Assert.Contains(Passwords + "Row(Clone)/Heading: \"password - 1\"", _shown[0]);
        Assert.Contains(Passwords + "Row(Clone)/Simple Text: \"xyz\"", _shown[0]);
        Assert.DoesNotContain("abc", _shown[0]);
        // The deletion reached the database as well as the list.
        Assert.Equal("xyz", Assert.Single(Open().allSavedPassword).SimplePassword);
    }

    [Fact]
    public void CutCopyAndPasteShowOnlyTheLatestNoticeForASecond()
    {
        // Traced: the cut at 0 s shows CutNotice; the paste at 0.6 s replaces it with PasteNotice,
        // still shown at 1.2 s and gone at 1.8 s. A copy, a cleared field and a paste then bring
        // back "hello".
        var _shown = Run(FirstRun, "type " + Editor + "InputField_EF = hello", "click " + Editor + "CutButton", "show", "wait 0.6",
            "click " + Editor + "PasteButton", "wait 0.6", "show", "wait 0.6", "show", "click " + Editor + "CopyButton", "show",
            "type " + Editor + "InputField_EF = ", "click " + Editor + "PasteButton", "show");

        Assert.Contains(Editor + "InputField_EF [input]: \"\"", _shown[0]);
        Assert.Contains(Editor + "CutNotice", _shown[0]);
        Assert.Contains(Editor + "InputField_EF [input]: \"hello\"", _shown[1]);
        Assert.Contains(Editor + "PasteNotice", _shown[1]);
        Assert.DoesNotContain("CutNotice", _shown[1]);
        Assert.DoesNotContain("Notice", _shown[2]);
        Assert.Contains(Editor + "CopyNotice", _shown[3]);
        Assert.Contains(Editor + "InputField_EF [input]: \"hello\"", _shown[4]);
    }

    [Fact]
    public void PrivacyPolicyButtonOpensThePolicy()
    {
        var _shown = Run(FirstRun, "click Canvas/GamePanel/Settings/PrivacyPolicyButton", "show");

        Assert.Contains("Application.OpenURL https://privacy-policy.example/document", _shown[0]);
    }

    [Fact]
    public void SingletonIsTheSceneInstanceAfterEachSceneChange()
    {
        // The empty builder means LoadScene destroys every root not kept and builds nothing, so
        // each Open creates the scene's only LoadGameData; the Singleton must then return it and
        // not an earlier one.
        SceneManager.sceneBuilders["Next"] = () => { };
        SceneManager.LoadScene("Next");
        var _first = Open();
        Assert.Same(_first, Singleton<LoadGameData>.Instance);

        SceneManager.LoadScene("Next");
        var _next = Open();
        Assert.Same(_next, Singleton<LoadGameData>.Instance);
    }

    [Fact]
    public void TableLooksUpCodesBothWaysAndFallsBackToTheFirstEntry()
    {
        var _gameData = Open();

        // GetCode and GetData invert each other for ASCII, accented and Arabic letters; "!" is
        // expected to get "01", the fallback to the first entry.
        Assert.Equal("07", _gameData.GetCode("g"));
        Assert.Equal("g", _gameData.GetData("07"));
        Assert.Equal("94", _gameData.GetCode("é"));
        Assert.Equal("é", _gameData.GetData("94"));
        Assert.Equal("64", _gameData.GetCode("ب"));
        Assert.Equal("ب", _gameData.GetData("64"));
        Assert.Equal("01", _gameData.GetCode("!"));
    }

    [Fact]
    public void SavedTextIsStoredOnceAndKept()
    {
        // A first save of a pair returns 1. Saving the same pair again returns 5 with true and 1
        // with false, and the table still holds a single entry.
        Assert.Equal(1, Open().SaveSimpleAndEncrypedText("abc", "010203Cc", true));
        var _gameData = Open();

        Assert.Equal(5, _gameData.SaveSimpleAndEncrypedText("abc", "010203Cc", true));
        Assert.Equal(1, _gameData.SaveSimpleAndEncrypedText("abc", "010203Cc", false));
        Assert.Equal("010203Cc", Assert.Single(_gameData.allSavedPassword).EncryptedPassword);
    }

    [Fact]
    public void StoredPasswordIsVerifiedAndResetAsksForANewOne()
    {
        Run(FirstRun);
        var _gameData = Open();

        // The password checked here was stored by the child run. After ResetDB the password is
        // empty, the language is back to ENGLISH, and the next start asks for a new password.
        Assert.True(_gameData.VerifyPassword("abcd"));
        Assert.False(_gameData.VerifyPassword("abce"));
        _gameData.ResetDB();
        var _reset = Open();
        Assert.Equal("", _reset.creds.Password);
        Assert.Equal("ENGLISH", _reset.creds.Language);
        Assert.Contains("Canvas/SetPasswordPanel", Run("wait 7", "click Canvas/LanguagePanel/OkButton", "show")[0]);
    }
}
