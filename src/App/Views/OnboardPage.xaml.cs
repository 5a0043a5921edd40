/*
 * Plays a bundled intro video when the page loads, with the system transport controls and command
 * handling turned off, then lets the user move on to the main page. Player events can fire off the
 * UI thread, so each handler queues its button changes on the page's dispatcher. The skip button
 * appears once playback passes three seconds. The continue button replaces it when the video ends
 * or fails. The click handler navigates away and tears the player down.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
namespace App.Views;
/// <summary>
/// Onboarding page.
/// </summary>
public sealed partial class OnboardPage : Page
{
    public OnboardPage()
    {
        this.InitializeComponent();
    }
    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
        // A new player is created on each load and is only reachable through VideoPlayer
        // afterwards. The click handler retrieves it from there to dispose it.
        var mediaPlayer = new Windows.Media.Playback.MediaPlayer();
        mediaPlayer.SetUriSource(new Uri("ms-appx:///Media/AuDimix.mp4"));
        mediaPlayer.SystemMediaTransportControls.IsEnabled = false;
        mediaPlayer.SystemMediaTransportControls.IsPlayEnabled = false;
        mediaPlayer.CommandManager.IsEnabled = false;
        mediaPlayer.MediaEnded += MediaPlayer_MediaEnded;
        mediaPlayer.MediaFailed += MediaPlayer_MediaFailed;
        // This event fires repeatedly during playback, and its handler only ever shows the skip
        // button, never hides it.
        mediaPlayer.PlaybackSession.PositionChanged += PlaybackSession_PositionChanged;
        VideoPlayer.SetMediaPlayer(mediaPlayer);
    }
    private void MediaPlayer_MediaFailed(Windows.Media.Playback.MediaPlayer sender, Windows.Media.Playback.MediaPlayerFailedEventArgs args)
    {
        // If playback fails, the video is abandoned but the user can still continue.
        DispatcherQueue.TryEnqueue(() =>
        {
            SkipButton.Visibility = Visibility.Collapsed;
            ContinueButton.Visibility = Visibility.Visible;
        });
    }
    private void MediaPlayer_MediaEnded(Windows.Media.Playback.MediaPlayer sender, object args)
    {
        OnFinish();
    }
    private void PlaybackSession_PositionChanged(Windows.Media.Playback.MediaPlaybackSession sender, object args)
    {
        DispatcherQueue.TryEnqueue(() =>
        {
            // This is null once the click handler has detached the player, so a callback queued
            // late does nothing.
            if (VideoPlayer.MediaPlayer != null)
            {
                var seconds = VideoPlayer.MediaPlayer.Position.TotalSeconds;
                if (seconds >= 3) // The skip button stays hidden during the first seconds of the video.
                {
                    SkipButton.Visibility = Visibility.Visible;
                }
            }
        });
    }
    /// <summary>
    /// This is the same button swap as the failure handler, reached when the media ends normally.
    /// </summary>
    private void OnFinish()
    {
        DispatcherQueue.TryEnqueue(() =>
        {
            SkipButton.Visibility = Visibility.Collapsed;
            ContinueButton.Visibility = Visibility.Visible;
        });
    }
    private void ContinueSkipButton_Click(object sender, RoutedEventArgs e)
    {
        Frame.Navigate(typeof(MainPage));
        // Pausing and detaching stops the audio from continuing after the page is left; disposing
        // releases the player and its events.
        var mediaPlayer = VideoPlayer.MediaPlayer;
        mediaPlayer.Pause();
        VideoPlayer.SetMediaPlayer(null);
        mediaPlayer.Dispose();
    }
}
