/*
 * Runs once on Awake: when the screen is narrower than 3:2, the UIRoot on this object gets a fixed
 * manual height of 720.
 */
using UnityEngine;

public class ResolutionAdaption : MonoBehaviour {
    float defaultScreenRatio;
    float currentScreenRatio;

    void Awake() {
        ResulotionScale();
    }

    // Update is called once per frame
    void Update() {

    }

    private void  ResulotionScale() {

        defaultScreenRatio = 1.5f;
        currentScreenRatio = (float)Screen.width / (float)Screen.height;
        Debuger.Log("Resulotion:" + Screen.width + "x" + Screen.height);
        // Example: 1024x768 gives 1.333, below 1.49, so the height is set; 1920x1080 gives 1.778
        // and nothing changes.
        if ((currentScreenRatio - defaultScreenRatio) < -0.01) {
            UIRoot uiRoot = GetComponent<UIRoot>();
            uiRoot.manualHeight = 720;
        }
    }


}
