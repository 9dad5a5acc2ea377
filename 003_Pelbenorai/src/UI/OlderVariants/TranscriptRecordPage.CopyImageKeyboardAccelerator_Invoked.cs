// Older variant of the Ctrl+Shift+C image-copy handler (copies a file path from VisualizedImageUrl/GetFilePath of another program version); the live handler in TranscriptRecordPage.VisualizeAndCloudTranslation.cs runs CopyVisualizedImageCommand; kept out of the build (<Compile Remove="src\UI\OlderVariants\**" />).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.Storage.Streams;
using com.dormetro.windows.license.utils;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;

namespace Pelbenor.ai.UI
{
    public sealed partial class TranscriptRecordPage
    {
        /// <summary>
        /// Copies the visualized image to the clipboard through the main window's DataPackage. An
        /// empty image URL ends it early, and any exception is logged rather than thrown, since an
        /// async void handler has no caller to catch it.
        /// </summary>
        private async void CopyImageKeyboardAccelerator_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
        {
            try
            {
                var visualizedImageUrl = ViewModel.VisualizedImageUrl;
                if (string.IsNullOrEmpty(visualizedImageUrl)) return;

                // copy file to clipboard
                WinRT.Interop.InitializeWithWindow.Initialize(App.MainWindow.DataPackage, App.MainWindow.WindowHandle);

                App.MainWindow.DataPackage.RequestedOperation = DataPackageOperation.Copy;

                // GetFilePath returns a success flag, a temporary-file flag and a path; only the
                // success flag and the path are read here.
                var (isSuccess, isTmp, filePath) = await ViewModel.GetFilePath();

                if (isSuccess)
                {
                    StorageFile storageFile = await StorageFile.GetFileFromPathAsync(filePath);
                    // On success the file itself goes on the package as a storage item, and then
                    // the copy toast is shown.
                    App.MainWindow.DataPackage.SetStorageItems(new List<StorageFile>() { storageFile });
                    OnShowCopyImageToastNotification();
                }
                else
                {
                    // Otherwise the same path is read back as a bitmap stream, and no toast is
                    // shown.
                    App.MainWindow.DataPackage.SetBitmap(RandomAccessStreamReference.CreateFromFile(await StorageFile.GetFileFromPathAsync(filePath)));
                }

                // The package reaches the clipboard only after one of the two branches has set its
                // content.
                Clipboard.SetContent(App.MainWindow.DataPackage);
            }
            catch (Exception exc)
            {
                NLog.LogManager.GetCurrentClassLogger().Error("Failed to copy image: " + exc.Message);
            }
        }
    }
}
