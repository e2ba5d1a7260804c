// The start: plays the Unity player's part. It builds the scenes "Splash" and "CryptApp" as the
// editor would have wired them, runs frames, and takes the user's clicks and typing as commands
// on standard input: show, click PATH, type PATH = TEXT, wait SECONDS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Global;

/// <summary>
/// Every scene object and script is reached through Player.roots, the stub's list of root
/// GameObjects; the builders below fill it, and Run, Find and Show read it.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each command is followed by exactly one frame of this length, and wait turns seconds into
    /// frames of this length.
    /// </summary>
    const float FrameTime = 0.02f;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        // The builders are registered before the first LoadScene call that names them.
        SceneManager.sceneBuilders["Splash"] = BuildSplash;
        SceneManager.sceneBuilders["CryptApp"] = BuildCryptApp;
        SceneManager.LoadScene("Splash");
        // One frame before the first command lets Player.Frame send Start to the splash scene's
        // live scripts and resume coroutines that have waited a frame.
        Player.Frame(FrameTime);

        string _line;
        // Reads until end of input, where ReadLine gives null; each command is followed by one
        // frame, so anything a command starts through Start or a coroutine may only show after it.
        while ((_line = Console.ReadLine()) != null)
        {
            try
            {
                // TrimEnd drops the carriage return of CRLF input; GetBaseException below unwraps
                // the TargetInvocationException that reflective calls such as MonoBehaviour.Send
                // wrap a script's exception in.
                Run(_line.TrimEnd('\r'));
                Player.Frame(FrameTime);
            }
            catch (Exception e)
            {
                // As in Unity, a script's exception is logged and the player goes on.
                Console.WriteLine("Exception: " + e.GetBaseException().Message);
            }
        }
    }

    static void Run(string line)
    {
        // The command is the text before the first space, and the argument is the rest, trimmed:
        // "type A/B = hi" gives "type" and "A/B = hi". An empty line gives the command "" and the
        // help text.
        string _command = line.Split(' ')[0];
        string _argument = line.Substring(_command.Length).Trim();
        if (_command == "show")
        {
            foreach (var _root in Player.roots.ToList())
            {
                // Roots are named among all roots, so two roots called "Contents" show as
                // Contents#1 and Contents#2, and Find accepts the same names.
                Show(_root.transform, Name(_root.transform, Player.roots.Select(root => root.transform)));
            }
            Console.WriteLine();
        }
        else if (_command == "wait")
        {
            // The invariant culture makes "0.5" parse the same in every locale; bad input throws
            // FormatException, which Main reports and then goes on.
            double _seconds = double.Parse(_argument, CultureInfo.InvariantCulture);
            // Starting at FrameTime counts the frame Main runs after every command, so "wait 1"
            // runs about 1 / 0.02 = 50 frames in all; a wait of 0.02 or less adds none here.
            for (double _waited = FrameTime; _waited < _seconds; _waited += FrameTime)
            {
                Player.Frame(FrameTime);
            }
        }
        else if (_command == "click" || _command == "type")
        {
            // For type, the path ends at the first '=' and the text starts after it, with leading
            // spaces dropped: "type A/B = x=1" gives path "A/B" and text "x=1". Without '=',
            // IndexOf gives -1, so the whole argument is both the path and the text.
            string _path = _command == "type" ? _argument.Split('=')[0].Trim() : _argument;
            var _target = Find(_path);
            // Find also reaches objects under inactive parents, so activeInHierarchy is checked
            // here to refuse hidden UI.
            if (_target == null || !_target.gameObject.activeInHierarchy)
            {
                Console.WriteLine(_path + (_target == null ? " does not exist" : " is not active"));
            }
            else if (_command == "type" && _target.GetComponent<InputField>() != null)
            {
                _target.GetComponent<InputField>().text = _argument.Substring(_argument.IndexOf('=') + 1).TrimStart();
            }
            else if (_command == "click" && _target.GetComponent<Button>() != null)
            {
                // A non-interactable button reports instead of invoking its listeners.
                if (_target.GetComponent<Button>().interactable)
                {
                    _target.GetComponent<Button>().onClick.Invoke();
                }
                else
                {
                    Console.WriteLine(_path + " is not interactable");
                }
            }
            else if (_command == "click" && _target.GetComponent<Toggle>() != null)
            {
                // A click only ever sets isOn to true, so clicking a toggle that is already on
                // leaves it on.
                _target.GetComponent<Toggle>().isOn = true;
            }
            else
            {
                Console.WriteLine(_path + " has nothing to " + _command);
            }
        }
        else
        {
            Console.WriteLine("Commands: show, click PATH, type PATH = TEXT, wait SECONDS");
        }
    }

    /// <summary>
    /// The name in a path; siblings sharing a name are told apart as NAME#2.
    /// </summary>
    static string Name(Transform target, IEnumerable<Transform> siblings)
    {
        // IndexOf compares by reference, so the number is the target's 1-based place among
        // same-named siblings: with siblings A, B, A the second A is "A#2" and B stays "B".
        var _same = siblings.Where(sibling => sibling.name == target.name).ToList();
        return _same.Count > 1 ? target.name + "#" + (_same.IndexOf(target) + 1) : target.name;
    }

    static Transform Find(string path)
    {
        // Each path part is matched among the current level, starting at the roots, and the level
        // then moves to the found object's children; Name is given that level so the NAME#2 form
        // resolves.
        IEnumerable<Transform> _level = Player.roots.Select(root => root.transform).ToList();
        Transform _found = null;
        foreach (var _part in path.Split('/'))
        {
            _found = _level.FirstOrDefault(child => Name(child, _level) == _part);
            if (_found == null)
            {
                // Any part that matches nothing ends the search with null, which Run reports as
                // "does not exist".
                return null;
            }
            // Cast goes through Transform's enumerator, which yields a copy of the child list.
            _level = _found.Cast<Transform>().ToList();
        }
        return _found;
    }

    static void Show(Transform target, string path)
    {
        // Returning at the first object that is not activeSelf hides its whole subtree, so every
        // printed object is active in the hierarchy, and inactive templates such as Prefabs never
        // print.
        if (!target.gameObject.activeSelf)
        {
            return;
        }
        var _text = target.GetComponent<Text>();
        var _input = target.GetComponent<InputField>();
        var _button = target.GetComponent<Button>();
        var _toggle = target.GetComponent<Toggle>();
        var _animator = target.GetComponent<Animator>();
        // An object can print several lines, one for each kind of component it has, or none while
        // its children still print.
        if (_text != null)
        {
            Console.WriteLine($"{path}: \"{_text.text}\" ({_text.alignment})");
        }
        if (_input != null)
        {
            Console.WriteLine($"{path} [input]: \"{_input.text}\"");
        }
        if (_button != null)
        {
            Console.WriteLine($"{path} [button{(_button.interactable ? "" : ", not interactable")}]");
        }
        if (_toggle != null)
        {
            Console.WriteLine($"{path} [toggle {(_toggle.isOn ? "on" : "off")}]");
        }
        // Only an enabled Animator prints, which is how Verifying shows that it is running.
        if (_animator != null && _animator.enabled)
        {
            Console.WriteLine($"{path} [animating]");
        }
        var _children = target.Cast<Transform>().ToList();
        foreach (var _child in _children)
        {
            Show(_child, path + "/" + Name(_child, _children));
        }
    }

    /// <summary>
    /// The character table, Feuil1.csv beside the program, as the importer's Feuil1.
    /// </summary>
    public static Feuil1 LoadTable()
    {
        // Skip(1) drops the header row; each line is split on commas, taking column 0 as Code and
        // column 1 as Data, so a line with fewer than two fields throws IndexOutOfRangeException
        // and a Data containing a comma is cut at it.
        return new Feuil1
        {
            dataArray = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Feuil1.csv")).Skip(1)
                .Select(line => new Feuil1Data { Code = line.Split(',')[0], Data = line.Split(',')[1] }).ToArray()
        };
    }

    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        // The GameObject constructor adds the object to Player.roots; setting the parent below
        // removes it from there again.
        var _object = new GameObject(name);
        if (parent != null)
        {
            _object.transform.parent = parent.transform;
        }
        // New objects start active, so true changes nothing; false goes through Player.Refresh.
        _object.SetActive(active);
        return _object;
    }

    /// <summary>
    /// Adds a component and sets its serialized fields, given as name and value pairs.
    /// </summary>
    static T Add<T>(GameObject target, params object[] fields) where T : Component
    {
        // AddComponent runs Player.Refresh before the fields below are set, so an Awake or
        // OnEnable sent there would see them unset; Refresh sends nothing while Player.building is
        // true.
        var _component = target.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Fields are looked up by name, private ones included: a misspelt name makes GetField
            // give null and throws, and an odd count of arguments runs past the array.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(_component, fields[i + 1]);
        }
        return _component;
    }

    static GameObject Label(string name, GameObject parent, string text, bool active = true)
    {
        var _label = Make(name, parent, active);
        Add<Text>(_label, "text", text);
        return _label;
    }

    /// <summary>
    /// A label whose text follows the language, English at first.
    /// </summary>
    static void Localized(string name, GameObject parent, TextAnchor alignment, string english, string french, string arabic)
    {
        // The text starts as the English string, matching the English toggle that starts on.
        var _label = Label(name, parent, english);
        _label.GetComponent<Text>().alignment = alignment;
        Add<LocalizationTextField>(_label, "englishDisplayText", english, "frenchDisplayText", french, "arabicDisplayText", arabic);
    }

    static GameObject Button(string name, GameObject parent)
    {
        var _button = Make(name, parent);
        // The button has no listeners; scripts added later are given it through their own fields.
        _button.AddComponent<Button>();
        return _button;
    }

    /// <summary>
    /// The English/French and the Arabic input field, with LocalizationInputField on their parent.
    /// </summary>
    static void InputFields(GameObject parent, string name, bool placeholders)
    {
        // The children are named NAME_EF and NAME_A; BuildCryptApp finds the editor's pair by
        // exactly these names.
        var _englishFrench = Add<InputField>(Make(name + "_EF", parent));
        var _arabic = Add<InputField>(Make(name + "_A", parent));
        if (placeholders)
        {
            Localized("Placeholder", _englishFrench.gameObject, TextAnchor.UpperLeft, "Four characters", "Quatre caractères", "أربعة أحرف");
            Localized("Placeholder", _arabic.gameObject, TextAnchor.UpperLeft, "Four characters", "Quatre caractères", "أربعة أحرف");
        }
        // Added last, after both fields exist, so the references it gets are already set.
        Add<LocalizationInputField>(parent, "inputFieldEnglishFrench", _englishFrench, "inputFieldArabic", _arabic);
    }

    static void BuildSplash()
    {
        // A single root: the LoadScene script and a Text label reading "CryptApp".
        var _splash = Make("Splash", null);
        _splash.AddComponent<LoadScene>();
        Label("Text", _splash, "CryptApp");
    }

    static void BuildCryptApp()
    {
        // The loaded table is handed to LoadGameData through its data field.
        Add<LoadGameData>(Make("GameData", null), "data", LoadTable());
        var _canvas = Make("Canvas", null);
        // Prefabs is made inactive before the row is built under it, so the row template's scripts
        // get no Awake or OnEnable and Show never prints it.
        var _prefabs = Make("Prefabs", null, false);

        var _row = Make("Row", _prefabs);
        var _heading = Label("Heading", _row, "");
        var _simpleText = Label("Simple Text", _row, "");
        var _encryptedText = Label("Encrypted Text", _row, "");
        Add<SavedTextDetail>(_row, "simpleTextLabel", _simpleText.GetComponent<Text>(), "encryptedTextLabel", _encryptedText.GetComponent<Text>(),
            "headingText", _heading.GetComponent<Text>(), "deleteButton", Button("DeleteButton", _row).GetComponent<Button>());
        // The row's copy button acts on the encrypted text label only.
        Add<LabelTextEditHandler>(Button("CopyButton", _row), "targetLabels", new[] { _encryptedText }, "editOption", TextEditOptions.COPY);

        var _languagePanel = Make("LanguagePanel", _canvas);
        var _toggleGroup = _languagePanel.AddComponent<ToggleGroup>();
        string[] _languages = { "Français", "English", "العربية" };
        for (int i = 0; i < _languages.Length; i++)
        {
            // Paths print as Canvas/LanguagePanel/Toggle (1) to Toggle (3), in the order Français,
            // English, العربية.
            var _toggle = Add<Toggle>(Make("Toggle (" + (i + 1) + ")", _languagePanel));
            _toggle.group = _toggleGroup;
            // Only the second toggle, English, starts on.
            _toggle.isOn = i == 1;
            Label("Label", _toggle.gameObject, _languages[i]);
        }
        var _okButton = Button("OkButton", _languagePanel);
        // LoginHandler starts inactive; it is only given to SetLanguage as loginScriptHandler.
        var _loginHandler = Make("LoginHandler", _canvas, false);

        var _setPanel = Make("SetPasswordPanel", _canvas, false);
        var _setContents = Make("Contents", _setPanel);
        Localized("Title", _setContents, TextAnchor.MiddleCenter, "Choose your password", "Choisissez votre mot de passe", "اختر كلمة المرور");
        var _block3 = Make("Block3", _setContents);
        InputFields(_block3, "PasswordInputField", true);
        Button("SetButton", _block3);
        Add<InputField>(Make("EncryptedInputField", Make("Block4", _setContents)));
        // The error label starts hidden.
        var _error = Label("Error", _setContents, "Error", false);

        var _enterPanel = Make("EnterPasswordPanel", _canvas, false);
        var _enterContents = Make("Contents", _enterPanel);
        Localized("Title", _enterContents, TextAnchor.MiddleCenter, "Enter your password", "Entrez votre mot de passe", "أدخل كلمة المرور");
        var _block2 = Make("Block2", _enterContents);
        InputFields(_block2, "PasswordInputField", false);
        Button("VerifyMeButton", _block2);
        Label("Show Error", _enterContents, "");
        var _verifying = Add<Animator>(Make("Verifying", _enterContents));
        // Disabled at first, so Show omits [animating] until a script enables it.
        _verifying.enabled = false;

        var _popup = Make("ConfirmationPopup", _canvas, false);
        Label("Password", Make("WarningBlock", _popup), "");
        Button("SureButton", _popup);

        var _gamePanel = Make("GamePanel", _canvas, false);
        // The scripts are added only once every object they reference exists; names such as
        // "ConfirmatioPopup" must match the scripts' fields exactly, since Add finds them by
        // reflection.
        Add<SetLanguage>(_okButton, "languageSelectionPanel", _languagePanel, "loginScriptHandler", _loginHandler, "languageToggleGroup", _toggleGroup);
        Add<LoginController>(_loginHandler, "SetPasswordPanel", _setPanel, "EnterPasswordPanel", _enterPanel, "ConfirmatioPopup", _popup, "GamePanel", _gamePanel,
            "setPasswordErrorPanel", _error, "passwordVerifyingAnimator", _verifying);
        Localized("Title", _gamePanel, TextAnchor.MiddleCenter, "Encode your text", "Encodez votre texte", "رمز النص");

        var _editor = Make("Editor", _gamePanel);
        InputFields(_editor, "InputField", false);
        // Transform.Find matches exact child names, so the order here is the Arabic field, then
        // the English/French one.
        var _fields = new[] { _editor.transform.Find("InputField_A").gameObject, _editor.transform.Find("InputField_EF").gameObject };
        Add<LabelTextEditHandler>(Button("CutButton", _editor), "targetLabels", _fields, "editOption", TextEditOptions.CUT);
        Add<LabelTextEditHandler>(Button("CopyButton", _editor), "targetLabels", _fields, "editOption", TextEditOptions.COPY);
        Add<LabelTextEditHandler>(Button("PasteButton", _editor), "targetLabels", _fields, "editOption", TextEditOptions.PASTE);
        // The notices are given in the order cut, copy, paste, and all start hidden.
        Add<EditOptionHandler>(_editor, "notifacationLables", new[] { Label("CutNotice", _editor, "Cut", false), Label("CopyNotice", _editor, "Copied", false), Label("PasteNotice", _editor, "Pasted", false) });

        // The same list structure is built twice: first as Passwords, then as Messages.
        foreach (var _isPasswordList in new[] { true, false })
        {
            var _list = Make(_isPasswordList ? "Passwords" : "Messages", _gamePanel);
            var _content = Make("Content", Make("Viewport", _list));
            var _empty = Label("Empty", _list, _isPasswordList ? "No saved passwords" : "No saved messages");
            var _copied = Label("Copied", _list, "Copied", false);
            // Only the copy slot holds a label; the cut and paste slots are null.
            Add<EditOptionHandler>(_list, "notifacationLables", new[] { null, _copied, null });
            // Both lists get the same Row template and differ only in isPasswordList and their
            // labels.
            Add<ListPasswords>(_content, "contentPrefab", _row, "emptyLabel", _empty, "messageLabel", _copied, "isPasswordList", _isPasswordList);
        }

        var _settings = Make("Settings", _gamePanel);
        Add<SettingsPanel>(_settings, "privacyPolicyButton", Button("PrivacyPolicyButton", _settings).GetComponent<Button>());
        // The reset popup is an active label under GamePanel carrying ResetDatabase.
        Add<ResetDatabase>(Label("ResetPopup", _gamePanel, "Reset the saved data?"));
    }
}
