namespace LorveVio.SharedComponent.Quiz.Models
{
    /// <summary>
    /// An annotation of the scene a question can be attached to; the engine sends them as
    /// camel-cased JSON (uuid, name).
    /// </summary>
    public class Annotation : DomainObject
    {
        private string _Name;

        public Annotation()
        {
        }

        public string Name
        {
            get { return this._Name; }
            set
            {
                if (this._Name != value)
                {
                    base.ValidateProperty(() => this.Name, value);
                    this._Name = value;
                    base.RaisePropertyChanged(() => this.Name);
                }
            }
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? UUID : Name;
        }
    }
}
