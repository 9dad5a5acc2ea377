// Namespaces that files such as TranscriberConfigDialogViewModel.cs use without any using line.
global using System.Collections.ObjectModel;
global using CommunityToolkit.Mvvm.ComponentModel;
global using CommunityToolkit.Mvvm.Messaging;
global using Microsoft.UI.Xaml;
global using WasapiCapture = NAudio.CoreAudioApi.WasapiCapture;
global using WasapiLoopbackCapture = NAudio.Wave.WasapiLoopbackCapture;
global using com.dormetro.windows.license.utils;
global using Pelbenor.ai.Core.Enums;
global using Pelbenor.ai.Core.Features.CloudTranslation;
global using Pelbenor.ai.Core.Features.CloudTranslation.Models;
global using Pelbenor.ai.Core.Features.WordSetModule.Models;
global using Pelbenor.ai.Core.Messages;
global using Pelbenor.ai.Core.Models;
global using Pelbenor.ai.Languages;
