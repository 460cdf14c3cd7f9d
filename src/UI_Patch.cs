/*
 * The patch scene's UI: on Awake it finds its progress bar and label and starts the asset bundle
 * patch; it exposes setters for the text and progress and a switch to the title scene state.
 */
using UnityEngine;

public class UI_Patch : BaseScene
{
    UISlider m_slider;
    UILabel m_lbText;

    void Awake()
    {
        m_slider = transform.Find("Progress Bar").GetComponent<UISlider>();
        m_lbText = transform.Find("Label").GetComponent<UILabel>();

        AssetBundleManager.instance.StartPatch();
    }

    public void SetText(string strText)
    {
        m_lbText.text = strText;
    }

    public void SetProgress(float fCurValue, float fMaxValue)
    {
        // Example: 30 of 120 gives 0.25; a max of zero makes the division infinity or NaN.
        m_slider.value = fCurValue / fMaxValue;
    }

    public void GoNextScene()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Title);
    }
}
