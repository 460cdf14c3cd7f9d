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
    /// Stores the SummonSprName argument in m_SummonIconSpriteName and assigns it as the sprite.
    /// </summary>
    public void SetInfo(string SummonSprName)
    {
        m_SummonIconSpriteName = SummonSprName;
        m_SummonSprIcon.spriteName = m_SummonIconSpriteName;
    }

    void OnClick()
    {
    }
}
