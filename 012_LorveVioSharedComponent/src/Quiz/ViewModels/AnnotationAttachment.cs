/*
 * View model for a dialog that lists annotations, tracks the selected one and holds a controller.
 * Its commands are created on first read. Clearing sets the selection to null, viewing sends the
 * selected annotation's UUID to the controller as a text event, and Cancel and Submit take the
 * window itself as the command parameter and close it with a false or true DialogResult. Each
 * setter validates through the DomainObject base, then stores the value and raises PropertyChanged
 * only when the value differs.
 */
using LorveVio.SharedComponent.Controller;
using LorveVio.SharedComponent.Quiz.Models;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace LorveVio.SharedComponent.Quiz.ViewModels
{
    public class AnnotationAttachment : DomainObject
    {
        private LorveVioController _Controller;
        /// <summary>
        /// May stay null; the view command then does nothing.
        /// </summary>
        public LorveVioController Controller
        {
            get { return _Controller; }
            set
            {
                if(_Controller != value)
                {
                    this.ValidateProperty(() => this.Controller, value);
                    _Controller = value;
                    this.RaisePropertyChanged(() => this.Controller);
                }
            }
        }
        private IList<Annotation> _Annotations;
        public IList<Annotation> Annotations
        {
            get
            {
                // Created on first read through the setter, so the empty ObservableCollection is
                // announced by PropertyChanged; a replacement list that is not observable will not
                // report added or removed items.
                if(_Annotations == null)
                {
                    this.Annotations = new ObservableCollection<Annotation>();
                }
                return _Annotations;
            }
            set
            {
                if (_Annotations != value)
                {
                    this.ValidateProperty(() => this.Annotations, value);
                    _Annotations = value;
                    this.RaisePropertyChanged(() => this.Annotations);
                }
            }
        }

        private Annotation _SelectedAnnotation;
        public Annotation SelectedAnnotation
        {
            get { return _SelectedAnnotation; }
            set
            {
                // A null selection is allowed and is what ClearSelectionCommand sets.
                if (_SelectedAnnotation != value)
                {
                    this.ValidateProperty(() => this.SelectedAnnotation, value);
                    _SelectedAnnotation = value;
                    this.RaisePropertyChanged(() => this.SelectedAnnotation);
                }
            }
        }

        System.Windows.Input.ICommand _ClearSelectionCommand;
        public System.Windows.Input.ICommand ClearSelectionCommand
        {
            get
            {
                if (_ClearSelectionCommand == null)
                {
                    // Built on first read with no can-execute delegate, so the command is always
                    // enabled.
                    this.ClearSelectionCommand = new DelegateCommand<object>(this.ClearSelectionCommandExecute);
                }
                return _ClearSelectionCommand;
            }
            // Private, so only the lazy getter assigns this command.
            private set
            {
                if (_ClearSelectionCommand != value)
                {
                    this.ValidateProperty(() => this.ClearSelectionCommand, value);
                    _ClearSelectionCommand = value;
                    this.RaisePropertyChanged(() => this.ClearSelectionCommand);
                }
            }
        }

        private void ClearSelectionCommandExecute(object args)
        {
            // Goes through the setter so bound views see the selection cleared.
            this.SelectedAnnotation = null;
        }

        System.Windows.Input.ICommand _ViewSelectedAnnotationCommand;
        public System.Windows.Input.ICommand ViewSelectedAnnotationCommand
        {
            get
            {
                if (_ViewSelectedAnnotationCommand == null)
                {
                    this.ViewSelectedAnnotationCommand = new DelegateCommand<object>(this.ViewSelectedAnnotationCommandExecute);
                }
                return _ViewSelectedAnnotationCommand;
            }
            // Unlike the other commands, this setter is public, so an outside caller can replace
            // the command.
            set
            {
                if (_ViewSelectedAnnotationCommand != value)
                {
                    this.ValidateProperty(() => this.ViewSelectedAnnotationCommand, value);
                    _ViewSelectedAnnotationCommand = value;
                    this.RaisePropertyChanged(() => this.ViewSelectedAnnotationCommand);
                }
            }
        }

        private void ViewSelectedAnnotationCommandExecute(object args)
        {
            // Both a controller and a selection are needed; if either is missing the command
            // silently does nothing.
            if(this.Controller != null && this.SelectedAnnotation != null)
            {
                // The event text is the prefix plus the id, e.g. UUID "abc" becomes
                // "ViewAnnotation=abc".
                this.Controller.SendEventToEon("ViewAnnotation=" + SelectedAnnotation.UUID.ToString());
            }
        }

        System.Windows.Input.ICommand _CancelCommand;
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    this.CancelCommand = new DelegateCommand<object>(this.CancelCommandExecute);
                }
                return _CancelCommand;
            }
            private set
            {
                if (_CancelCommand != value)
                {
                    this.ValidateProperty(() => this.CancelCommand, value);
                    _CancelCommand = value;
                    this.RaisePropertyChanged(() => this.CancelCommand);
                }
            }
        }

        private void CancelCommandExecute(object args)
        {
            // Only a Window parameter has an effect; null or any other object is ignored.
            Window win = args as Window;
            if (win != null)
            {
                // The window must have been opened with ShowDialog for DialogResult to be set,
                // otherwise WPF throws; false becomes ShowDialog's return value.
                win.DialogResult = false;
                win.Close();
            }
        }

        /// <summary>
        /// Field _SubmitCommad backs SubmitCommand.
        /// </summary>
        System.Windows.Input.ICommand _SubmitCommad;
        public System.Windows.Input.ICommand SubmitCommand
        {
            get
            {
                if (_SubmitCommad == null)
                {
                    this.SubmitCommand = new DelegateCommand<object>(this.SubmitCommandExecute);
                }
                return _SubmitCommad;
            }
            private set
            {
                if (_SubmitCommad != value)
                {
                    this.ValidateProperty(() => this.SubmitCommand, value);
                    _SubmitCommad = value;
                    this.RaisePropertyChanged(() => this.SubmitCommand);
                }
            }
        }

        private void SubmitCommandExecute(object args)
        {
            Window win = args as Window;
            if (win != null)
            {
                // True becomes ShowDialog's return value, telling the caller the dialog was
                // submitted rather than cancelled.
                win.DialogResult = true;
                win.Close();
            }
        }

    }
}
