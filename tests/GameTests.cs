/*
 * Runs Example.dll with dotnet in a new temporary working directory for each test, writes a whole
 * command script to its standard input and checks the printed [game] and [shop] lines and ad
 * messages. xUnit makes a new instance for each test, so a run finds no PlayerPrefs.txt unless the
 * test wrote one or ran the game earlier in the same directory. The helpers rebuild expected shop
 * lines or read the angle and count back out of a game line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Runs the example as a user does: a process in a working directory of its own, with commands on
/// its standard input, reading what it prints. RANDOM_SEED 1 requests no interstitial at start, 2 does.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Made per test instance, so saved state never leaks between tests.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory().FullName;

    string Run(string commands, string seed = "1")
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["RANDOM_SEED"] = seed;
        using Process process = Process.Start(start);
        process.StandardInput.Write(commands);
        // Closing input ends the game's read loop even without quit, so ReadToEnd below returns.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return output;
    }

    static string[] Lines(string output, string panel)
    {
        return output.Split('\n').Where(l => l.StartsWith(panel)).ToArray();
    }

    static string[] Lists(int unlocked)
    {
        // Lists(10) gives, for each list L, sixteen names: partL-01 to partL-10, then six Lock.
        return Enumerable.Range(1, 3).Select(l => "[shop] list " + l + ", width 6400: "
            + string.Join(" ", Enumerable.Range(1, 16).Select(n => n <= unlocked ? "part" + l + "-" + n.ToString("00") : "Lock"))).ToArray();
    }

    static int Angle(string line)
    {
        // From "[game] parts: - - - | angle: 123 | count: 4" this takes the text after "angle: "
        // up to the next space, giving 123.
        return int.Parse(line.Split("angle: ")[1].Split(' ')[0]);
    }

    static int Count(string line)
    {
        return int.Parse(line.Split("count: ")[1]);
    }

    [Fact]
    public void StartShowsTheBannerLoadsTheAdsAndLocksAllButTheFirstTen()
    {
        string output = Run("shop\n", "2");
        Assert.Contains("Banner shown", output);
        Assert.Contains("HandleInterstitialLoaded event received", output);
        Assert.Contains("HandleRewardBasedVideoLoaded event received", output);
        Assert.Equal(Lists(10), Lines(output, "[shop]"));
    }

    [Fact]
    public void ShopHidesTheGameAndShowsALoadedInterstitial()
    {
        string output = Run("shop\n", "2");
        // Only the startup line; after the shop command the game prints shop lines instead.
        Assert.Single(Lines(output, "[game]"));
        Assert.Contains("HandleInterstitialOpened event received", output.Split("[game]")[1]);
        Assert.Equal(3, Lines(output, "[shop]").Length);
    }

    [Fact]
    public void ShopSaysSoWhenNoInterstitialIsLoaded()
    {
        string output = Run("shop\n", "1");
        Assert.Contains("Interstitial is not ready yet", output);
        Assert.DoesNotContain("HandleInterstitialOpened", output);
    }

    [Fact]
    public void PlayReturnsToTheGameWithTheSpinStopped()
    {
        // Lines are start, after swipe, after play and after wait, so equal angles in the last two
        // mean play came back with speed zero.
        string[] game = Lines(Run("swipe 40\nshop\nplay\nwait 1\n"), "[game]");
        Assert.Equal(4, game.Length);
        Assert.Equal(Angle(game[2]), Angle(game[3]));
    }

    [Fact]
    public void UnlockedItemsDressEachPartOfTheFigure()
    {
        string output = Run("shop\nitem 1 1\nshop\nitem 2 5\nshop\nitem 3 10\n");
        Assert.StartsWith("[game] parts: part1-01 part2-05 part3-10 |", Lines(output, "[game]").Last());
    }

    [Fact]
    public void LockedItemPlaysTheVideoAndUnlocksFiveMoreWithoutGrowingTheLists()
    {
        // Indices 0 to 2 are the first shop listing, 3 to 5 follow item 2 11 and 6 to 8 follow
        // item 2 16; each listing still has sixteen entries per list.
        string[] shop = Lines(Run("shop\nitem 2 11\nitem 2 16\n"), "[shop]");
        Assert.Equal(Lists(15), shop[3..6]);
        Assert.Equal(Lists(16), shop[6..9]);
    }

    [Fact]
    public void UnlocksAreKeptForTheNextStart()
    {
        // Same directory for both runs, so the second reads what the first saved.
        Run("shop\nitem 1 11\nquit\n");
        Assert.Equal(Lists(15), Lines(Run("shop\n"), "[shop]"));
    }

    [Fact]
    public void StoredCountOfZeroStartsWithTen()
    {
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "LIMIT=0\n");
        Assert.Equal(Lists(10), Lines(Run("shop\n"), "[shop]"));
    }

    [Fact]
    public void SwipeSpinsTheFigureAndCountsTurnsUntilItStops()
    {
        // Lines are start, swipe, wait 2, wait 10 and wait 1; the last two being equal shows the
        // spin stopped within twelve seconds.
        string[] game = Lines(Run("swipe 40\nwait 2\nwait 10\nwait 1\n"), "[game]");
        Assert.True(Count(game[2]) > 0);
        Assert.Equal(Angle(game[3]), Angle(game[4]));
        Assert.Equal(Count(game[3]), Count(game[4]));
    }

    [Fact]
    public void SwipeAfterAStopStartsPlayAgain()
    {
        // Index 2 is after the first stop and index 4 after the second swipe, so a higher count
        // there means turning resumed.
        string[] game = Lines(Run("swipe 40\nwait 10\nswipe 40\nwait 1\n"), "[game]");
        Assert.True(Count(game[4]) > Count(game[2]));
    }
}
