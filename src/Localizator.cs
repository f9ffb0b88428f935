/*
 * Loads a flat key-to-text table for the game's current language from an XML file of Row elements
 * and serves lookups from a static dictionary. Initialize must run before any lookup and again
 * after the language changes; it rebuilds the table from scratch. Lookups fall back to the key
 * itself, and two helpers substitute a marker inside a string.
 */
namespace Solitaire
{
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using TMPro;

public class Localizator
    {
        #region Fields
        private static Dictionary<string, string> text = new Dictionary<string, string>();
        #endregion

        #region Properties
        public static Dictionary<string, string> Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }
        }
        #endregion

        #region Methods
        public static void Initialize()
        {
            Text = new Dictionary<string, string>();

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            try
            {
                // Tries the strings.xml file under the data folder first; if that throws, the same
                // path is loaded as a TextAsset through Resources.
                xmlDocument.Load(Application.dataPath + "/Resources/Localization/" + Game.Instance.Language + "/strings.xml");
            }
            catch
            {
                var textAsset = Resources.Load("Localization/" + Game.Instance.Language + "/strings") as TextAsset;
                xmlDocument.LoadXml(textAsset.text);
            }

            var nodeList = xmlDocument.GetElementsByTagName("Row");
            for (int i = 0; i < nodeList.Count; i++)
            {
                // The key is the text of each Row's first child's first child and the value that
                // of its last child's first child; empty keys are skipped, and for duplicates the
                // first occurrence wins.
                string key = nodeList[i].FirstChild.FirstChild.InnerText;
                if (!Text.ContainsKey(key) && key.Length >= 1)
                {
                    Text.Add(key, nodeList[i].LastChild.FirstChild.InnerText);
                }        
            }

            // Sets the window title through user32, so this only has effect on Windows; where
            // user32 is missing the title is left as it is.
            try
            {
                SetWindowText(FindWindow(null, Application.productName), GetText("windowname_pc"));
            }
            catch
            {

            }
        }
        public static string GetText(string key)
        {
            if (Text.ContainsKey(key))
            {
                return Text[key];
            }
            return key;
        }
        public static string GetRegexText(string key, string symbol, string replace)
        {
            // symbol is used as a regex pattern without escaping, and one following dot is
            // consumed too: symbol N with replace 5 turns "Level N." into "Level 5".
            return Regex.Replace(GetText(key), "(" + symbol + @"\.?)", replace);
        }
        public static string RegexText(string text, string symbol, string replace)
        {
            return Regex.Replace(text, "(" + symbol + @"\.?)", replace);
        }
        #endregion

        //WindowName
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern bool SetWindowText(System.IntPtr hwnd, string lpString);
}
}
