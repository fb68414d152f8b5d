/*
 * View model behind a dialog for creating or editing one quiz question. Assigning QuestionDatum
 * snapshots it through a JSON round trip into ReadOnlyQuestionDatum, resets Result and hooks the
 * question's change events, which drive the visibility properties for the annotation and answer
 * panels. Commands add and remove answers, attach or detach an annotation through a nested dialog,
 * and cancel or submit. Submit validates, tidies the answers and may tell the controller to delete
 * the previously attached annotation's question. After the dialog closes, SendResponse sends
 * either the edited question or the untouched snapshot, depending on Result.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;

using LorveVio.SharedComponent.Controller;
using LorveVio.SharedComponent.Quiz.Models;
using LorveVio.SharedComponent.Quiz.Views;

namespace LorveVio.SharedComponent.Quiz.ViewModels
{
    /// <summary>
    /// Editor that handles creating and editing a quiz question
    /// </summary>
    public class QuestionEditor : DomainObject
    {
        #region Class Fields
        LorveVioController _Controller;
        /// <summary>
        /// Snapshot of the question as it was when assigned, sent back by SendResponse when the
        /// edit was not submitted.
        /// </summary>
        private Question _ReadOnlyQuestionDatum;
        private Question _QuestionDatum;
        Visibility _AttachmentGroupVisibility = Visibility.Collapsed;
        Visibility _AnnotationAttachmentVisibility = Visibility.Collapsed;
        /// <summary>
        /// Left at the enum default, which is Visibility.Visible, so the multiple-choice panel
        /// shows until a question sets it.
        /// </summary>
        Visibility _MultipleChoiceVisibility;
        Visibility _ShortAnswerVisibility = Visibility.Collapsed;
        IList<Annotation> _AvailableAnnotations;
        /// <summary>
        /// Compared by SubmitCommandExecute with the question's final attachment to decide whether
        /// the controller must be told to delete the old one.
        /// </summary>
        Annotation _InitialAttachedAnnotation;
        /// <summary>
        /// -1 stands for no selected answer.
        /// </summary>
        int? _SelectedAnswerIndex = -1;

        ICommand _InsertAnswerAtCommand;
        ICommand _RemoveAnswersCommand;
        ICommand _DetachAnnotationCommand;
        ICommand _CancelCommand;
        ICommand _SubmitCommad;
        ICommand _AttachAnnotationCommand;

        /// <summary>
        /// Becomes true only after a successful submit; cancel and each newly assigned
        /// QuestionDatum set it back to false, and SendResponse uses it to pick which question to
        /// send.
        /// </summary>
        protected bool? Result = false;


        #endregion Class Fields

        public QuestionEditor()
        {
            // Listening to its own change events lets OnPropertyChanged refresh the visibility
            // flags whenever QuestionDatum is replaced.
            PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
        }

        public LorveVioController Controller
        {
            get { return _Controller; }
            set
            {
                // Each setter in this class follows the same steps: skip when unchanged, validate
                // through the base class, store, then raise the change so bindings and
                // OnPropertyChanged react.
                if (_Controller != value)
                {
                    ValidateProperty(() => Controller, value);
                    _Controller = value;
                    RaisePropertyChanged(() => Controller);
                }
            }
        }

        public Question ReadOnlyQuestionDatum
        {
            get { return _ReadOnlyQuestionDatum; }
            set
            {
                if (_ReadOnlyQuestionDatum != value)
                {
                    ValidateProperty(() => ReadOnlyQuestionDatum, value);
                    _ReadOnlyQuestionDatum = value;
                    RaisePropertyChanged(() => ReadOnlyQuestionDatum);
                }
            }
        }

        public Question QuestionDatum
        {
            get
            {
                // A missing question is created through the setter rather than the field, so the
                // snapshot, event hook and visibility refresh happen for it too.
                if (_QuestionDatum == null)
                    QuestionDatum = new Question();

                return _QuestionDatum;
            }
            set
            {
                if (_QuestionDatum != value)
                {
                    // Unhooking the outgoing question first stops its later edits from changing
                    // this editor's visibility flags.
                    if (_QuestionDatum != null)
                        _QuestionDatum.PropertyChanged -= new PropertyChangedEventHandler(OnQuestionPropertyChanged);

                    ValidateProperty(() => QuestionDatum, value);
                    _QuestionDatum = value;
                    RaisePropertyChanged(() => QuestionDatum);

                    // Serializing and deserializing with camel-case names produces a separate
                    // Question object, so later edits to QuestionDatum do not show in
                    // ReadOnlyQuestionDatum; only state the serializer writes survives the round
                    // trip.
                    string jsonString = JsonConvert.SerializeObject(QuestionDatum, Formatting.Indented,
                        new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });
                    ReadOnlyQuestionDatum = JsonConvert.DeserializeObject<Question>(jsonString);

                    // Hooked after the snapshot so type and attachment changes on the new question
                    // keep the panels in step.
                    if (_QuestionDatum != null)
                        _QuestionDatum.PropertyChanged += new PropertyChangedEventHandler(OnQuestionPropertyChanged);

                    // A newly assigned question counts as not submitted until SubmitCommandExecute
                    // succeeds.
                    Result = false;
                }
            }
        }

        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {                        
            // Only a replacement of QuestionDatum recomputes all four flags here; other properties
            // of this editor are ignored.
            if (e.PropertyName == PropertySupport.ExtractPropertyName(() => QuestionDatum))
            {
                if (QuestionDatum != null)
                {
                    // Both the annotation row and its group follow whether an annotation is
                    // attached.
                    AnnotationAttachmentVisibility = QuestionDatum.AttachedAnnotation != null ? Visibility.Visible : Visibility.Collapsed;
                    AttachmentsGroupVisibility = QuestionDatum.AttachedAnnotation != null ? Visibility.Visible : Visibility.Collapsed;

                    var QuestionType = QuestionDatum.QuestionType;
                    // Example: a ShortAnswer question shows only the short-answer panel, and a
                    // type other than the two checked collapses both.
                    MultipleChoiceVisibility =
                        (QuestionType == Question.EQuestionType.MultipleChoice
                        ? Visibility.Visible : Visibility.Collapsed);
                    ShortAnswerVisibility =
                       (QuestionType == Question.EQuestionType.ShortAnswer ? Visibility.Visible : Visibility.Collapsed);
                }
            }
        }

        /// <summary>
        /// Keeps the panels in step while the current question is edited; only QuestionType and
        /// AttachedAnnotation changes matter.
        /// </summary>
        protected void OnQuestionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertySupport.ExtractPropertyName(() => QuestionDatum.QuestionType))
            {
                var QuestionType = QuestionDatum.QuestionType;
                MultipleChoiceVisibility =
                    (QuestionType == Question.EQuestionType.MultipleChoice
                    ? Visibility.Visible : Visibility.Collapsed);
                ShortAnswerVisibility =
                   (QuestionType == Question.EQuestionType.ShortAnswer ? Visibility.Visible : Visibility.Collapsed);
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => QuestionDatum.AttachedAnnotation))
            {
                AnnotationAttachmentVisibility = QuestionDatum.AttachedAnnotation != null
                    ? Visibility.Visible : Visibility.Collapsed;

                AttachmentsGroupVisibility = QuestionDatum.AttachedAnnotation != null
                    ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility AttachmentsGroupVisibility
        {
            get { return _AttachmentGroupVisibility; }
            set
            {
                if (_AttachmentGroupVisibility != value)
                {
                    ValidateProperty(() => AttachmentsGroupVisibility, value);
                    _AttachmentGroupVisibility = value;
                    RaisePropertyChanged(() => AttachmentsGroupVisibility);
                }
            }
        }

        public Visibility AnnotationAttachmentVisibility
        {
            get { return _AnnotationAttachmentVisibility; }
            set
            {
                if (_AnnotationAttachmentVisibility != value)
                {
                    ValidateProperty(() => AnnotationAttachmentVisibility, value);
                    _AnnotationAttachmentVisibility = value;
                    RaisePropertyChanged(() => AnnotationAttachmentVisibility);
                }
            }
        }

        public Visibility MultipleChoiceVisibility
        {
            get { return _MultipleChoiceVisibility; }
            set
            {
                if (_MultipleChoiceVisibility != value)
                {
                    ValidateProperty(() => MultipleChoiceVisibility, value);
                    _MultipleChoiceVisibility = value;
                    RaisePropertyChanged(() => MultipleChoiceVisibility);
                }
            }
        }

        public Visibility ShortAnswerVisibility
        {
            get { return _ShortAnswerVisibility; }
            set
            {
                if (_ShortAnswerVisibility != value)
                {
                    ValidateProperty(() => ShortAnswerVisibility, value);
                    _ShortAnswerVisibility = value;
                    RaisePropertyChanged(() => ShortAnswerVisibility);
                }
            }
        }

        public IList<Annotation> AvailableAnnotations
        {
            get {
                // Created lazily as an empty ObservableCollection, so the attachment dialog always
                // gets a list to show.
                if (_AvailableAnnotations == null)
                    AvailableAnnotations = new ObservableCollection<Annotation>();
                return _AvailableAnnotations; 
            }
            set
            {
                if (_AvailableAnnotations != value)
                {
                    ValidateProperty(() => AvailableAnnotations, value);
                    _AvailableAnnotations = value;
                    RaisePropertyChanged(() => AvailableAnnotations);
                }
            }
        }

        public Annotation InitialAttachedAnnotation
        {
            get { return _InitialAttachedAnnotation; }
            set
            {
                if (_InitialAttachedAnnotation != value)
                {
                    ValidateProperty(() => InitialAttachedAnnotation, value);
                    _InitialAttachedAnnotation = value;
                    RaisePropertyChanged(() => InitialAttachedAnnotation);
                }
            }
        }

        public int? SelectedAnswerIndex
        {
            get 
            {
                // A null index is turned back into -1 through the setter, raising a change, so
                // readers never see null.
                if (_SelectedAnswerIndex == null)
                    SelectedAnswerIndex = -1;
                return _SelectedAnswerIndex; 
            }
            set
            {
                if (_SelectedAnswerIndex != value)
                {
                    ValidateProperty(() => SelectedAnswerIndex, value);
                    _SelectedAnswerIndex = value;
                    RaisePropertyChanged(() => SelectedAnswerIndex);
                }
            }
        }

        public ICommand InsertAnswerAtCommand
        {
            get
            {
                // Built on first read; the command parameter is the insertion position as int?.
                if (_InsertAnswerAtCommand == null)
                    InsertAnswerAtCommand = new DelegateCommand<int?>(InsertAnswerAt);
                return _InsertAnswerAtCommand;
            }
            set
            {
                if (_InsertAnswerAtCommand != value)
                {
                    ValidateProperty(() => InsertAnswerAtCommand, value);
                    _InsertAnswerAtCommand = value;
                    RaisePropertyChanged(() => InsertAnswerAtCommand);
                }
            }
        }

        /// <summary>
        /// Out-of-range positions append. Example: with three answers, index 1 inserts at position
        /// 1 and selects it, while null, -2 or 5 append at position 3 and select that.
        /// </summary>
        void InsertAnswerAt(int? index)
        {
            if ((index == null) || (index < 0) || (index >= QuestionDatum.Answers.Count))
            {
                QuestionDatum.Answers.Add(new Answer());
                SelectedAnswerIndex = QuestionDatum.Answers.Count - 1;
            }
            else
            {
                QuestionDatum.Answers.Insert(index.Value, new Answer());
                SelectedAnswerIndex = index.Value;
            }
        }

        public ICommand RemoveAnswersCommand
        {
            get
            {
                if (_RemoveAnswersCommand == null)
                    RemoveAnswersCommand = new DelegateCommand<IList>(RemoveAnswers);
                return _RemoveAnswersCommand;
            }
            set
            {
                if (_RemoveAnswersCommand != value)
                {
                    ValidateProperty(() => RemoveAnswersCommand, value);
                    _RemoveAnswersCommand = value;
                    RaisePropertyChanged(() => RemoveAnswersCommand);
                }
            }
        }

        void RemoveAnswers(IList list)
        {
            // Items are copied to an array before removal, so the loop does not depend on the
            // passed list staying the same while answers leave the question.
            object[] itemsToRemove = new object[list.Count];
            list.CopyTo(itemsToRemove, 0);

            IList<Answer> AnswerSource = QuestionDatum.Answers;
            for (int i = 0; i < itemsToRemove.Length; i++)
                AnswerSource.Remove(itemsToRemove[i] as Answer);
        }

        public ICommand DetachAnnotationCommand
        {
            get
            {
                if (_DetachAnnotationCommand == null)
                    DetachAnnotationCommand = new DelegateCommand<object>(DetachAnnotationCommandExecute);
                return _DetachAnnotationCommand;
            }
            private set
            {
                if (_DetachAnnotationCommand != value)
                {
                    ValidateProperty(() => DetachAnnotationCommand, value);
                    _DetachAnnotationCommand = value;
                    RaisePropertyChanged(() => DetachAnnotationCommand);
                }
            }
        }

        void DetachAnnotationCommandExecute(object args)
        {
            // Submit will refuse the question until another annotation is attached.
            QuestionDatum.AttachedAnnotation = null;
        }
        
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                    CancelCommand = new DelegateCommand<object>(CancelCommandExecute);
                return _CancelCommand;
            }
            private set
            {
                if (_CancelCommand != value)
                {
                    ValidateProperty(() => CancelCommand, value);
                    _CancelCommand = value;
                    RaisePropertyChanged(() => CancelCommand);
                }
            }
        }

        /// <summary>
        /// Marks the edit as not submitted so SendResponse returns the snapshot; the window to
        /// close arrives as the command parameter, and any other parameter is ignored.
        /// </summary>
        void CancelCommandExecute(object args)
        {
            Result = false;
            Window win = args as Window;
            if (win != null)
            {
                win.Close();
            }
        }

        public ICommand SubmitCommand
        {
            get
            {
                if (_SubmitCommad == null)
                    SubmitCommand = new DelegateCommand<object>(SubmitCommandExecute);
                return _SubmitCommad;
            }
            private set
            {
                if (_SubmitCommad != value)
                {
                    ValidateProperty(() => SubmitCommand, value);
                    _SubmitCommad = value;
                    RaisePropertyChanged(() => SubmitCommand);
                }
            }
        }

        void SubmitCommandExecute(object args)
        {
            // Validation runs inside execute rather than as a CanExecute check, so the command
            // stays enabled and failures are reported by message box.
            if (!SubmitCommandCanExecute())
                return;

            // Blank answers are collected first and removed afterwards, because removing while
            // enumerating Answers would break the foreach.
            List<Answer> removeAnswers = new List<Answer>();
            foreach (Answer ansItem in QuestionDatum.Answers)
            {
                if (string.IsNullOrWhiteSpace(ansItem.Premise))
                    removeAnswers.Add(ansItem);
            }

            foreach (Answer ansItem in removeAnswers)
                QuestionDatum.Answers.Remove(ansItem);

            // Short-answer questions give full credit, 1.0, to each remaining answer, so every
            // listed answer counts as correct.
            if (QuestionDatum.QuestionType == Question.EQuestionType.ShortAnswer)
            {
                foreach (Answer ansItem in QuestionDatum.Answers)
                {
                    ansItem.Credit = 1.0;
                }
            }            

            // The reference check is only a first filter; the UUID comparison below decides, so a
            // different object carrying the same UUID sends nothing.
            if (InitialAttachedAnnotation != QuestionDatum.AttachedAnnotation)
            {
                string initial = InitialAttachedAnnotation != null ? InitialAttachedAnnotation.UUID : "";
                string attached = QuestionDatum.AttachedAnnotation != null ? QuestionDatum.AttachedAnnotation.UUID : "";

                Annotation previousAnnotation = null;
                if (initial != attached)
                {
                    previousAnnotation = InitialAttachedAnnotation;
                }                
                
                // Example: initial UUID A and attached UUID B send DeleteAnnotationQuestion=A;
                // with no initial annotation or no controller, nothing is sent.
                if ((previousAnnotation != null) && (Controller != null))
                {
                    Controller.SendEventToEon("DeleteAnnotationQuestion=" + previousAnnotation.UUID);
                }
            }

            // Set only after all changes above, just before the window passed as parameter is
            // closed.
            Result = true;

            Window win = args as Window;
            if (win != null)
                win.Close();
        }

        /// <summary>
        /// Reports the dialog outcome to the controller: the edited question after a successful
        /// submit, otherwise the snapshot taken when QuestionDatum was assigned, serialized with
        /// the same camel-case settings. Returns false without sending when no controller is set.
        /// </summary>
        public bool SendResponse()
        {
            if (Controller != null)
            {
                Question datum = (Result.HasValue && Result.Value) ? QuestionDatum : ReadOnlyQuestionDatum;
                Controller.SendEventToEon("AddEditQuestionResponse=" + JsonConvert.SerializeObject(datum, Formatting.Indented,
                            new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() }));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, each showing one warning: question
        /// text, an attached annotation, at least one non-blank answer and, except for short
        /// answers, at least one non-blank answer with credit above zero. Last, the question's own
        /// HasErrors must be false.
        /// </summary>
        bool SubmitCommandCanExecute()
        {
            if (string.IsNullOrWhiteSpace( QuestionDatum.Text))
            {
                MessageBox.Show("Please enter the question.", "Incomplete Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (QuestionDatum.AttachedAnnotation == null)
            {
                MessageBox.Show("Please attach an annotation to the question.", "Incomplete Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            int count = 0;
            foreach (Answer ansItem in QuestionDatum.Answers)
            {
                if (!string.IsNullOrWhiteSpace(ansItem.Premise))
                    count++;
            }
            if (count == 0)
            {
                MessageBox.Show("Please provide possible answer(s) for this question.", "Incomplete Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Short answers skip the credit check because submit sets their credit to 1.0
            // afterwards.
            if (QuestionDatum.QuestionType != Question.EQuestionType.ShortAnswer)
            {
                count = 0;
                foreach (Answer ansItem in QuestionDatum.Answers)
                {
                    if (ansItem.Credit > 0.0 && !string.IsNullOrWhiteSpace(ansItem.Premise))
                        count++;
                }
                if (count == 0)
                {
                    MessageBox.Show("Please provide a correct answer for this question.", "Incomplete Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            
            return !QuestionDatum.HasErrors;
        }

        public ICommand AttachAnnotationCommand
        {
            get
            {
                if (_AttachAnnotationCommand == null)
                    AttachAnnotationCommand = new DelegateCommand<object>(AttachAnnotationCommandExecute);
                return _AttachAnnotationCommand;
            }
            private set
            {
                if (_AttachAnnotationCommand != value)
                {
                    ValidateProperty(() => AttachAnnotationCommand, value);
                    _AttachAnnotationCommand = value;
                    RaisePropertyChanged(() => AttachAnnotationCommand);
                }
            }
        }

        /// <summary>
        /// Opens the annotation picker as a modal dialog, handing the controller and the available
        /// annotations to its view model.
        /// </summary>
        void AttachAnnotationCommandExecute(object args)
        {
            Views.AnnotationAttachment view = new Views.AnnotationAttachment();
            AnnotationAttachment dataContext = view.DataContext as AnnotationAttachment;
            if (dataContext != null)
            {
                dataContext.Controller = Controller;
                dataContext.Annotations = AvailableAnnotations;
                if (QuestionDatum.AttachedAnnotation != null)
                {
                    // Preselection matches by UUID rather than by reference, since the attached
                    // annotation need not be the same object as any entry in AvailableAnnotations.
                    foreach (Annotation annotation in AvailableAnnotations)
                    {
                        if (annotation.UUID == QuestionDatum.AttachedAnnotation.UUID)
                        {
                            dataContext.SelectedAnnotation = annotation;
                            break;
                        }
                    }                    
                }
            }

            view.Topmost = true;
            // Only a true result from ShowDialog replaces the attachment; closing or cancelling
            // keeps the current one.
            if ( view.ShowDialog() == true )
                QuestionDatum.AttachedAnnotation = dataContext.SelectedAnnotation;
        }
    }
}
