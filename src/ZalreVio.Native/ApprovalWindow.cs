/*
 * Builds the waiting page entirely in code. The window has fixed colours and holds a vertical
 * stack of text blocks, a button that opens the waiting-list page in the default browser, and a
 * version line, all wrapped in a scroll viewer. ReviewMessage is public so the startup check can
 * test whether it is visible. The button's handler also reuses it to show a fallback message when
 * no browser can be launched.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalreVio.Native;

/// <summary>Single-purpose experience: no tray, hotkey, sync, or League runtime.</summary>
public sealed class ApprovalWindow : Window
{
    public TextBlock ReviewMessage { get; }

    public ApprovalWindow()
    {
        Title = "ZalreVio · Waiting for review";
        Width = 490;
        Height = 490;
        MinWidth = 360;
        MinHeight = 440;
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        Background = new SolidColorBrush(Color.FromRgb(18, 28, 40));
        Foreground = new SolidColorBrush(Color.FromRgb(235, 241, 248));
        FontFamily = new FontFamily("Segoe UI");
        FontSize = 15;

        var root = new StackPanel { Margin = new Thickness(32) };
        root.Children.Add(new TextBlock { Text = "ZALREVIO", FontSize = 14, FontWeight = FontWeights.Bold,
            Foreground = new SolidColorBrush(Color.FromRgb(223, 195, 140)), Margin = new Thickness(0, 0, 0, 24) });
        root.Children.Add(new TextBlock { Text = "We’re not live yet.", FontSize = 30, FontWeight = FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap });
        ReviewMessage = new TextBlock { Text = "We’re awaiting Riot Games review before opening gameplay features.",
            TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 18, 0, 24), LineHeight = 24 };
        root.Children.Add(ReviewMessage);
        root.Children.Add(new TextBlock { Text = "Tracking is off.", FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 0, 0, 10) });
        root.Children.Add(new TextBlock { Text = "No League connection, hotkeys, overlays, background collection or uploads.", TextWrapping = TextWrapping.Wrap, LineHeight = 23 });
        var link = new Button { Content = "Open my waiting-list account", Padding = new Thickness(16, 12, 16, 12), Margin = new Thickness(0, 26, 0, 12), HorizontalAlignment = System.Windows.HorizontalAlignment.Left };
        link.Click += (_, _) =>
        {
            // UseShellExecute hands the address to the shell, which opens it in the default
            // browser instead of trying to run it as an executable.
            try { Process.Start(new ProcessStartInfo("https://waitlist.example/waiting-room") { UseShellExecute = true }); }
            catch (System.ComponentModel.Win32Exception) { ReviewMessage.Text = "Open waitlist.example in your browser to see updates."; }
        };
        root.Children.Add(link);
        root.Children.Add(new TextBlock { Text = "v" + BuildInfo.Version + " · Install a new release when access opens.", FontSize = 12, TextWrapping = TextWrapping.Wrap, Foreground = new SolidColorBrush(Color.FromRgb(165, 182, 202)) });
        // With the automatic vertical scroll bar, the content scrolls instead of clipping when the
        // window shrinks toward its minimum height.
        Content = new ScrollViewer { Content = root, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    }
}
