using TeldaLio.Models;
using System;

namespace TeldaLio.Utilites.CustomEventArgs
{
    /// <summary>
    /// Carries the profile to add; only the constructor sets Profile.
    /// </summary>
    public class AddProfileButtonEventArgs : EventArgs
    {
        public AddProfileButtonEventArgs(ProfileWrapper PW)
        {
            Profile = PW;
        }

        public ProfileWrapper Profile { get; private set; }
    }
}
