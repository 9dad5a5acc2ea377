/*
 * Messenger message carrying the app's launch activation arguments as its value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.UI.Xaml;

namespace Pelbenor.ai.Core.Messages;

internal class ShowLaunchPageMessage(LaunchActivatedEventArgs value) : ValueChangedMessage<LaunchActivatedEventArgs>(value);
