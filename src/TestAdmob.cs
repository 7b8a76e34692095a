/*
 * Draws an immediate-mode test menu for the ad manager. Buttons with empty handlers only display
 * the configured key, unit ID and banner availability; one button initializes the manager, and a
 * single slot switches between showing and hiding the banner. Every rectangle is a fraction of the
 * screen size, so the layout scales with resolution. The only state is bannerButtonShow, which
 * picks which of the two banner buttons to draw. It starts false, so Show Banner appears first.
 */
using UnityEngine;

public class TestAdmob : MonoBehaviour {
    bool bannerButtonShow;

    #region UI Behavior

    void OnGUI() {

        float startX = 0.1f;
        float startY = 0.05f;
        float YIncrement = 0.08f;
        float buttonWidthToScreenWidth = 0.8f;
        float buttonHeightToScreenHeight = 0.06f;

        // Font size is 3.5% of screen height, so a 1080-pixel-tall screen gives (int)37.8 = 37.
        GUI.skin.button.fontSize = (int)(0.035f * Screen.height);


        // (info) Your APP KEY from Admob
        Rect rectAPP = new Rect(startX * Screen.width,
                                (startY + YIncrement * 3) * Screen.height,
                                buttonWidthToScreenWidth * Screen.width,
                                buttonHeightToScreenHeight * Screen.height);
        // Each row's top is (startY + YIncrement * row) * Screen.height, so row 3 on a
        // 1000-pixel-tall screen starts at (0.05 + 0.24) * 1000 = 290.
        if (GUI.Button(rectAPP, "KEY = " + LLAdmobSettings.AppKey)) {

        }

        // (info) Your Unit ID we need to show banners or interstitials
        Rect rectUNIT = new Rect(startX * Screen.width,
                                (startY + YIncrement * 4) * Screen.height,
                                buttonWidthToScreenWidth * Screen.width,
                                buttonHeightToScreenHeight * Screen.height);
        if (GUI.Button(rectUNIT, "UNIT = " + LLAdmobSettings.UnitID)) {

        }

        // (info) Initialize Admob
        Rect rectInitialize = new Rect(startX * Screen.width,
                                      (startY + YIncrement * 5) * Screen.height,
                                      buttonWidthToScreenWidth * Screen.width,
                                      buttonHeightToScreenHeight * Screen.height);
        if (GUI.Button(rectInitialize, "Initialize ")) {
            LLAdmobManager.Initialize();
        }

        // (info) Check is banners are available or not
        Rect rectLoadBanner = new Rect(startX * Screen.width,
                                      (startY + YIncrement * 6) * Screen.height,
                                      buttonWidthToScreenWidth * Screen.width,
                                      buttonHeightToScreenHeight * Screen.height);
        if (GUI.Button(rectLoadBanner, "Banner Load == " + (LLAdmobManager.IsBannerAvailable ? "TRUE" : "FALSE"))) {

        }

        #region -[ BOTH BUTTONS ARE IN SAME LOCATION ON SCREEN ]-

        // (info) Hide Banner
        Rect rectHideBanner = new Rect(startX * Screen.width,
                                      (startY + YIncrement * 7) * Screen.height,
                                      buttonWidthToScreenWidth * Screen.width,
                                      buttonHeightToScreenHeight * Screen.height);
        // The && short-circuits, so this button is drawn only while the flag is true. Clicking it
        // flips the flag, and the Show Banner check below then draws its button in this same slot.
        if (bannerButtonShow && GUI.Button(rectHideBanner, "Hide Banner")) {
            LLAdmobManager.HideBanner();
            bannerButtonShow = false;
        }

        // (info) Show Banner
        Rect rectShowBanner = new Rect(startX * Screen.width,
                                       (startY + YIncrement * 7) * Screen.height,
                                       buttonWidthToScreenWidth * Screen.width,
                                       buttonHeightToScreenHeight * Screen.height);
        if (!bannerButtonShow && GUI.Button(rectShowBanner, "Show Banner")) {
            LLAdmobManager.ShowBanner();
            bannerButtonShow = true;
        }
        #endregion //-[ END ]-
    }

    #endregion
}
