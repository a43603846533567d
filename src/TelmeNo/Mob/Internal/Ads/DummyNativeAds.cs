/*
 * Simulates the native ad backend inside the Unity player by drawing its own overlay UI and
 * raising the same AdsEvents the Android proxy raises. A single persistent instance comes from
 * GetInstance. Init must supply the ad slots before any load or show call, because those paths
 * read _adSlots. Loads are coroutines that wait one second, then report success or a fake failure.
 * Shows open a shared popup whose buttons stand in for the user finishing or abandoning the ad and
 * raise the closing events. The canvas is added in Start; the popup, banner and event system are
 * built on first use and reused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TelmeNo.Mob.Internal.Ads
{
    public class DummyNativeAds : MonoBehaviour, INativeAds
    {
        /// <summary>
        /// Unity's overloaded == treats a destroyed object as null, so after destruction
        /// GetInstance builds a fresh instance.
        /// </summary>
        private static DummyNativeAds s_instance;
        private AdSlots _adSlots;
        private string _providerName;

        /// <summary>
        /// Which popup kind was last shown; the button handlers read it to decide which event, if
        /// any, to raise.
        /// </summary>
        private PopupAd _showingPopupAd;
        /// <summary>
        /// The ad id passed to ShowRewardedVideoAd, kept until the success or failure button
        /// reports on it, then cleared to null.
        /// </summary>
        private string _showingRewardAdId;
        
        /// <summary>
        /// Built once by CreatePopupAd and hidden rather than destroyed on close, so the button
        /// references below stay valid across shows.
        /// </summary>
        private GameObject _popupAdPanel;
        private Text _popupMessage;
        private GameObject _okButton;
        private GameObject _successButton;
        private GameObject _failureButton;
        private GameObject _bannerPanel;

        /// <summary>
        /// One WaitForSeconds is shared by every load coroutine. It holds only the delay, so
        /// concurrent loads can reuse it, and no new object is allocated per load.
        /// </summary>
        private readonly WaitForSeconds _loadWait = new WaitForSeconds(LOAD_DELAY);
        private const float LOAD_DELAY = 1f;

        /// <summary>
        /// Creates the host GameObject on the first call and keeps it across scene loads; later
        /// calls return the same component. The canvas itself is added in Start, not here.
        /// </summary>
        public static DummyNativeAds GetInstance()
        {
            if (s_instance == null)
            {
                var go = new GameObject(nameof(DummyNativeAds));
                s_instance = go.AddComponent<DummyNativeAds>();
                DontDestroyOnLoad(go);
            }

            return s_instance;
        }

        /// <summary>
        /// Must run before any load or show, since every event those raise takes its id from
        /// adSlots or needs _adSlots to exist.
        /// </summary>
        public void Init(AdSlots adSlots)
        {
            _adSlots = adSlots;
            _providerName = "Dummy-" + adSlots.Provider;
        }

        public string GetProviderName()
        {
            return _providerName;
        }

        public bool ShouldEnableAutoLoad()
        {
            return true;
        }

        /// <summary>
        /// Returns at once; about one second later a loaded or failed-to-load event carrying this
        /// adId arrives.
        /// </summary>
        public void LoadRewardedVideoAd(string adId)
        {
            StartCoroutine(FakeLoadRewardedVideo(adId));
        }

        /// <summary>
        /// The adId is stored so the popup's success or failure button can report against it. No
        /// shown event is raised for rewarded video.
        /// </summary>
        public void ShowRewardedVideoAd(string adId)
        {
            FakeShowingPopupAd(PopupAd.RewardedVideo);
            _showingRewardAdId = adId;
        }

        /// <summary>
        /// The adId argument is not passed on; the coroutine reports with the interstitial id from
        /// Init.
        /// </summary>
        public void LoadInterstitialAd(string adId)
        {
            StartCoroutine(FakeLoadInterstitial());
        }
        
        /// <summary>
        /// The shown event is raised at once, while the popup is on screen; the closed event waits
        /// for the OK button.
        /// </summary>
        public void ShowInterstitialAd()
        {
            FakeShowingPopupAd(PopupAd.Interstitial);
            AdsEvents.RaiseInterstitialShownEvent(_adSlots.InterstitialAdId);
        }

        /// <summary>
        /// As with interstitials, the load events carry the fullscreen video id from Init, not
        /// adId.
        /// </summary>
        public void LoadFullscreenVideoAd(string adId)
        {
            StartCoroutine(FakeLoadFullscreenVideo());
        }

        /// <summary>
        /// Nothing is raised until the OK button is pressed, which then raises the fullscreen
        /// closed event.
        /// </summary>
        public void ShowFullscreenVideoAd()
        {
            FakeShowingPopupAd(PopupAd.FullscreenVideo);
        }

        /// <summary>
        /// A single banner object is reused, so a second call moves and resizes it instead of
        /// adding another. The shown event uses the banner id from Init.
        /// </summary>
        public void DisplayBannerAd(string adId, BannerAdPosition adPosition)
        {
            if (_bannerPanel == null)
                _bannerPanel = CreateBanner();
            
            // GetBannerSize is treated as screen pixels and converted to canvas units. The canvas
            // scaler matches width, so the canvas is 720 wide and Screen.height * scale high.
            // Example: with a 1440 by 2560 screen, scale is 720/1440 = 0.5 and the banner becomes
            // 320 by 50.
            Vector2 size = GetBannerSize();
            Vector2 canvasSize = GetCanvasSize();
            float scale = canvasSize.x / Screen.width;
            Vector2 sizeDelta = size * scale;
            canvasSize.y = Screen.height * scale;

            var rectTransform = _bannerPanel.GetComponent<RectTransform>();
            // The banner is anchored at the centre. In that example y = 640 - 25 = 615 puts its
            // top edge on the top of the 1280-high canvas, and Bottom mirrors it to -615.
            Vector2 pos = new Vector2(0f, canvasSize.y * 0.5f - sizeDelta.y * 0.5f);
            if (adPosition == BannerAdPosition.Bottom)
                pos.y *= -1;

            rectTransform.anchoredPosition = pos;
            rectTransform.sizeDelta = sizeDelta;

            _bannerPanel.SetActive(true);
            AdsEvents.RaiseBannerShownEvent(_adSlots.BannerAdId);
        }

        /// <summary>
        /// Only hides the banner and raises no event; a later DisplayBannerAd shows the same object
        /// again.
        /// </summary>
        public void RemoveBannerAd()
        {
            if (_bannerPanel != null)
            {
                _bannerPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Completion is reported when OK is pressed, as a splash completed event; this path never
        /// raises a splash failure.
        /// </summary>
        public void ShowSplashAd(string adId)
        {
            FakeShowingPopupAd(PopupAd.Splash);
        }
        
        /// <summary>
        /// Random.Range with int bounds excludes the upper one, so it yields 0 to 19 and only 10
        /// fails. That makes one load in 20, or 5 percent, report a fake error.
        /// </summary>
        private static bool RandomSuccess()
        {
            return Random.Range(0, 20) != 10;
        }

        /// <summary>
        /// WaitForSeconds counts scaled game time, so a time scale of zero holds the load back
        /// until the scale rises.
        /// </summary>
        private IEnumerator FakeLoadRewardedVideo(string adId)
        {
            yield return _loadWait;

            if (RandomSuccess()) 
            {
                AdsEvents.RaiseRewardedVideoLoadedEvent(adId);
                Debug.Log("[DummyNativeAds] 已加载[激励视频]广告");
            }
            else
            {
                AdsEvents.RaiseRewardedVideoFailedToLoadEvent(adId, "Fake error");
                Debug.LogWarning("[DummyNativeAds] 加载[激励视频]广告假装出错");
            }
        }

        private IEnumerator FakeLoadInterstitial()
        {
            yield return _loadWait;

            if (RandomSuccess()) 
            {
                AdsEvents.RaiseInterstitialLoadedEvent(_adSlots.InterstitialAdId);
                Debug.Log("[DummyNativeAds] 已加载[插屏]广告");
            }
            else
            {
                AdsEvents.RaiseInterstitialFailedEvent(_adSlots.InterstitialAdId, "Fake error");
                Debug.LogWarning("[DummyNativeAds] 加载[插屏]广告假装出错");
            }
        }

        private IEnumerator FakeLoadFullscreenVideo()
        {
            yield return _loadWait;

            if (RandomSuccess()) 
            {
                AdsEvents.RaiseFullscreenVideoLoadedEvent(_adSlots.FullscreenVideoAdId);
                Debug.Log("[DummyNativeAds] 已加载[全屏视频]广告");
            }
            else
            {
                AdsEvents.RaiseFullscreenVideoFailedToLoadEvent(_adSlots.FullscreenVideoAdId, "Fake error");
                Debug.LogWarning("[DummyNativeAds] 加载[全屏视频]广告假装出错");
            }
        }

        /// <summary>
        /// The kind is recorded before anything is built, so the button handlers see it. The panel
        /// is created on first use, laid out for the kind, and moved last among its siblings so it
        /// draws over the banner. A None kind only records the state and leaves the panel as it
        /// was.
        /// </summary>
        void FakeShowingPopupAd(PopupAd popupAd)
        {
            _showingPopupAd = popupAd;
            if (_popupAdPanel == null)
                _popupAdPanel = CreatePopupAd();
            
            if (_showingPopupAd != PopupAd.None)
            {
                LayoutPanelForType(popupAd);
                _popupAdPanel.transform.SetAsLastSibling();
                _popupAdPanel.SetActive(true);
            }

            // The buttons need an EventSystem to receive clicks; one is added only if the scene
            // has none.
            CreateEventSystemIfNeeded();
        }

        void Start()
        {
            // Start runs before this object's first frame update, after GetInstance has added the
            // component.
            CreateCanvas();
        }

        void CreateCanvas()
        {
            var canvas = gameObject.AddComponent<Canvas>();
            // A high sorting order keeps this overlay canvas above canvases with lower orders.
            canvas.sortingOrder = 10000;
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.pixelPerfect = false;

            var canvasScaler = gameObject.AddComponent<CanvasScaler>();
            // DisplayBannerAd converts sizes with the same 720 by 1280 value from GetCanvasSize,
            // so the scaler and that conversion stay in step.
            canvasScaler.referenceResolution = GetCanvasSize();
            canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;

            // Without a GraphicRaycaster, the popup buttons and the blocking backdrop would
            // receive no pointer events.
            gameObject.AddComponent<GraphicRaycaster>();
        }

        Vector2 GetCanvasSize()
        {
            return new Vector2(720, 1280);
        }

        void CreateEventSystemIfNeeded()
        {
            if (FindObjectOfType<EventSystem>() != null)
                return;

            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<StandaloneInputModule>();
        }

        GameObject CreatePopupAd()
        {
            var centerAnchor = new Vector2(0.5f, 0.5f);

            var rootGO = new GameObject("PopupAd");
            rootGO.transform.SetParent(transform, false);

            // The full-screen backdrop is a raycast target, so while the popup is open clicks
            // cannot reach UI behind it. Its 0.75 alpha dims the game.
            var rootImage = rootGO.AddComponent<Image>();
            rootImage.color = new Color(0, 0, 0, 0.75f);
            rootImage.raycastTarget = true;

            var rootRT = rootGO.GetComponent<RectTransform>();
            rootRT.anchorMin = Vector2.zero;
            rootRT.anchorMax = Vector2.one;
            rootRT.offsetMin = Vector2.zero;
            rootRT.offsetMax = Vector2.zero;

            var boxGO = new GameObject("Box");
            boxGO.transform.SetParent(rootGO.transform, false);
            var boxImage = boxGO.AddComponent<Image>();
            boxImage.color = GetWindowColor();
            // The box ignores raycasts, while its buttons still receive clicks.
            boxImage.raycastTarget = false;

            var boxRT = boxGO.GetComponent<RectTransform>();
            boxRT.anchorMin = centerAnchor;
            boxRT.anchorMax = centerAnchor;
            // The 480 by 360 box sits 50 units above centre and spans -180 to 180 vertically. The
            // message at y 60 (120 high) covers 0 to 120, and the buttons at y -80 (80 high) cover
            // -120 to -40.
            boxRT.anchoredPosition = new Vector2(0f, 50f);
            boxRT.sizeDelta = new Vector2(480f, 360f);

            var font = Resources.GetBuiltinResource<Font>("Arial.ttf");

            var messageGO = new GameObject("Message");
            messageGO.transform.SetParent(boxGO.transform, false);
            var messageText = messageGO.AddComponent<Text>();
            messageText.font = font;
            messageText.fontSize = 32;
            messageText.color = new Color(.95f, .95f, .95f);
            messageText.alignment = TextAnchor.MiddleCenter;
            messageText.raycastTarget = false;
            _popupMessage = messageText;

            var messageRT = messageGO.GetComponent<RectTransform>();
            messageRT.anchorMin = centerAnchor;
            messageRT.anchorMax = centerAnchor;
            messageRT.anchoredPosition = new Vector2(0f, 60f);
            messageRT.sizeDelta = new Vector2(400f, 120f);

            // All three buttons share this row, with OK at the centre and the other two at ±110.
            // With 200-wide buttons, success spans 10 to 210 and failure -210 to -10, leaving a
            // 20-unit gap, all inside the box's ±240. OK overlaps both, but LayoutPanelForType
            // never shows OK together with them.
            float buttonY = -80;

            var okButton = CreateButton(boxGO.transform, "OkButton", GetSuccessColor(), "确定", font);
            okButton.onClick.AddListener(OnOkButtonPressed);
            okButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, buttonY);
            _okButton = okButton.gameObject;

            var successButton = CreateButton(boxGO.transform, "SuccessButton", GetSuccessColor(), "看广告成功", font);
            successButton.onClick.AddListener(OnSuccessButtonPressed);
            successButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(110f, buttonY );
            _successButton = successButton.gameObject;

            var failureButton = CreateButton(boxGO.transform, "FailureButton", GetFailureColor(), "看广告失败", font);
            failureButton.onClick.AddListener(OnFailureButtonPressed);
            failureButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-110f, buttonY);
            _failureButton = failureButton.gameObject;

            return rootGO;
        }

        Button CreateButton(Transform parent, string buttonName, Color buttonColor, string text, Font font)
        {
            var size = new Vector2(200f, 80f);
            var centerAnchor = new Vector2(0.5f, 0.5f);

            var buttonGO = new GameObject(buttonName);
            buttonGO.transform.SetParent(parent, false);

            var image = buttonGO.AddComponent<Image>();
            image.color = buttonColor;
            image.raycastTarget = true;

            var rt = buttonGO.GetComponent<RectTransform>();
            rt.anchorMin = centerAnchor;
            rt.anchorMax = centerAnchor;
            // Every caller in CreatePopupAd overwrites this default y.
            rt.anchoredPosition = new Vector2(0f, -100f);
            rt.sizeDelta = size;

            var button = buttonGO.AddComponent<Button>();
            button.targetGraphic = image;

            var textGO = new GameObject("Text");
            textGO.transform.SetParent(buttonGO.transform, false);
            var textCmp = textGO.AddComponent<Text>();
            textCmp.font = font;
            textCmp.fontSize = 28;
            textCmp.text = text;
            textCmp.alignment = TextAnchor.MiddleCenter;
            textCmp.raycastTarget = false;

            var textRT = textGO.GetComponent<RectTransform>();
            textRT.anchorMin = centerAnchor;
            textRT.anchorMax = centerAnchor;
            textRT.sizeDelta = size;

            return button;
        }

        Color GetWindowColor()
        {
            return new Color(.2f, .2f, .2f, 1);
        }

        Color GetSuccessColor()
        {
            return new Color(0f, 215f / 255f, 113f / 255f, 204f / 255f);
        }

        Color GetFailureColor()
        {
            return new Color(255f / 255f, 60f / 255f, 60f / 255f, 204f / 255f);
        }

        /// <summary>
        /// Rewarded video shows the success and failure pair so the tester picks the outcome. Every
        /// other kind, including None and unhandled values, shows the single OK button.
        /// </summary>
        void LayoutPanelForType(PopupAd popupAd)
        {
            string type;
            bool showOkButton = true;

            switch (popupAd)
            {
                case PopupAd.RewardedVideo:
                    type = "激励视频广告";
                    showOkButton = false;
                    break;
                case PopupAd.Interstitial:
                    type = "插屏广告";
                    break;
                case PopupAd.Splash:
                    type = "开屏广告";
                    break;
                case PopupAd.FullscreenVideo:
                    type = "全屏视频广告";
                    break;
                case PopupAd.None:
                    type = nameof(PopupAd.None);
                    break;
                default:
                    type = "未处理的类型";
                    break;
            }

            _popupMessage.text = "模拟弹出广告，广告类型: \n\n" + type;

            if (showOkButton)
            {
                _okButton.SetActive(true);
                _successButton.SetActive(false);
                _failureButton.SetActive(false);
            }
            else
            {
                _okButton.SetActive(false);
                _successButton.SetActive(true);
                _failureButton.SetActive(true);
            }
        }

        /// <summary>
        /// Raises the closing event for the kind recorded in _showingPopupAd. For rewarded video
        /// and None, it raises nothing and only hides the panel.
        /// </summary>
        public void OnOkButtonPressed()
        {
            if (_showingPopupAd == PopupAd.Interstitial)
            {
                AdsEvents.RaiseInterstitialClosedEvent(_adSlots.InterstitialAdId);
            }
            else if (_showingPopupAd == PopupAd.FullscreenVideo)
            {
                AdsEvents.RaiseFullscreenVideoClosedEvent(_adSlots.FullscreenVideoAdId);
            }
            else if (_showingPopupAd == PopupAd.Splash)
            {
                AdsEvents.RaiseSplashCompletedEvent();
            }

            _popupAdPanel.SetActive(false);
        }

        /// <summary>
        /// Only rewarded video raises an event here, using the id stored by ShowRewardedVideoAd,
        /// which is cleared once reported.
        /// </summary>
        public void OnSuccessButtonPressed()
        {
            if (_showingPopupAd == PopupAd.RewardedVideo)
            {
                AdsEvents.RaiseRewardedVideoGotRewardEvent(_showingRewardAdId);
                _showingRewardAdId = null;
            }

            _popupAdPanel.SetActive(false);
        }

        /// <summary>
        /// Reports a play failure with the fixed text Fake error for the stored rewarded id.
        /// Neither this handler nor the success one raises the rewarded closed event.
        /// </summary>
        public void OnFailureButtonPressed()
        {
            
            if (_showingPopupAd == PopupAd.RewardedVideo)
            {
                AdsEvents.RaiseRewardedVideoFailedToPlayEvent(_showingRewardAdId, "Fake error");
                _showingRewardAdId = null;
            }

            _popupAdPanel.SetActive(false);
        }

        /// <summary>
        /// Built once and sized to the raw GetBannerSize. DisplayBannerAd then overwrites the root
        /// size with the screen-scaled value, while the label keeps the unscaled 640 by 100.
        /// </summary>
        GameObject CreateBanner()
        {
            var centerAnchor = new Vector2(.5f, .5f);

            var rootGO = new GameObject("BannerAd");
            rootGO.transform.SetParent(transform, false);
            var image = rootGO.AddComponent<Image>();
            image.color = GetWindowColor();
            // As a raycast target, the banner swallows clicks over its area.
            image.raycastTarget = true;
            var rt = rootGO.GetComponent<RectTransform>();
            rt.anchorMin = centerAnchor;
            rt.anchorMax = centerAnchor;
            rt.sizeDelta = GetBannerSize();

            var textGO = new GameObject("Text");
            textGO.transform.SetParent(rootGO.transform, false);
            var text = textGO.AddComponent<Text>();
            text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
            text.fontSize = 40;
            text.text = "横幅广告";
            text.alignment = TextAnchor.MiddleCenter;
            text.raycastTarget = false;
            var textRT = textGO.GetComponent<RectTransform>();
            textRT.anchorMin = centerAnchor;
            textRT.anchorMax = centerAnchor;
            textRT.sizeDelta = GetBannerSize();

            return rootGO;
        }

        /// <summary>
        /// DisplayBannerAd treats this as screen pixels and scales it to canvas units.
        /// </summary>
        Vector2 GetBannerSize()
        {
            return new Vector2(640, 100);
        }

        /// <summary>
        /// None is the default value, so _showingPopupAd reads None until the first show.
        /// </summary>
        internal enum PopupAd
        {
            None,
            RewardedVideo,
            Interstitial,
            FullscreenVideo,
            Splash,
        }
    }
}
