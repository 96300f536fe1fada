/*
 * Event data carrying a ProfileWrapper set once in the constructor, plus the handler delegate for
 * events that raise it.
 */
using TeldaLio.Models;
using System;
using System.Windows;

namespace TeldaLio.Utilites.CustomEventArgs
{
    public class AddProfileButtonEventArgs : EventArgs
    {
        public AddProfileButtonEventArgs(ProfileWrapper profile)
        {
            Profile = profile;
        }

        public ProfileWrapper Profile { get; private set; }
    }

    public delegate void AddProfileButtonEventHandler(object sender, AddProfileButtonEventArgs e);
}
