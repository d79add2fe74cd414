/*
 * Tests the launcher by copying it into a new temporary folder whose name contains a space,
 * running it under mono with a fixed path variable, and checking what it prints. Run feeds one
 * empty line, reads all output and requires exit code 0. The two tests differ only in whether a
 * stub runtime is placed under jre/bin.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class LauncherTests
{
    /// <summary>
    /// Climbs four folders up from the test binaries; every copied file resolves against this root.
    /// </summary>
    static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    // Lays out an install folder whose name holds a space, with the built launcher in it,
    // and runs it under Mono as the README's start does.
    static (string folder, string output) Run(bool withRuntime)
    {
        string folder = Path.Combine(Path.GetTempPath(), "viewer3d " + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.Copy(Path.Combine(Root, "src/bin/Release/net48/viewer3d.exe"), Path.Combine(folder, "viewer3d.exe"));
        if (withRuntime)
        {
            Directory.CreateDirectory(Path.Combine(folder, "jre/bin"));
            File.Copy(Path.Combine(Root, "stubs/jre/bin/javaw.exe"), Path.Combine(folder, "jre/bin/javaw.exe"));
        }

        var info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "viewer3d.exe") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["MONO_IOMAP"] = "all";
        // An entry containing a space lets the test check that the launcher keeps it after its own
        // folders.
        info.Environment["path"] = "/opt/other java/bin";

        using var proc = Process.Start(info);
        // The input is closed after one line, so a read from standard input cannot wait forever.
        proc.StandardInput.WriteLine();
        proc.StandardInput.Close();
        string output = proc.StandardOutput.ReadToEnd();
        proc.WaitForExit();
        Assert.Equal(0, proc.ExitCode);
        return (folder, output);
    }

    [Fact]
    public void StartsTheViewerOnTheBundledRuntime()
    {
        var (folder, output) = Run(withRuntime: true);

        Assert.Contains("-Xms128m -Xmx512m -classpath ", output);
        Assert.Contains("atview.jar com.elsazo.apps.atview.ATView", output);
        // Expected order: the folder's bin, then jre\bin with a backslash, then the inherited
        // entry, then a newline.
        Assert.Contains("path=" + folder + "/bin;" + folder + "/jre\\bin;/opt/other java/bin\n", output);
    }

    [Fact]
    public void PrintsTheReasonWhenTheRuntimeIsMissing()
    {
        var (_, output) = Run(withRuntime: false);

        // Even with no runtime, Run still requires exit code 0.
        Assert.Contains("javaw.exe", output);
    }
}
