using UnityEngine;

/// <summary>
/// Scroll view entry that shows a summon icon sprite.
/// </summary>
public class UI_SummonSlotScrollView : MonoBehaviour
{
    private		string		m_SummonIconSpriteName;
    private 	string		m_SummonName;

    public 		UISprite	m_SummonSprIcon;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Assigns the sprite from m_SummonIconSpriteName, not from the SummonSprName argument.
    /// </summary>
    public void SetInfo(string SummonSprName)
    {
        m_SummonSprIcon.spriteName = m_SummonIconSpriteName;
    }

    void OnClick()
    {
    }
}
