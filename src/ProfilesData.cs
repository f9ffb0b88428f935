/*
 * Serializable collection of profiles, plus the name of the selected one, with name lookups over
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Solitaire
{
    [System.Serializable]
    public class ProfilesData
    {
        [Space]
        [SerializeField]
        private List<Profile> profiles;

        [Space]
        [SerializeField]
        private string currentProfileName;



        public List<Profile> Profiles
        {
            get
            {
                return profiles;
            }
            set
            {
                profiles = value;
            }
        }

        public string CurrentProfileName
        {
            get
            {
                return currentProfileName;
            }
            set
            {
                currentProfileName = value;
            }
        }



        public ProfilesData()
        {
        }

        /// <summary>
        /// Linear search that returns the first profile whose Name equals name, or null if none
        /// does. Profiles must be assigned, because the parameterless constructor does not create
        /// the list.
        /// </summary>
        public Profile GetProfile(string name)
        {
            for (int i = 0; i < Profiles.Count; i++)
            {
                if (Profiles[i].Name == name)
                {
                    return Profiles[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same equality test as GetProfile, so it returns true whenever GetProfile would
        /// return a profile.
        /// </summary>
        public bool HasProfileWithName(string name)
        {
            for (int i = 0; i < Profiles.Count; i++)
            {
                if (Profiles[i].Name == name)
                {
                    return true;
                }
            }

            return false;
        }
    }

}
