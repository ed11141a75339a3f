/*
 * Starts the app as one window showing a waiting page, guarded by a named mutex so that a second
 * copy exits without opening anything. A hidden-start argument shuts the app down at once. A check
 * argument uses a different mutex name, opens the window without focus and, once the window has
 * loaded, runs Check. Check waits, renders the window to a PNG and writes a JSON map of pass/fail
 * flags. It sets exit code 1 on any false flag or exception, then shuts down. OnExit releases the
 * mutex.
 */
using System.Windows;

namespace ZalreVio.Native;

public partial class App : Application
{
    private System.Threading.Mutex? instance;

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        // This app only shows the waiting page; a hidden start exits immediately.
        if (e.Args.Contains("--start-hidden"))
        {
            Shutdown();
            return;
        }

        // Check runs get their own mutex name, so a check can start while a normal copy is open,
        // and the reverse.
        bool smoke = e.Args.Contains("--waiting-room-check") || e.Args.Contains("--smoke-test");
        instance = new System.Threading.Mutex(true,
            smoke ? "Local\\ZalreVio.Waiting.Checks" : "Local\\Riftbound.Native.Companion",
            out var createdNew);
        // createdNew is false when another process in this session already holds the name, so this
        // copy exits before any window exists.
        if (!createdNew)
        {
            Shutdown();
            return;
        }

        var window = new ApprovalWindow();
        MainWindow = window;

        if (smoke)
        {
            window.ShowActivated = false;
            // The check captures the page once, writes its results and exits.
            window.Loaded += async (_, _) => await Check(window);
        }

        window.Show();
    }

    private async Task Check(ApprovalWindow window)
    {
        try
        {
            // The fixed eight-second wait gives layout and rendering time to finish before the
            // capture.
            await Task.Delay(8000);
            // The casts truncate ActualWidth and ActualHeight, and at 96 DPI each
            // device-independent unit maps to one pixel.
            var bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap((int)window.ActualWidth, (int)window.ActualHeight, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            bitmap.Render(window);
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmap));
            Directory.CreateDirectory("data");
            using (var stream = File.Create("data/waiting-app.png")) encoder.Save(stream);

            var assembly = typeof(App).Assembly;
            var checks = new Dictionary<string, bool>
            {
                ["waitingWindowIsTheApplication"] = MainWindow is ApprovalWindow,
                ["reviewMessageVisible"] = window.ReviewMessage.IsVisible,
                // The shipped assembly must not contain any gameplay, sync or recording types.
                ["noLeagueRuntimeInAssembly"] = assembly.GetType("ZalreVio.Native.LeagueClient") is null,
                ["noGameplayWindowInAssembly"] = assembly.GetType("ZalreVio.Native.MainWindow") is null,
                ["noWebsiteSyncInAssembly"] = assembly.GetType("ZalreVio.Native.WebsiteClient") is null,
                ["noHotkeyInAssembly"] = assembly.GetType("ZalreVio.Native.NativeHotkey") is null,
                ["noResearchRuntimeInAssembly"] = assembly.GetType("ZalreVio.Native.DiagnosticRecorder") is null
            };
            await File.WriteAllTextAsync("data/waiting-app-checks.json", System.Text.Json.JsonSerializer.Serialize(checks));
            // The results file is written before the exit code is set, so a failed run still
            // leaves its flags on disk.
            if (checks.Values.Any(value => !value)) Environment.ExitCode = 1;
        }
        catch (Exception ex)
        {
            Environment.ExitCode = 1;
            Directory.CreateDirectory("data");
            await File.WriteAllTextAsync("data/waiting-app-error.txt", ex.ToString());
        }
        finally
        {
            // Shutdown runs in finally, so the check process ends whether the capture succeeded or
            // threw.
            Shutdown();
        }
    }

    protected override void OnExit(ExitEventArgs e)
    {
        // instance is still null when startup returned early on the hidden-start argument.
        instance?.Dispose();
        base.OnExit(e);
    }
}
