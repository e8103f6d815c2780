/*
 * Boots a fresh session and checks the persistent root the other tests rely on: a Managers object
 * kept in the DontDestroyOnLoad scene, its AccountManager exposed through Grid, a zero-coin
 * profile, and a single surviving Managers after the menu scene loads again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootBuildsTheRootSceneWithItsManagersAndANewProfile()
    {
        Session.StartNew(false);

        Assert.NotNull(Managers.Instance);
        Assert.Equal("DontDestroyOnLoad", Managers.Instance.gameObject.scene.name);
        Assert.Same(Managers.Instance.GetComponent<AccountManager>(), Grid.account);
        Assert.NotNull(Grid.cloudSyncManager);
        Assert.True(Grid.account.IsInitialized);
        Assert.Equal(0, Session.Data.Coins);
        // Player.Execute("show") returns a text dump of scene and profile state, which is searched
        // by substring.
        string shown = Player.Execute("show");
        Assert.Contains("scene: _MainMenu", shown);
        Assert.Contains("coins: 0", shown);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void ASecondManagersCopyDestroysItselfWhenTheMenuLoadsAgain()
    {
        Session.StartNew();
        Managers first = Managers.Instance;

        // Reloading the menu brings a second Managers copy; the checks below expect only the first
        // instance to remain.
        Grid.gameManager.LoadMenu();
        Player.Wait(0.2f);

        Assert.Same(first, Managers.Instance);
        Assert.Single(Object.FindObjectsOfType<Managers>());
        Assert.Single(Object.FindObjectsOfType<AccountManager>());
        Assert.Equal("_MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
