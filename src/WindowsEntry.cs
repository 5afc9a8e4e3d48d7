/*
 * Starts either Start-Simulator.cmd through cmd.exe or FlightSimRuntime.exe from the launcher's
 * folder, waits for it and returns its exit code. Main picks the target from the arguments, and
 * Quote rebuilds each forwarded argument into one command-line token.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// A tiny launcher that runs the checked-in Start-Simulator.cmd, or forwards
/// explicit arguments straight to FlightSimRuntime.exe, and returns its exit code.
/// </summary>
internal static class WindowsEntry
{
    /// <summary>Quote one argument according to the same rules as CreateProcess.</summary>
    private static string Quote(string value)
    {
        StringBuilder output = new StringBuilder("\"");
        int backslashes = 0;
        foreach (char character in value)
        {
            if (character == '\\')
            {
                backslashes++;
                continue;
            }

            // Backslashes before a quote are doubled plus one so the quote stays literal;
            // elsewhere they pass through unchanged, e.g. a\"b becomes a\\\"b.
            output.Append('\\', character == '"' ? backslashes * 2 + 1 : backslashes);
            output.Append(character);
            backslashes = 0;
        }

        // Trailing backslashes are doubled so they cannot escape the closing quote, e.g. C:\dir\
        // becomes "C:\dir\\".
        return output.Append('\\', backslashes * 2).Append('"').ToString();
    }

    /// <summary>
    /// With no arguments, -VR or -BackgroundTest, hands off to Start-Simulator.cmd
    /// in the launcher's own folder; any other arguments go to FlightSimRuntime.exe.
    /// </summary>
    [STAThread]
    private static int Main(string[] args)
    {
        string launcherFolder = AppDomain.CurrentDomain.BaseDirectory;
        bool background = args.Length == 1 && args[0] == "-BackgroundTest";
        // A launch check hides the console window and suppresses the error box.
        bool checkLaunch = background || Environment.GetEnvironmentVariable("FLIGHTSIM_LAUNCH_CHECK") == "1";
        bool vrLaunch = args.Length == 1 && string.Equals(args[0], "-VR", StringComparison.OrdinalIgnoreCase);
        // Only the single-argument forms -VR (any case) or -BackgroundTest (exact case) reach the
        // script.
        bool script = args.Length == 0 || vrLaunch || background;
        try
        {
            // The relative .\Start-Simulator.cmd resolves because the working directory is the
            // launcher's folder.
            ProcessStartInfo start = new ProcessStartInfo
            {
                WorkingDirectory = launcherFolder,
                UseShellExecute = false,
                FileName = script ? Path.Combine(Environment.SystemDirectory, "cmd.exe") : Path.Combine(launcherFolder, "FlightSimRuntime.exe"),
                Arguments = script ? "/d /c .\\Start-Simulator.cmd" + (vrLaunch ? " -VR" : background ? " -BackgroundTest" : "") : string.Join(" ", args.Select(Quote)),
                CreateNoWindow = checkLaunch
            };
            using (Process startedProcess = Process.Start(start))
            {
                startedProcess.WaitForExit();
                return startedProcess.ExitCode;
            }
        }
        catch (Exception exception)
        {
            if (!checkLaunch) MessageBox.Show(exception.Message, "Unable to start Flight Simulator");
            // Any failure to start yields exit code 1.
            return 1;
        }
    }
}
