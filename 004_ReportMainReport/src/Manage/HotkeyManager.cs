using System.Collections.Generic;
using System.Windows.Input;

namespace Report.MainReport.Manage
{
    public class HotkeyModel
    {
        public Key Key { get; set; }

        public ModifierKeys Modifier { get; set; }
    }

    /// <summary>
    /// The program's named shortcut keys.
    /// </summary>
    public static class HotkeyManager
    {
        private static readonly Dictionary<string, HotkeyModel> mHotkeys = new Dictionary<string, HotkeyModel>();

        /// <summary>
        /// Loads "name=gesture" entries separated by ';' (e.g. "ExportData=Ctrl+A"); an empty text
        /// loads the defaults: ExportData (select every row to export) is Ctrl+A.
        /// </summary>
        public static void LoadConfig(string aConfig)
        {
            KeyGestureConverter converter = new KeyGestureConverter();
            foreach (string item in (string.IsNullOrEmpty(aConfig) ? "ExportData=Ctrl+A" : aConfig).Split(';'))
            {
                string[] pair = item.Split('=');
                KeyGesture gesture = (KeyGesture)converter.ConvertFromInvariantString(pair[1]);
                mHotkeys[pair[0]] = new HotkeyModel { Key = gesture.Key, Modifier = gesture.Modifiers };
            }
        }

        /// <summary>
        /// The named shortcut, or null where none is loaded.
        /// </summary>
        public static HotkeyModel GetHotkey(string aName)
        {
            return mHotkeys.TryGetValue(aName, out HotkeyModel hotkey) ? hotkey : null;
        }
    }
}
