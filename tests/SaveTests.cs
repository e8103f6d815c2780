/*
 * Checks that the player's save file is written when the session pauses or quits, and that
 * QuietSave writes only after a change. Also checks that a zero-byte save loads as a new profile.
 */
using System.IO;
using Xunit;

public class SaveTests
{
    [Theory]
    [InlineData("pause")]
    [InlineData("quit")]
    public void ThePlayersDataIsSavedWhenTheSessionEndsAndLoadedOnTheNextStart(string command)
    {
        Session.StartNew();
        Session.Data.Coins = 42;
        Session.Data.IsMusicEnabled = true;

        // Either command must write the file, and the restart must read back these values plus a
        // set last-active time.
        Player.Execute(command);

        Assert.True(File.Exists(Session.SaveFile));
        Session.Restart();
        Assert.Equal(42, Session.Data.Coins);
        Assert.True(Session.Data.IsMusicEnabled);
        Assert.NotEqual(System.DateTime.MinValue, Session.Data.LastActiveSessionTime);
    }

    [Fact]
    public void QuietSaveWritesOnlyChangedData()
    {
        Session.StartNew();
        // The first QuietSave settles state. Once the file is deleted, an unchanged QuietSave must
        // write nothing, while a coin change writes again.
        AccountManager.Instance.QuietSave();
        File.Delete(Session.SaveFile);
        AccountManager.Instance.QuietSave();
        Assert.False(File.Exists(Session.SaveFile));

        Session.Data.Coins = 7;
        AccountManager.Instance.QuietSave();

        Session.Restart();
        Assert.Equal(7, Session.Data.Coins);
    }

    [Fact]
    public void AnEmptySaveFileGivesANewProfile()
    {
        Session.StartNew(false);
        Directory.CreateDirectory(Path.GetDirectoryName(Session.SaveFile));
        // A zero-byte save must load as a fresh profile with 0 coins, not fail.
        File.WriteAllBytes(Session.SaveFile, new byte[0]);

        Session.Restart();

        Assert.NotNull(Session.Data);
        Assert.Equal(0, Session.Data.Coins);
    }
}
