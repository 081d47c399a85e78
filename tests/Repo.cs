/*
 * Finds the src folder by walking up from the test binaries until a folder holds
 * src/BlackBoxWPF.csproj, and reads files relative to it.
 */
using System;
using System.IO;

// Finds the checkout's src/ folder from the test's output folder.
static class Repo
{
    public static readonly string Src = Find(AppContext.BaseDirectory);

    static string Find(string dir)
    {
        while (!File.Exists(Path.Combine(dir, "src", "BlackBoxWPF.csproj")))
            dir = Path.GetDirectoryName(dir) ?? throw new DirectoryNotFoundException("src/BlackBoxWPF.csproj");
        return Path.Combine(dir, "src");
    }

    public static string Read(string file) => File.ReadAllText(Path.Combine(Src, file));
}
