/*
 * Main menu controller that passes menu actions to shared services and keeps the Facebook login
 * button in step with the login state. Start scrolls the carousel to the last machine played and
 * sets the button. OnEnable subscribes to Facebook login and logout and to scene-load events, and
 * OnDisable removes the same handlers. Selecting a menu item loads its scene, and the settings and
 * login actions open their modals.
 */
using Lanretor.Util;
using Lanretor.Social;
using PocketArcade.Menu;
using UnityEngine;

public class GameMenu : BaseBehaviour
{
    public MenuScrollerController scrollController;
    public GameObject facebookLoginButton;

   
    void Start()
    {
        scrollController.ScrollToLastMachine();
        ToggleFBButton();
    }

    private void OnEnable()
    {
        FacebookManager.Instance.LoggedInWithReadPermissions += OnFacebookLogin;
        FacebookManager.Instance.LoggedOut += OnFacebookLogout;
        EventManager.Instance.AddListener<OnLoadSceneFinishEvent>(OnSceneLoaded);
    }

    private void OnDisable()
    {
        // Each removal mirrors a subscription in OnEnable, so a disabled menu gets no more login,
        // logout or scene-load callbacks.
        FacebookManager.Instance.LoggedInWithReadPermissions -= OnFacebookLogin;
        FacebookManager.Instance.LoggedOut -= OnFacebookLogout;
        EventManager.Instance.RemoveListener<OnLoadSceneFinishEvent>(OnSceneLoaded);
    }

    private void OnSceneLoaded(OnLoadSceneFinishEvent ev)
    {
    }

    public void OnScroll()
    {
        Grid.soundManager.PlaySFX("common_scroll", 1f);
    }

    public void OnSelectMenuItem(MenuItem menuItem)
    {
        Grid.gameManager.LoadScene(menuItem.gameSceneKey);
    }

    public void OpenSettings()
    {
        Grid.modalManager.ShowModal(ModalGroupType.Settings);
    }

    public void OpenFacebookLogin()
    {
        Grid.modalManager.ShowModal(ModalGroupType.FacebookLogin);
    }

    private void OnFacebookLogin(FacebookManager facebookManager, Facebook.Unity.IResult result)
    {
        ToggleFBButton();
    }

    private void OnFacebookLogout(FacebookManager facebookManager)
    {
        ToggleFBButton();
    }

    /// <summary>
    /// The login button shows only while the player is not logged in to Facebook.
    /// </summary>
    private void ToggleFBButton()
    {
        facebookLoginButton.SetActive(!FacebookManager.Instance.IsLoggedIn);
    }
}
