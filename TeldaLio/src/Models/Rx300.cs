/*
 * Gives the Rx300 tabs one object over a ProfileWrapper, which holds all the state. The audio
 * lists, the auto-connect target and the server groups are recomputed from the wrapper on each
 * access. Saves go straight back through the wrapper, so a later read shows the wrapper's current
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using TeldaLio.ViewModels.Devices.Profile.Rx300;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.Models
{
    /// <summary>
    /// The Rx part of a profile as the Rx300 tabs see it; every member passes on to the
    /// ProfileWrapper's own Rx methods.
    /// </summary>
    public class Rx300
    {
        /// <summary>
        /// Not owned or copied: every call reaches the same wrapper instance the caller passed in.
        /// </summary>
        private readonly ProfileWrapper _profileWrapper;

        /// <summary>
        /// Expression-bodied, so each read calls the wrapper again and returns whatever list it
        /// gives at that moment.
        /// </summary>
        public List<string> AudioOutput => _profileWrapper.GetAudioOutputPriority();
        public List<string> AudioInput => _profileWrapper.GetAudioInputPriority();
        public bool IsShowAudioSourceButton => _profileWrapper.GetShowAudioSourceButton();

        /// <summary>
        /// The stored auto-connect target: a group, a server with its address, or Unknown for any
        /// other type.
        /// </summary>
        public AutomaticConnectionItem SelectedConnectionItem
        {
            get
            {
                // The stored type string is matched exactly and case-sensitively, so "Group" falls
                // to the Unknown branch.
                switch (_profileWrapper.GetAutoType())
                {
                    case "group":
                        // A group target carries no address, so an empty string is passed.
                        return new AutomaticConnectionItem(_profileWrapper.GetAutoGroup(), AutomaticConnectionType.Group, "");
                    case "server":
                        return new AutomaticConnectionItem(_profileWrapper.GetAutoServerName(), AutomaticConnectionType.Server, _profileWrapper.GetAutoServerIP());
                    default:
                        // Unknown still carries the stored group name as its label.
                        return new AutomaticConnectionItem(_profileWrapper.GetAutoGroup(), AutomaticConnectionType.Unknown, "");
                }
            }
        }

        public List<AutomaticConnectionItem> GetNotEmptyGroupsAndServers()
        {
            // Groups come first and then servers, each in the wrapper's order; Concat keeps any
            // duplicates.
            return _profileWrapper.GetNotEmptyGroups().Concat(_profileWrapper.GetNotEmptyServers()).ToList();
        }

        public List<AutomaticConnectionItem> GetNotEmptyServers()
        {
            return _profileWrapper.GetNotEmptyServers();
        }

        public List<ServerGroupModel> GetProfileServersGroups()
        {
            return _profileWrapper.GetServerGroups();
        }

        public void RewriteGroups(List<ServerGroupModel> groups)
        {
            _profileWrapper.SetServerGroups(groups);
        }

        public void SaveAudioSettings(List<string> outputPriority, List<string> inputPriority, bool showAudioSourceButton)
        {
            _profileWrapper.SaveAudioSettings(outputPriority, inputPriority, showAudioSourceButton);
        }

        /// <summary>
        /// When the type is read back, SelectedConnectionItem maps only "group" and "server" to a
        /// known kind.
        /// </summary>
        public void SaveConnectionSettings(bool connectAutomatically, bool showAutoDetectedServers, bool allowManualServerConnections, string autoconnectName, string type, string ipAddress)
        {
            _profileWrapper.SaveConnectionSettings(connectAutomatically, showAutoDetectedServers, allowManualServerConnections, autoconnectName, type, ipAddress);
        }

        public Rx300(ProfileWrapper profileWrapper)
        {
            _profileWrapper = profileWrapper;
        }
    }
}
