/*
 * Checks the level data types read from JSON: GameLevelData built from a Level, its weighted
 * character list, and the Comb and Pinyin lookups. MakeLevel gives a small level whose grid and
 * unlock rows are listed top row first. extra is appended before the closing brace to add fields.
 */
using Newtonsoft.Json.Linq;
using Xunit;

public class LevelDataTests
{
    static Level MakeLevel(string extra = "")
    {
        return new Level(JObject.Parse(@"{""target"":""林"",""score"":2,""candidate"":6,""width"":4,""height"":6,""chars"":""木"",
            ""grids"":[""木00000"",""000000"",""000000"",""000000"",""000000"",""000000"",""000000"",""000000"",""*0日000""],
            ""unlock"":[""100000"",""000000"",""000000"",""000000"",""000000"",""000000"",""000000"",""000000"",""002000""]" + extra + "}"));
    }

    [Fact]
    public void LevelRowsAreReversedSoRowZeroIsTheBottom()
    {
        var data = new GameLevelData(MakeLevel());
        // The last JSON row "*0日000" becomes row 0, and '0' cells become '\0'.
        Assert.Equal('*', data.grids[0, 0]);
        Assert.Equal('日', data.grids[2, 0]);
        Assert.Equal('木', data.grids[0, 8]);
        Assert.Equal('\0', data.grids[1, 0]);
        // In the unlock rows '1' reads true, while the '2' in the last row reads false.
        Assert.True(data.unlockGrids[0, 8]);
        Assert.False(data.unlockGrids[2, 0]);
        Assert.Equal(4, data.width);
        Assert.Equal(6, data.height);
    }

    [Fact]
    public void CharWeightsRepeatPerStartedUnit()
    {
        var data = new GameLevelData(MakeLevel());
        data.chars = new[] {
            new GameLevelDataChar { _char = "木", weight = 2.5f },
            new GameLevelDataChar { _char = "日", weight = 2 },
            new GameLevelDataChar { _char = "月", weight = 0 } };
        // Each weight is rounded up to whole copies: 2.5 gives three 木, 2 gives two 日, and 0 gives
        // none.
        Assert.Equal(new[] { "木", "木", "木", "日", "日" }, data.getLevelCharArray().ToArray());
    }

    [Fact]
    public void CombAndPinyinLookups()
    {
        var comb = new Comb(@"{""林"":[""木木""],""森"":[""0木0;木木木"",""木;林""]}");
        Assert.Equal("森", comb.GetCombResult("木;林"));
        // Only whole listed patterns match, so "木木木" (not a listed pattern) finds nothing. The
        // indexer gives null for a result with no patterns.
        Assert.Null(comb.GetCombResult("木木木"));
        Assert.Equal(new[] { "0木0;木木木", "木;林" }, comb["森"]);
        Assert.Null(comb["日"]);
        var pinyin = new Pinyin(@"{""木"":[""mù""],""乐"":[""lè"",""yuè""]}");
        string[] readings;
        Assert.True(pinyin.TryGetValue("乐", out readings));
        Assert.Equal(new[] { "lè", "yuè" }, readings);
        Assert.False(pinyin.TryGetValue("日", out readings));
    }
}
