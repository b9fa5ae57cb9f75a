/*
 * Holds a user's email and name, both starting as empty strings, and Describe picks one of them to
 * show.
 */
#region using
using Engine;
using Engine.Facebook;
using Facebook.Unity;
using UnityEngine;

#endregion

namespace Engine.Facebook
{
    #region data
    public class FBUserData
    {
        #region constructor
        public FBUserData()
        {
            Email = string.Empty;
            Name = string.Empty;
        }
        #endregion
        
        #region public
        public string Email { get; internal set; }
        public string Name { get; internal set; }

        public void Set(string email, string name)
        {
            Email = email;
            Name = name;
        }

        public string Describe()
        {
            // Only an exact empty email falls back to the name, so a null email given to Set is
            // returned as null.
            return Email != string.Empty ? Email : Name;
        }
        #endregion
    }
    #endregion
}
