/*
 * Holds the bindable settings of a configurable message box: caption and text, a label, visibility
 * and command for each of three buttons and a checkbox, the checkbox state, the resize mode and
 * the window size. These setters have no equality check, so every assignment validates, stores and
 * raises PropertyChanged even when the value is unchanged. The commands start null and must be
 * supplied by whoever builds the box; this class runs none of them. Field initializers give
 * placeholder texts and a 400 by 200 window.
 */
using LorveVio.SharedComponent.Model;
using System.Windows;
using System.Windows.Input;

namespace LorveVio.SharedComponent.ViewModel
{
    public class CustomMessageBoxViewModel : DomainObject
    {
        /// <summary>
        /// Placeholder caption shown until the caller sets one.
        /// </summary>
        private string _TitleBarCaption = "Title Bar Caption";
        public string TitleBarCaption
        {
            get { return _TitleBarCaption; }
            set
            {
                this.ValidateProperty(() => this.TitleBarCaption, value);
                _TitleBarCaption = value;
                this.RaisePropertyChanged(() => this.TitleBarCaption);
            }
        }
        /// <summary>
        /// Placeholder body text; replace it before showing the box.
        /// </summary>
        private string _MessageBoxText = "Lorem ipsum...";
        public string MessageBoxText
        {
            get { return _MessageBoxText; }
            set
            {
                this.ValidateProperty(() => this.MessageBoxText, value);
                _MessageBoxText = value;
                this.RaisePropertyChanged(() => this.MessageBoxText);
            }
        }
        /// <summary>
        /// No initializer, so it starts as default(Visibility), which is Visible; the Yes button
        /// shows unless hidden.
        /// </summary>
        private Visibility _YesButtonVisibility;
        public Visibility YesButtonVisibility
        {
            get { return _YesButtonVisibility; }
            set
            {
                this.ValidateProperty(() => this.YesButtonVisibility, value);
                _YesButtonVisibility = value;
                this.RaisePropertyChanged(() => this.YesButtonVisibility);
            }
        }
        private string _YesButtonLabel = "Yes";
        public string YesButtonLabel
        {
            get { return _YesButtonLabel; }
            set
            {
                this.ValidateProperty(() => this.YesButtonLabel, value);
                _YesButtonLabel = value;
                this.RaisePropertyChanged(() => this.YesButtonLabel);
            }
        }
        /// <summary>
        /// Null until assigned, so the bound Yes button runs no command.
        /// </summary>
        private ICommand _YesButtonCommand;
        public ICommand YesButtonCommand
        {
            get { return _YesButtonCommand; }
            set
            {
                this.ValidateProperty(() => this.YesButtonCommand, value);
                _YesButtonCommand = value;
                this.RaisePropertyChanged(() => this.YesButtonCommand);
            }
        }
        
        /// <summary>
        /// Also defaults to Visible, so the No button shows unless hidden.
        /// </summary>
        private Visibility _NoButtonVisibility;
        public Visibility NoButtonVisibility
        {
            get { return _NoButtonVisibility; }
            set
            {
                this.ValidateProperty(() => this.NoButtonVisibility, value);
                _NoButtonVisibility = value;
                this.RaisePropertyChanged(() => this.NoButtonVisibility);
            }
        }
        private string _NoButtonLabel = "No";
        public string NoButtonLabel
        {
            get { return _NoButtonLabel; }
            set
            {
                this.ValidateProperty(() => this.NoButtonLabel, value);
                _NoButtonLabel = value;
                this.RaisePropertyChanged(() => this.NoButtonLabel);
            }
        }
        /// <summary>
        /// Null until the caller provides the No action.
        /// </summary>
        private ICommand _NoButtonCommand;
        public ICommand NoButtonCommand
        {
            get { return _NoButtonCommand; }
            set
            {
                this.ValidateProperty(() => this.NoButtonCommand, value);
                _NoButtonCommand = value;
                this.RaisePropertyChanged(() => this.NoButtonCommand);
            }
        }
        /// <summary>
        /// Defaults to Visible like the other buttons; set Collapsed or Hidden to drop it.
        /// </summary>
        private Visibility _CancelButtonVisibility;
        public Visibility CancelButtonVisibility
        {
            get { return _CancelButtonVisibility; }
            set
            {
                this.ValidateProperty(() => this.CancelButtonVisibility, value);
                _CancelButtonVisibility = value;
                this.RaisePropertyChanged(() => this.CancelButtonVisibility);
            }
        }
        private string _CancelButtonLabel = "Cancel";
        public string CancelButtonLabel
        {
            get { return _CancelButtonLabel; }
            set
            {
                this.ValidateProperty(() => this.CancelButtonLabel, value);
                _CancelButtonLabel = value;
                this.RaisePropertyChanged(() => this.CancelButtonLabel);
            }
        }
        /// <summary>
        /// Null until assigned, so Cancel has no command effect by default.
        /// </summary>
        private ICommand _CancelButtonCommand;
        public ICommand CancelButtonCommand
        {
            get { return _CancelButtonCommand; }
            set
            {
                this.ValidateProperty(() => this.CancelButtonCommand, value);
                _CancelButtonCommand = value;
                this.RaisePropertyChanged(() => this.CancelButtonCommand);
            }
        }

        /// <summary>
        /// Field _CheckBoxVisiblity backs CheckBoxVisibility and also starts as Visible.
        /// </summary>
        private Visibility _CheckBoxVisiblity;
        public Visibility CheckBoxVisibility
        {
            get { return _CheckBoxVisiblity; }
            set
            {
                this.ValidateProperty(() => this.CheckBoxVisibility, value);
                _CheckBoxVisiblity = value;
                this.RaisePropertyChanged(() => this.CheckBoxVisibility);
            }
        }
        private string _CheckBoxLabel = "Do not show this message again";
        public string CheckBoxLabel
        {
            get { return _CheckBoxLabel; }
            set
            {
                this.ValidateProperty(() => this.CheckBoxLabel, value);
                _CheckBoxLabel = value;
                this.RaisePropertyChanged(() => this.CheckBoxLabel);
            }
        }
        /// <summary>
        /// Starts false; a two-way binding stores the user's choice here, and the caller can read
        /// it after the box closes.
        /// </summary>
        private bool _IsCheckBoxChecked;
        public bool IsCheckBoxChecked
        {
            get { return _IsCheckBoxChecked; }
            set
            {
                this.ValidateProperty(() => this.IsCheckBoxChecked, value);
                _IsCheckBoxChecked = value;
                this.RaisePropertyChanged(() => this.IsCheckBoxChecked);
            }
        }
        /// <summary>
        /// Separate from IsCheckBoxChecked, so the caller can react to a toggle without waiting for
        /// the box to close.
        /// </summary>
        private ICommand _CheckBoxCommand;
        public ICommand CheckBoxCommand
        {
            get { return _CheckBoxCommand; }
            set
            {
                this.ValidateProperty(() => this.CheckBoxCommand, value);
                _CheckBoxCommand = value;
                this.RaisePropertyChanged(() => this.CheckBoxCommand);
            }
        }
        /// <summary>
        /// Public field as well as a property; writing the field directly skips validation and
        /// PropertyChanged. default(ResizeMode) is NoResize, so the window stays fixed in size
        /// unless changed.
        /// </summary>
        public ResizeMode _ResizeMode;
        public ResizeMode ResizeMode
        {
            get { return _ResizeMode; }
            set
            {
                this.ValidateProperty(() => this.ResizeMode, value);
                _ResizeMode = value;
                this.RaisePropertyChanged(() => this.ResizeMode);
            }
        }
        /// <summary>
        /// WPF device-independent units; together with the height it gives a 400 by 200 default
        /// window.
        /// </summary>
        private double _WindowWidth = 400.0;
        public double WindowWidth
        {
            get { return _WindowWidth; }
            set
            {
                this.ValidateProperty(() => this.WindowWidth, value);
                _WindowWidth = value;
                this.RaisePropertyChanged(() => this.WindowWidth);
            }
        }
        /// <summary>
        /// Default height that pairs with the 400 width.
        /// </summary>
        private double _WindowHeight = 200.0;
        public double WindowHeight
        {
            get { return _WindowHeight; }
            set
            {
                this.ValidateProperty(() => this.WindowHeight, value);
                _WindowHeight = value;
                this.RaisePropertyChanged(() => this.WindowHeight);
            }
        }

        /// <summary>
        /// Takes no arguments; every starting value comes from the field initializers above.
        /// </summary>
        public CustomMessageBoxViewModel()
            : base()
        {
        }
    }
}
