/*
 * Presents video content like its base view model, except that ContentURL resolves the record's
 * bare file name under Configurations.VideosPath instead of the prototypes folder.
 */
using System.IO;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;

namespace AlnoRa.Model
{
    public class LocalVideoViewModel:LocalContentViewModel
    {
        public LocalVideoViewModel(EonLocalContent c) : base(c)
        {
        }
        public string ContentURL
        {
            get { return Path.Combine(Configurations.VideosPath, _content.Filename); }
            set
            {
                _content.Filename = Path.GetFileName(value);
                OnPropertyChanged("ContentURL");
            }
        }
    }
}
