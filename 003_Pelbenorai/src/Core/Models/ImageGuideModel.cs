/*
 * Holds an image path and three text values as observable properties that callers can replace
 * later.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Pelbenor.ai.Core.Models
{
    public partial class ImageGuideModel : ObservableObject
    {
        [ObservableProperty] private string _imagePath;
        [ObservableProperty] private string _exTitle;
        [ObservableProperty] private string _title;
        [ObservableProperty] private string _description;

        /// <summary>
        /// Sets the backing fields directly, so construction raises no change notifications.
        /// </summary>
        public ImageGuideModel(string imagePath, string description, string title = "", string exTitle = "")
        { 
            _imagePath = imagePath;
            _description = description;
            _title = title;  
            _exTitle = exTitle;
        }

        /// <summary>
        /// Uses the generated properties, so each changed value raises PropertyChanged; leaving out
        /// exTitle resets it to empty.
        /// </summary>
        public void UpdateText(string description, string title, string exTitle = "")
        {
            Description = description;
            Title = title;
            ExTitle = exTitle;
        }

        public void UpdateImagePath(string imagePath)
        {
            ImagePath = imagePath;
        }
    }

}
