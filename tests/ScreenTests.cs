/*
 * Tests the menu screens. Each scene is built under EngineHost, serialized fields are wired by
 * name through Set, and buttons are driven with Click. Visibility follows GUIStateModel: setting a
 * state shows the matching view and buttons move the state on, so most checks pair a state with
 * which objects are active. Settings covers sensitivity, tab switching and logout. The first-run
 * theory covers the new-or-returning prompt. The last test covers spectating and the stall shop's
 * sub-views, cart total and payment links. PersistentData is read and written directly to set up
 * and check what is saved.
 */
using System.Collections.Generic;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VivoxUnity;
using Xunit;

public class ScreenTests
{
    public ScreenTests() => EngineHost.Reset();

    private static T Make<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    private static Button Btn(string name) => Make<Button>(name);

    /// <summary>
    /// GameObject.Find returns only active objects, so a button must be visible to be clicked this
    /// way.
    /// </summary>
    private static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

    private static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    /// <summary>
    /// Takes field-name and value pairs in turn. An odd-length list runs past its end on the last
    /// value.
    /// </summary>
    private static void Set(Object target, params object[] f)
    {
        for (int i = 0; i < f.Length; i += 2) EngineHost.Set(target, (string)f[i], f[i + 1]);
    }

    /// <summary>
    /// Runs the builder as scene "Game" and advances one frame, so components start before the test
    /// acts.
    /// </summary>
    private static void Load(System.Action build)
    {
        EngineHost.AddScene("Game", build);
        SceneManager.LoadScene("Game");
        EngineHost.Frame();
    }

    private SettingsUIView view;
    private PlayerControls controls;
    private Button[] b;
    private GameObject[] menus;

    private void Settings()
    {
        Slider slider = null;
        Load(() =>
        {
            controls = Make<PlayerControls>("Player");
            view = Make<SettingsUIView>("Settings");
            // The view starts inactive; entering the SettingUI state is what shows it.
            view.gameObject.SetActive(false);
            b = new[] { Btn("General"), Btn("AccountTab"), Btn("Close"), Btn("Cancel") };
            foreach (Button tab in b) tab.gameObject.AddComponent<Image>();
            menus = new[] { new GameObject("GeneralMenu"), new GameObject("AccountMenu") };
            Set(view, "playerControls", controls, "mouseSensitivitySlider", slider = Make<Slider>("Slider"),
                "sensitivityValue", Make<TMP_Text>("Value"), "generalSettingsButton", b[0],
                "accountSettingsButton", b[1], "closeButton", b[2], "cancelButton", b[3],
                "generalSettingsMenu", menus[0], "accountSettingsMenu", menus[1]);
            Set(Make<SettingsUIController>("SettingsController"), "view", view);
            Make<NetworkManager>("NetworkManager");
            Make<ChatServerManager>("Chat");
            Set(Make<AccountSettings>("Account"), "nameText", Make<TMP_Text>("Name"),
                "emailText", Make<TMP_Text>("Email"), "logoutButton", Btn("Logout"));
        });
        GUIStateModel.SetGUIState(GUIState.SettingUI);
        float saved = PersistentData.CameraSensitivity;
        // On opening, the slider and the look sensitivity both take the saved value.
        Assert.Equal((saved, saved, true), (slider.value, controls.LookSensitivity, view.gameObject.activeSelf));
        EngineHost.Frame();
        // Moving the slider after a frame changes the live sensitivity, but the saved value only
        // changes on Close.
        slider.value = 0.5f;
    }

    [Fact]
    public void SettingsSaveSensitivityOnCloseSwitchTabsAndLogoutSignsOut()
    {
        PersistentData.PlayerNickName = "Ann";
        PersistentData.PlayerEmail = "ann@mail";
        PersistentData.PlayerPassword = "pw";
        PersistentData.CameraSensitivity = 0.2f;
        Settings();
        // The value label shows two decimals, so 0.5 reads "0.50".
        Assert.Equal((0.5f, "0.50"), (controls.LookSensitivity, Text("Value")));
        // Clicking a tab enables only its own image and shows only its own menu. The account tab
        // goes first, so the general tab has to restore itself from a changed state.
        foreach (int t in new[] { 1, 0 })
        {
            b[t].onClick.Invoke();
            for (int i = 0; i < 2; i++) Assert.Equal((i == t, i == t), (b[i].GetComponent<Image>().enabled, menus[i].activeSelf));
        }
        Click("Close");
        // Close saves 0.5, returns to touch controls and hides the view.
        Assert.Equal((0.5f, GUIState.TouchControls, false), (PersistentData.CameraSensitivity, GUIStateModel.State, view.gameObject.activeSelf));

        // A running client, a voice login and a signed-in flag are set up so logout has all three
        // to undo.
        NetworkManager.Singleton.StartClient();
        VivoxVoiceManager.Instance.Login("Ann");
        SupabaseLoginSystem.Instance.IsSignedIn = true;
        EngineHost.Frame();
        Assert.Equal(("Ann", "ann@mail", LoginState.LoggedIn), (Text("Name"), Text("Email"), VivoxVoiceManager.Instance.LoginState));
        Click("Logout");
        EngineHost.Frame();
        // Logout clears the saved email and password, so their concatenation is empty. It also
        // signs out, stops networking and voice, loads "LoginMenu" and sets the sign-in state.
        Assert.Equal(("", false, false, LoginState.LoggedOut, "LoginMenu", GUIState.SignInMenu),
            (PersistentData.PlayerEmail + PersistentData.PlayerPassword, SupabaseLoginSystem.Instance.IsSignedIn,
            NetworkManager.Singleton.IsListening, VivoxVoiceManager.Instance.LoginState,
            SceneManager.GetActiveScene().name, GUIStateModel.State));
    }

    [Fact]
    public void CancelLeavesSettingsWithoutSaving()
    {
        Settings();
        Click("Cancel");
        // Cancel keeps the default of 1 because the slider's 0.5 was never saved.
        Assert.Equal((1f, GUIState.TouchControls, false), (PersistentData.CameraSensitivity, GUIStateModel.State, view.gameObject.activeSelf));
    }

    [Theory]
    [InlineData(false, null, GUIState.SignInMenu)]
    [InlineData(true, "New", GUIState.SignUpMenu)]
    [InlineData(true, "Returning", GUIState.SignInMenu)]
    public void FirstRunAsksOnceWhetherThePlayerIsNew(bool first, string pressed, GUIState next)
    {
        PersistentData.IsPlayerFirstTimePlaying = first;
        PlayerRecordUIView record = null;
        Load(() => Set(record = Make<PlayerRecordUIView>("Record"),
            "newPlayerButton", Btn("New"), "returningPlayerButton", Btn("Returning")));
        GUIStateModel.SetGUIState(GUIState.TouchControls);
        // For a returning player, Init goes straight to sign-in. On a first run, the state stays
        // at touch controls until a button is chosen, and either choice clears the first-run flag.
        record.Init();
        if (pressed != null)
        {
            Assert.Equal((GUIState.TouchControls, true), (GUIStateModel.State, PersistentData.IsPlayerFirstTimePlaying));
            Click(pressed);
        }
        Assert.Equal((next, false), (GUIStateModel.State, PersistentData.IsPlayerFirstTimePlaying));
    }

    [Fact]
    public void SpectateStopsAndStallShopBrowsesTotalsTheCartAndOpensPaymentLinks()
    {
        SpectateUIView spectate = null;
        ProductUI product = null;
        var subs = new List<StallSubView>();
        // Registers a sub-view with its type and a close button named after it. The registration
        // order List, Details, Checkout, Cart is the order Shown reports.
        StallSubView Sub(StallSubView s, SubUIViewType type = 0)
        {
            s.type = type;
            Set(s, "closeButton", Btn(s.name + "X"));
            subs.Add(s);
            return s;
        }
        bool[] Shown() => subs.ConvertAll(s => s.gameObject.activeSelf).ToArray();
        Load(() =>
        {
            spectate = Make<SpectateUIView>("Spectate");
            spectate.gameObject.SetActive(false);
            Set(spectate, "stopSpecateButton", Btn("Stop"));
            Set(Make<SpectateUIController>("SpectateController"), "view", spectate);
            Sub(Make<StallSubView>("List"));
            Set(Sub(Make<ProductDetailsPanel>("Details"), SubUIViewType.ProductDetails), "addToCartButton", Btn("DetailsAdd"),
                "titleText", Make<TMP_Text>("Title"), "detailsText", Make<TMP_Text>("About"));
            // The checkout cart holds 24.50 and 89.99, so its amount should read 114.49.
            var cart = new UserCart { products = { new ProductData { price = 24.50f }, new ProductData { price = 89.99f } } };
            Set(Sub(Make<CheckoutUI>("Checkout"), SubUIViewType.Checkout), "checkoutButton", Btn("Pay"), "userCart", cart,
                "amountText", Make<TMP_Text>("Amount"));
            // A second checkout with an empty cart, kept out of the stall's sub-views, must show
            // "0.00".
            Set(Make<CheckoutUI>("Empty"), "closeButton", Btn("EmptyX"), "checkoutButton", Btn("EmptyPay"),
                "userCart", new UserCart(), "amountText", Make<TMP_Text>("EmptyAmount"));
            Sub(Make<UserCartUI>("Cart"), SubUIViewType.UserCart);
            Set(Make<StallUIView>("Stall"), "subViews", subs);
            Set(product = Make<ProductUI>("Product"), "productButton", Btn("Pick"), "addToCartButton", Btn("Add"),
                "productNameText", Make<TMP_Text>("Name"));
        });
        int stops = 0;
        string selected = null;
        StopSpecateEvent.Instance.AddListener(() => stops++);
        ProductSelectedEvent.Instance.AddListener(n => selected = n);

        GUIStateModel.SetGUIState(GUIState.SpectateUI);
        EngineHost.Frame();
        Click("Stop");
        // Pressing stop raises the event once; the view stays shown until the state changes.
        Assert.Equal((1, true), (stops, spectate.gameObject.activeSelf));
        GUIStateModel.SetGUIState(GUIState.TouchControls);
        Assert.False(spectate.gameObject.activeSelf);

        product.SetItemName("Lamp");
        Click("Pick");
        Assert.Equal("Lamp", selected);
        Click("Add");
        Click("DetailsAdd");
        Click("Pay");
        // Adding from the product, adding from the details panel and paying each open one link,
        // three in all.
        Assert.Equal(3, EngineHost.OpenedUrls.Count);
        Assert.Equal(("114.49", "0.00"), (Text("Amount"), Text("EmptyAmount")));
        // Closing the checkout or the cart brings back the details panel; closing the details
        // panel goes back to the list.
        foreach (string close in new[] { "CheckoutX", "DetailsX", "CartX" })
        {
            Click(close);
            Assert.Equal(close == "DetailsX" ? new[] { true, false, false, false } : new[] { false, true, false, false }, Shown());
        }

        GUIStateModel.SetGUIState(GUIState.SpectateUI);
        // The shop's close handler returns from spectating to touch controls.
        Make<ShopPanel>("Shop").OnCloseButton();
        Assert.Equal(GUIState.TouchControls, GUIStateModel.State);
        var lamp = new ProductData { title = "Lamp", details = "Brass" };
        ((ProductDetailsPanel)subs[1]).Init(new StallData { productsData = { new() { key = "lamp", data = lamp } } }.GetProductData("lamp"));
        Assert.Equal(("Lamp", "Brass", true), (Text("Title"), Text("About"), subs[1].gameObject.activeSelf));
    }
}
