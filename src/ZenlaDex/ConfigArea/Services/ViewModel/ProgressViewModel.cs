using System.ComponentModel;

namespace ZenlaDex.ConfigArea.Services.ViewModel
{
    /// <summary>
    /// What the progress window shows: the number of bytes done so far.
    /// </summary>
    public class ProgressViewModel : INotifyPropertyChanged
    {
        private long downloaded;

        public event PropertyChangedEventHandler PropertyChanged;

        public long Downloaded
        {
            get { return downloaded; }
            set
            {
                downloaded = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Downloaded"));
                }
            }
        }
    }
}
