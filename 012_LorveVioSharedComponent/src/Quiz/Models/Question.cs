/*
 * Holds one quiz question: its text, type, list of answers, attached annotation and attempt limit.
 * Each setter follows the same order. It skips the update when the new value equals the current
 * one, calls ValidateProperty with the new value, stores it, then raises the change notification,
 * so a no-op assignment raises nothing. A new question starts as multiple choice, with an empty
 * observable answer list, no annotation and MaximumAttempts 0.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace LorveVio.SharedComponent.Quiz.Models
{
    /// <summary>
    /// Quiz question edited in the question editor and exchanged with the engine as camel-cased
    /// JSON (text, questionType, answers, attachedAnnotation, maximumAttempts).
    /// </summary>
    public class Question : DomainObject
    {
        public enum EQuestionType
        {
            /// <summary>
            /// Enumerations.GetEnumDescription returns these Description texts, so lists built with
            /// Enumerations.ToList show "Multiple Choice" and "Short Answer" instead of the member
            /// names.
            /// </summary>
            [Description("Multiple Choice")]
            MultipleChoice,
            [Description("Short Answer")]
            ShortAnswer
        }

        private string _Text;
        private EQuestionType _QuestionType = EQuestionType.MultipleChoice;
        /// <summary>
        /// An ObservableCollection raises its own collection events, so adding or removing answers
        /// updates bound views without the Answers property changing.
        /// </summary>
        private IList<Answer> _Answers = new ObservableCollection<Answer>();
        private Annotation _AttachedAnnotation;
        /// <summary>
        /// The default of 0 comes from the field being an int. No setter limits the range, so a
        /// negative value is stored as given.
        /// </summary>
        private int _MaximumAttempts;

        public Question()
        {
        }

        public string Text
        {
            get { return this._Text; }
            set
            {
                if (this._Text != value)
                {
                    base.ValidateProperty(() => this.Text, value);
                    this._Text = value;
                    base.RaisePropertyChanged(() => this.Text);
                }
            }
        }

        public EQuestionType QuestionType
        {
            get { return this._QuestionType; }
            set
            {
                if (this._QuestionType != value)
                {
                    base.ValidateProperty(() => this.QuestionType, value);
                    this._QuestionType = value;
                    base.RaisePropertyChanged(() => this.QuestionType);
                }
            }
        }

        public IList<Answer> Answers
        {
            get { return this._Answers; }
            set
            {
                // The comparison is by reference. Changing the items of the current list never
                // reaches this setter; only assigning a different list object does.
                if (this._Answers != value)
                {
                    base.ValidateProperty(() => this.Answers, value);
                    // ValidateProperty still receives the null, but the stored value becomes a new
                    // empty collection. Because the field starts non-null and this line replaces
                    // null, the getter does not return null.
                    this._Answers = value ?? new ObservableCollection<Answer>();
                    base.RaisePropertyChanged(() => this.Answers);
                }
            }
        }

        public Annotation AttachedAnnotation
        {
            get { return this._AttachedAnnotation; }
            set
            {
                if (this._AttachedAnnotation != value)
                {
                    base.ValidateProperty(() => this.AttachedAnnotation, value);
                    this._AttachedAnnotation = value;
                    base.RaisePropertyChanged(() => this.AttachedAnnotation);
                }
            }
        }

        public int MaximumAttempts
        {
            get { return this._MaximumAttempts; }
            set
            {
                if (this._MaximumAttempts != value)
                {
                    // Any int passes through here. A limit of 0 is stored like any other value.
                    base.ValidateProperty(() => this.MaximumAttempts, value);
                    this._MaximumAttempts = value;
                    base.RaisePropertyChanged(() => this.MaximumAttempts);
                }
            }
        }
    }
}
