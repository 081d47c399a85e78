/*
 * Checks the string tables of the built en and ru satellite assemblies against the resource keys
 * the program names. Keys are gathered from GetString calls, from LocalizationProvider ID
 * attributes in the help markup, and from the key pairs passed to GetCorrectNumString. For each
 * pair, the first key holds '|'-separated numeric thresholds and the second holds the same number
 * of texts.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

// Reads the satellites the build writes (run the README's build first), under the name the code asks for.
public class LocalizationResourceTests
{
    static readonly string[] Languages = { "en", "ru" };

    static Dictionary<string, string> Strings(string lang)
    {
        // The manifest stream name is the base resource name plus the culture, so each satellite
        // is read under its own language.
        Assembly satellite = Assembly.LoadFile(Path.Combine(Repo.Src, "bin", "Debug", "net48", lang, "BlackBoxWPF.resources.dll"));
        using ResourceReader reader = new ResourceReader(satellite.GetManifestResourceStream("BlackBoxWPF.LocalizationResource." + lang + ".resources"));
        return reader.Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => (string)e.Value);
    }

    static string Code => Repo.Read("BlackBoxWindow.cs") + Repo.Read("HelpWindow.xaml.cs");

    /// <summary>
    /// Each match yields a thresholds key and a texts key, and Distinct drops repeated calls.
    /// </summary>
    static IEnumerable<(string points, string text)> NumStringPairs() =>
        Regex.Matches(Code, @"GetCorrectNumString\([^,]+,\s*""(\w+)"",\s*""(\w+)""\)").Select(m => (m.Groups[1].Value, m.Groups[2].Value)).Distinct();

    static IEnumerable<string> KeysInCode() =>
        Regex.Matches(Code, @"GetString\(""(\w+)""").Select(m => m.Groups[1].Value)
            .Concat(Regex.Matches(Repo.Read("HelpWindow.xaml"), @"LocalizationProvider\.\w+ID=""(\w+)""").Select(m => m.Groups[1].Value))
            .Concat(NumStringPairs().SelectMany(p => new[] { p.points, p.text }));

    [Fact]
    public void EveryKeyTheCodeReadsIsInBothLanguages()
    {
        // Without this guard, a pattern matching nothing would let the key check pass with no
        // keys.
        Assert.NotEmpty(NumStringPairs());
        foreach (string lang in Languages)
        {
            Dictionary<string, string> strings = Strings(lang);
            Assert.All(KeysInCode(), key => Assert.True(strings.ContainsKey(key), lang + " lacks " + key));
        }
    }

    [Fact]
    public void NumberStringsHaveAsManyRisingThresholdsAsTextsUpToTheLargestBoard()
    {
        // A level count reaches size x size on the largest board the help window's slider allows.
        int maxSize = int.Parse(Regex.Match(Repo.Read("HelpWindow.xaml"), @"x:Name=""FieldSizeSlider""[^>]*Maximum=""(\d+)""").Groups[1].Value);
        foreach (string lang in Languages)
        {
            Dictionary<string, string> strings = Strings(lang);
            foreach ((string points, string text) in NumStringPairs())
            {
                // For example, thresholds "1|2|5" need exactly three texts and must strictly rise,
                // and with a slider maximum of 10 the last threshold must exceed 100.
                int[] thresholds = strings[points].Split('|').Select(int.Parse).ToArray();
                Assert.Equal(thresholds.Length, strings[text].Split('|').Length);
                Assert.True(thresholds.Zip(thresholds.Skip(1)).All(t => t.First < t.Second), lang + " " + points + " must rise");
                Assert.True(thresholds.Last() > maxSize * maxSize, lang + " " + points + " must cover " + maxSize * maxSize + " levels");
            }
        }
    }
}
