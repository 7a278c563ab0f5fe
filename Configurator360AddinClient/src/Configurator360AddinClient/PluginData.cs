/*
 * Holds the add-in's per-user session state: login identity, consumer key and secret, session and
 * maintenance flags, and a text value. Every property is a plain get/set over a private field, and
 * only TextBoxStr raises PropertyChanged, so bindings to the other properties don't refresh when
 * they change. SetDefaults restores most fields to their initial values but leaves
 * VersionSupported and InMaintenance untouched.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

namespace Configurator360AddinClient
{
    public class PluginData : INotifyPropertyChanged
    {
        private string _Username = string.Empty;
        private bool _loggedIn = false;

        private string _UserFullname = string.Empty;
        private string _a360UserId = string.Empty;

        private bool _isSessionClosedOrTimedOut = false;

        private string consumerKey = string.Empty;
        private string consumerSecret = string.Empty;

        /// <summary>
        /// Starts as "test", and SetDefaults restores the same value, so a reset never leaves it
        /// empty.
        /// </summary>
        private string _textBoxStr = "test";

        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged is raised, even for
        /// TextBoxStr. A bound view keeps showing the old text until TextBoxStr is next set through
        /// its property.
        /// </summary>
        public void SetDefaults()
        {
        
            _Username = string.Empty;
            _UserFullname = string.Empty;
            _loggedIn = false;
            _isSessionClosedOrTimedOut = false;
            _textBoxStr = "test";
            _a360UserId = string.Empty;
            _launchC360Site = false;

            consumerKey = string.Empty;
            consumerSecret = string.Empty;

        }

        public string ConsumerKey
        {
            get
            {
                return consumerKey;
            }

            set
            {
                consumerKey = value;
            }
        }

        public string ConsumerSecret
        {
            get
            {
                return consumerSecret;
            }

            set
            {
                consumerSecret = value;
            }
        }
        public string A360UserId
        {
            get
            {
                return _a360UserId;
            }

            set
            {
                _a360UserId = value;

            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return _loggedIn;
            }

            set
            {
                _loggedIn = value;

            }
        }

        public string Username
        {
            get
            {

                return _Username;
            }
            set
            {
                _Username = value;
            }
        }

        public string UserFullname
        {
            get
            {

                return _UserFullname;
            }
            set
            {
                _UserFullname = value;
            }
        }

        public bool IsSessionClosedOrTimedOut
        {
            get
            {
                return _isSessionClosedOrTimedOut;
            }
            set
            {
                _isSessionClosedOrTimedOut = value;
            }

        }

        private bool _launchC360Site = false;
        public bool LaunchC360Site
        {
            get
            {
                return _launchC360Site;
            }
            set
            {
                _launchC360Site = value;
            }
        }

        /// <summary>
        /// Starts as true and is not reset by SetDefaults, so once set to false it stays false
        /// across resets.
        /// </summary>
        private bool _versionSupported = true;
        public bool VersionSupported
        {
            get
            {
                return _versionSupported;
            }
            set
            {
                _versionSupported = value;
            }
        }

        /// <summary>
        /// Also not reset by SetDefaults, so it keeps its value after a reset.
        /// </summary>
        bool _inMaintenance = false;
        public bool InMaintenance
        {
            get { return _inMaintenance; }
            set { _inMaintenance = value; }
        }


        

        public string TextBoxStr
        {
            get
            {
                return _textBoxStr;

            }
            set
            {
                _textBoxStr = value;
                // The string must match the property name exactly, or bound targets won't pick up
                // the change.
                NotifyPropertyChanged("TextBoxStr");
            }
        }




        /// <summary>
        /// Only TextBoxStr raises this event, so subscribers hear about no other property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            // Skips raising when no handler is subscribed, because invoking a null delegate would
            // throw NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
    }
}
