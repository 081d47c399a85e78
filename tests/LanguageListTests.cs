/*
 * Checks that the language list, built from the current working directory, turns each folder named
 * after a culture into an entry with that culture's native name and skips other folders.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using BlackBoxWPF;
using Xunit;

public class LanguageListTests
{
    [Fact]
    public void ListsCultureFoldersOfWorkingDirectoryAndSkipsOthers()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        foreach (string name in new[] { "en", "ru", "not a culture" })
            Directory.CreateDirectory(Path.Combine(dir, name));
        string cwd = Directory.GetCurrentDirectory();
        // The list reads the current directory, so the test switches into a temporary folder and
        // restores it in finally.
        Directory.SetCurrentDirectory(dir);
        try
        {
            var found = new LanguageList().Select(l => (l.CodeName, l.NativeName)).OrderBy(l => l.CodeName);
            Assert.Equal(new[] { "en", "ru" }.Select(c => (c, CultureInfo.GetCultureInfo(c).NativeName)), found);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }
    }
}
