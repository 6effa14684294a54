/*
 * Starts the Main scene once and checks, by printed text, the tab labels in order, the first
 * poster titles, a Quit entry indented four spaces, and that no error is printed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Start: the Main scene against the stub content server (LoadMovieData, TabInfoUtil, SelectMovieUIMgr).
public class StartTests
{
    /// <summary>
    /// Collects every quoted value printed after the whole word name, in output order.
    /// </summary>
    static string[] Texts(string output, string name)
    {
        return Regex.Matches(output, "\\b" + name + " \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void MainShowsTabsFirstPostersAndQuit()
    {
        string output = new AppRun().Run("Main", "show");

        Assert.Equal(new[] { "推荐", "全景", "剧集", "直播", "热播", "预告" }, Texts(output, "Label"));
        Assert.Equal(new[] { "冰岛极光之夜", "海岛潜水专题", "星空音乐节现场", "暑期会员特惠", "山河故梦", "奇妙旅行团" }, Texts(output, "Title"));
        Assert.Matches("\n {4}Quit\r?\n", output);
        Assert.DoesNotContain("error", output);
    }
}
