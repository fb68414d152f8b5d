/*
 * Quiz answer model holding a premise text, an optional credit value and feedback text. Each
 * setter acts only when the value changes: it validates the new value through the base class,
 * stores it, then raises a property-change notification.
 */
using System.ComponentModel.DataAnnotations;

namespace LorveVio.SharedComponent.Quiz.Models
{
    public class Answer : DomainObject
    {
        private string _Premise;
        private double? _Credit = default(double?);

        public Answer()
        {
        }

        /// <summary>
        /// This attribute marks null or empty premises as invalid, and the setter passes each new
        /// value to ValidateProperty before storing it.
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessage = "Premise cannot be an empty string.")]
        public string Premise
        {
            get
            {
                return this._Premise;
            }
            set
            {
                if (this._Premise != value)
                {
                    base.ValidateProperty(() => this.Premise, value);
                    this._Premise = value;
                    base.RaisePropertyChanged(() => this.Premise);
                }
            }
        }

        public double? Credit
        {
            get
            {
                // A null credit is replaced on first read by 0.0 through the setter, so that read
                // also validates and raises a Credit change notification; later reads see 0.0
                // instead of null.
                if(!this._Credit.HasValue)
                    this.Credit = 0.0d;

                return this._Credit;
            }
            set
            {
                if (this._Credit != value)
                {
                    base.ValidateProperty(() => this.Credit, value);
                    this._Credit = value;
                    base.RaisePropertyChanged(() => this.Credit);
                }
            }
        }

        private string _Feedback;
        /// <summary>
        /// Feedback carries no validation attribute, but it still goes through the same validate,
        /// store and notify order as the other properties.
        /// </summary>
        public string Feedback
        {
            get
            {
                return _Feedback;
            }
            set
            {
                if (_Feedback != value)
                {
                    base.ValidateProperty(() => this.Feedback, value);
                    this._Feedback = value;
                    base.RaisePropertyChanged(() => this.Feedback);
                }
            }
        }
    }
}
