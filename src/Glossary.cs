using System.Collections.Generic;
using UnityEngine;
namespace Solitaire
{
    /// <summary>
    /// Parallel key and value lists matched by index; both lookups return the first match.
    /// </summary>
    [System.Serializable]
    public class Glossary
    {

        [Space]
        [SerializeField]
        private string name;

        [Space]
        [SerializeField]
        private int id;

        [Space]
        [SerializeField]
        private List<string> keys = new List<string>();

        [Space]
        [SerializeField]
        private List<string> values = new List<string>();


        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }
        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public List<string> Keys
        {
            get
            {
                return keys;
            }

            set
            {
                keys = value;
            }
        }
        public List<string> Values
        {
            get
            {
                return values;
            }

            set
            {
                values = value;
            }
        }

        /// <summary>
        /// An empty string is returned when nothing matches, so it cannot be told apart from a
        /// stored empty key.
        /// </summary>
        public string GetKey(string value)
        {
            for (int i = 0; i < Values.Count; i++)
            {
                if (Values[i] == value)
                {
                    return Keys[i];
                }
            }
            return string.Empty;
        }

        public string GetValue(string key)
        {
            for (int i = 0; i < Keys.Count; i++)
            {
                if (Keys[i] == key)
                {
                    return Values[i];
                }
            }
            return string.Empty;
        }
    }
}
