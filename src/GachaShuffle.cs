/*
 * Cycles a UISprite through a fixed list of icon names so it appears to shuffle until told to
 * stop. Start caches the sprite on this GameObject and launches the Suffle coroutine, which writes
 * a random name from the static list every frame. OnFinished ends the loop by stopping all
 * coroutines on this component and then deactivates the GameObject, and no other method on this
 * class stops the loop.
 */
using UnityEngine;
using System.Collections;

public class GachaShuffle : MonoBehaviour {

    /// <summary>
    /// Cached in Start; Suffle assumes it is set, so a GameObject without a UISprite fails on the
    /// first assignment inside the loop.
    /// </summary>
    private UISprite m_kSprite                  = null;

    void Start() {

        m_kSprite       = GetComponent<UISprite>();
        StartCoroutine(Suffle());
    }

    /// <summary>
    /// Loops without an exit condition, setting one random sprite name per pass; it ends when
    /// OnFinished stops the coroutine or the object is deactivated.
    /// </summary>
    IEnumerator Suffle() {

        int     a_nSelected     = 0;
        int     a_nSize         = m_listSpriteNames.Length - 1;

        while (true) {

            a_nSelected         = Random.RandomRange(0, a_nSize);
            m_kSprite.spriteName = m_listSpriteNames[a_nSelected];
            // Waiting for the end of the frame limits the swap to once per rendered frame, so the
            // icon changes as fast as the frame rate allows.
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Stops the loop without choosing a final icon, so the sprite keeps whichever name was written
    /// last before the object is hidden.
    /// </summary>
    public void OnFinished() {

        StopAllCoroutines();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Static, so every instance shares this list; the entries are assigned to UISprite.spriteName
    /// exactly as written.
    /// </summary>
    private static string[]     m_listSpriteNames = { 
                                  "MON_C_Goblin_Warrior01_icon",
                                  "MON_C_Goblin_Mage01_icon",
                                  "MON_C_Goblin_Champ01_icon",
                                  "MON_C_Plant01_icon",
                                  "MON_B_Elm01_icon",
                                  "MON_C_Ogre_Elite01_icon",
                                  "MON_C_Lycan01_icon",
                                  "MON_C_Gnoll_Champ01_icon",
                                  "MON_C_Gnoll_Sniper01_icon",
                                  "MON_B_DarkKnight01_icon",
                                  "MON_C_Undead_Warrior01_icon",
                                  "MON_C_Undead_Elite01_icon",
                                  "MON_C_Undead_Sniper01_icon",
                                  "MON_C_Undead_Champ01_icon",
                                  "MON_B_Kareulran01_icon",
                                  "MON_C_Animal_Spider01_icon",
                                  "MON_C_Ogre_Elite02_icon",
                                  "MON_C_Animal_Mouse01_icon",
                                  "MON_C_Demon_Wraith01_icon",
                                  "MON_B_Noyirateu01_icon",
                                  "MON_C_Goblin_Mage02_icon",
                                  "MON_C_Goat_Warrior01_icon",
                                  "MON_C_Goblin_Warrior02_icon",
                                  "MON_C_Goblin_Champ02_icon",
                                  "MON_B_Sarpedon01_icon",
                                  "MON_C_Human_Mage01_icon",
                                  "MON_C_Golem_Elite01_icon",
                                  "MON_C_Animal_Mouse02_icon",
                                  "MON_C_Animal_Larva01_icon",
                                  "MON_B_FuranChichi01_icon",
                                  "MON_C_Human_Warrior01_icon",
                                  "MON_C_Basilisk_Elite01_icon",
                                  "MON_C_Human_Champ01_icon",
                                  "MON_C_Human_Elite01_icon",
                                  "MON_B_Human01_icon",
                                  "MON_C_Drago_Warrior01_icon",
                                  "MON_C_SaharaScorpion01_icon",
                                  "MON_C_Drago_Mage02_icon",
                                  "MON_C_Drago_Champ01_icon",
                                  "MON_B_Kajocorp01_icon"
                                  };
}
