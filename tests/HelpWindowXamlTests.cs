using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class HelpWindowXamlTests
{
    // The connection switch of a generated HelpWindow.g.cs, #line lines and white space aside.
    static string ConnectSwitch(string file)
    {
        string code = File.ReadAllText(file);
        int start = code.IndexOf("switch (connectionId)");
        int end = code.IndexOf("this._contentLoaded = true;", start);
        return Regex.Replace(Regex.Replace(code.Substring(start, end - start), @"#line[^\n]*", ""), @"\s+", "");
    }

    [Fact]
    public void MarkupCompilerMakesTheConnectionsOfTheCommittedHelpWindowCode()
    {
        // The build writes the markup compiler's own copy under obj/ (run the README's build first).
        string generated = Path.Combine(Repo.Src, "obj", "Debug", "net48", "HelpWindow.g.cs");
        Assert.Equal(ConnectSwitch(Path.Combine(Repo.Src, "HelpWindow.g.cs")), ConnectSwitch(generated));
    }

    [Fact]
    public void EveryRuleTextPointsAtSpotsAndEverySpotGroupHasAText()
    {
        string xaml = Repo.Read("HelpWindow.xaml");
        string[] tags = Regex.Matches(xaml, @"<local:RuleTextBlock\b[^>]*>").Select(m => Regex.Match(m.Value, @"\bTag=""(\d+)""").Groups[1].Value).ToArray();
        string[] groups = Regex.Matches(xaml, @"x:Name=""Spot(\d+)""").Select(m => m.Groups[1].Value).ToArray();
        Assert.DoesNotContain("", tags);
        Assert.Equal(groups.OrderBy(g => g), tags.Distinct().OrderBy(t => t));
    }
}
