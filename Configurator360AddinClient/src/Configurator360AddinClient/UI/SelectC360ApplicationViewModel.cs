using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Configurator360AddinClient.C360Web;
using Configurator360AddinClient.C360Web.DataContracts;

namespace Configurator360AddinClient.UI
{
    /// <summary>
    /// Allows user to select the Configurator360 Online Application to sync AdvancedDesigns to.
    /// </summary>
    public class SelectC360ApplicationViewModel :
        INotifyPropertyChanged
    {
        private C360AppProperties _appProperties;

        private IList<AppIdentifier> _availableApplications;

        private bool _useDefaultApplication;
        private bool _useSelectedApplication;
        private bool _createNewApplication;

        private AppIdentifier defaultAppIdentifier;
        private AppIdentifier _selectedAppIdentifier;

        internal SelectC360ApplicationViewModel(C360AppProperties appProperties)
        {
            // Creating a new application is the starting choice when no default is given. The
            // notification raised here has no subscribers yet.
            CreateNewApplication = true; // assume, will fix up below.
            _appProperties = appProperties;
        }

        //
        // Public properties called by the SelectC360ApplicationDialog
        //

        public ICollection<AppIdentifier> AvailableApplications
        {
            get { return _availableApplications; }
            set
            {
                // This copies into a new list, so FixAppsList removes from the copy and never from
                // the caller's collection. Null becomes an empty list, which disables the
                // selected-application option.
                _availableApplications = value != null
                        ? new List<AppIdentifier>(value)
                        : new List<AppIdentifier>();
                // Both this setter and DefaultAppIdentifier prune the list, so the default is
                // removed whichever of them is set first.
                FixAppsList();
            }
        }

        /// <summary>
        /// Check/uncheck the radio button for if should go ahead and reuse the existing C360Application bound to this design,
        /// if that is permitted by the user.
        /// </summary>
        public bool UseDefaultApplication
        {
            get { return _useDefaultApplication; }
            set
            {
                _useDefaultApplication = value;
                OnPropertyChanged("UseDefaultApplication");
                RaiseChosenAppChanged();
            }
        }

        /// <summary>
        /// Check/uncheck the radio button for if we should use some C360Application that is already bound to another design.
        /// </summary>
        public bool UseSelectedApplication
        {
            get { return _useSelectedApplication; }
            set
            {
                _useSelectedApplication = value;
                OnPropertyChanged("UseSelectedApplication");
                RaiseChosenAppChanged();
            }
        }

        /// <summary>
        /// Check/uncheck the radio button for if we should go ahead and create a new C360Application bound to this desgin.
        /// </summary>
        public bool CreateNewApplication
        {
            get { return _createNewApplication; }
            set
            {
                _createNewApplication = value;
                OnPropertyChanged("CreateNewApplication");
                RaiseChosenAppChanged();
            }
        }

        /// <summary>
        /// The application to be reused, if any.
        /// </summary>
        public AppIdentifier DefaultAppIdentifier
        {
            get { return defaultAppIdentifier; }
            set
            {
                defaultAppIdentifier = value;

                // fix the radio buttons based on if default application is null or not.
                if (value != null)
                {
                    FixAppsList();
                    // Clear CreateNewApplication first: ChosenApp gives it priority, so while it
                    // stays true every ChosenApp notification reports null.
                    CreateNewApplication = false;
                    UseDefaultApplication = true;
                }
                else
                    CreateNewApplication = true;
                OnPropertyChanged("DefaultAppIdentifier");
                RaiseChosenAppChanged();
            }
        }

        /// <summary>
        /// The known online application, already bound to another design, chosen to be bound to this design.
        /// </summary>
        public AppIdentifier SelectedAppIdentifier
        {
            get { return _selectedAppIdentifier; }
            set
            {
                _selectedAppIdentifier = value;
                OnPropertyChanged("SelectedAppIdentifier");
                RaiseChosenAppChanged();
            }
        }

        public bool UseDefaultApplicationEnabled
        {
            get { return DefaultAppIdentifier != null; }
        }

        public bool UseSelectedApplicationEnabled
        {
            // AvailableApplications is null only until it is first set.
            get { return AvailableApplications != null && AvailableApplications.Count > 0; }
        }

        /// <summary>
        /// False means creating a new application is the only option.
        /// </summary>
        public bool HaveChoice
        {
            get { return UseDefaultApplicationEnabled || UseSelectedApplicationEnabled; }
        }

        public string DefaultApplicationName
        {
            get
            {
                if (DefaultAppIdentifier == null)
                    return string.Empty;
                // The display name comes from the identifier's ToString.
                return DefaultAppIdentifier.ToString();
            }
        }

        public int MaximumDesignNameLength
        {
            get { return C360AppProperties.MaxDisplayNameLength; }
        }

        public string DesignName
        {
            get { return _appProperties.DisplayName; }
            // The value must not be null. Surrounding whitespace is dropped before storing.
            set { _appProperties.DisplayName = value.Trim(); }
        }

        /// <summary>
        /// Remove the default app identifier from our list of available apps to connect to,
        /// as it is enabled via checkboxes 1,2.
        /// </summary>
        internal void FixAppsList()
        {
            // List.Remove deletes only the first element equal to the default, and does nothing if
            // it is absent.
            if (_availableApplications != null && DefaultAppIdentifier != null)
                _availableApplications.Remove(defaultAppIdentifier);
        }

        /// <summary>
        /// The selected application.  If create new application, this is always null.
        /// </summary>
        internal AppIdentifier ChosenApp
        {
            get
            {
                // The three flags are separate fields and are not kept mutually exclusive here.
                // The priority is create new, then default, then selected.
                if (CreateNewApplication)
                    return null;

                // If a flag is checked but its identifier is null, this falls through to the next
                // check instead of returning null here.
                if (UseDefaultApplication && DefaultAppIdentifier != null)
                    return DefaultAppIdentifier;

                if (UseSelectedApplication && SelectedAppIdentifier != null)
                    return SelectedAppIdentifier;

                return null;
            }
        }

        internal void RaiseChosenAppChanged()
        {
            OnPropertyChanged("ChosenApp"); // raise property changed event
        }

        //
        // public event PropertyChanged 
        //

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        #endregion
    }
}
