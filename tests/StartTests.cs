/*
 * Runs the sample session from the README against the console program and checks the printed
 * screen lines. The session is the indented block after the phrase about species 0; its lines are
 * trimmed and fed to Program.Main as standard input. Standard output is captured, and the real
 * console streams are put back in a finally block so a throwing Main cannot leave later tests
 * redirected.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The start as the README gives it: its sample session played through the example.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void ReadmeSession_StartsANewGame_AndTheColonyForages()
    {
        string readme = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "README.md"));
        // Takes the run of four-space-indented lines that follows the phrase and a blank line.
        string session = Regex.Match(readme, @"starts a new game of species 0:\n\n((?:    .*\n)+)").Groups[1].Value;
        string commands = string.Join("\n", session.Split('\n').Select(l => l.Trim()));
        TextReader stdin = Console.In;
        TextWriter stdout = Console.Out;
        var output = new StringWriter();
        Console.SetIn(new StringReader(commands));
        Console.SetOut(output);
        try { Program.Main(); }
        finally { Console.SetIn(stdin); Console.SetOut(stdout); }

        string text = output.ToString();
        Assert.Contains("NewGameButton: Start colony", text);
        Assert.Contains("-- scene 1", text);
        Assert.Contains("Queens_Text: 1 queen", text);
        Assert.Contains("Scouts_Text: 8 scout bees", text);
        // int.Parse throws if no food line was printed; the full output is passed as the failure
        // message.
        Assert.True(int.Parse(Regex.Match(text, @"Food_Text: (\d+) food resources").Groups[1].Value) > 0, text);
        NoErrors();
    }
}
