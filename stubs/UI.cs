// Stand-in for UnityEngine.UI (Text, InputField, Button, Toggle, ToggleGroup): Unity is not here,
// so nothing is drawn; the host prints these components' state.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public TextAnchor alignment = TextAnchor.UpperLeft;
    }

    public class InputField : MonoBehaviour
    {
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        string _text = "";

        /// <summary>
        /// Setting a different text invokes onValueChanged with it.
        /// </summary>
        public string text
        {
            get => _text;
            set
            {
                if (value != _text)
                {
                    _text = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        ToggleGroup _group;
        bool _isOn;

        public ToggleGroup group
        {
            get => _group;
            set
            {
                _group = value;
                value.toggles.Add(this);
            }
        }

        /// <summary>
        /// Turning one on turns the others of its group off.
        /// </summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                _isOn = value;
                if (value && group != null)
                {
                    foreach (var _other in group.toggles.Where(toggle => toggle != this))
                    {
                        _other._isOn = false;
                    }
                }
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();

        public IEnumerable<Toggle> ActiveToggles()
        {
            return toggles.Where(toggle => toggle.isOn);
        }
    }
}
