using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// These attributes carry only metadata; what the inspector draws depends on code that reads them.
/// </summary>
public class CustomEditorAttributes : MonoBehaviour
{

    /// <summary>
    /// Will Hide the default drawn field in the Editor
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class Hide : System.Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnly : System.Attribute
    {
    }


    [Serializable]
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingsGroup : System.Attribute
    {
    }

    /// <summary>
    /// Will Draw a HelpBox above the target declaration in the Editor
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HelpBox : System.Attribute
    {
        public string helpString;

        public HelpBox(string s)
        {
            helpString = s;
        }
    }

    /// <summary>
    /// Will Place a Space Above the target Declaration in the Editor
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class Space : System.Attribute
    {
        public int space;

        public Space(int s)
        {
            space = s;
        }
    }

    /// <summary>
    /// Will place a Bolded Seperator above the target Declaration in the Editor
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class Seperator : System.Attribute
    {
    }

    /// <summary>
    /// Any Editor buttons on this line will be on a new line if possible
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonForceNewRow : System.Attribute
    {
    }

    /// <summary>
    /// Draw a button in the inspector to call a function
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class EditorButton : System.Attribute
    {
        public string displayName;
        public bool executeInEditMode;

        public EditorButton(string dName, bool execEdit = false)
        {
            displayName = dName;
            executeInEditMode = execEdit;
        }

        /// <summary>
        /// [EditorButton] with no arguments resolves to this overload, leaving displayName empty
        /// and executeInEditMode false.
        /// </summary>
        public EditorButton(bool execEdit = false)
        {
            displayName = string.Empty;
            executeInEditMode = execEdit;
        }
    }
}
