/*
 * Shows a permission screen on Awake when needed, then loads the "Logo" scene. A PlayerPrefs flag
 * records that permission was confirmed, so later launches skip both the screen and the native
 * check. Every branch ends in loading "Logo", either at once or from the screen's completion
 * callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using DG.Tweening;
using SelreTix;

public class AppStart : MonoBehaviour {
    /// <summary>
    /// Inside AppStart this nested enum hides UnityEngine.SystemLanguage, and Hugarian is an alias
    /// with the same value as Hungarian.
    /// </summary>
    public enum SystemLanguage
    {
        Afrikaans,

        Arabic,

        Basque,

        Belarusian,

        Bulgarian,

        Catalan,

        Chinese,

        Czech,

        Danish,

        Dutch,

        English,

        Estonian,

        Faroese,

        Finnish,

        French,

        German,

        Greek,

        Hebrew,

        Hungarian,

        Hugarian = Hungarian,

        Icelandic,

        Indonesian,

        Italian,

        Japanese,

        Korean,

        Latvian,

        Lithuanian,

        Norwegian,

        Polish,

        Portuguese,

        Romanian,

        Russian,

        SerboCroatian,

        Slovak,

        Slovenian,

        Spanish,

        Swedish,

        Thai,

        Turkish,

        Ukrainian,

        Vietnamese,

        Unknown
    }

    void Awake()
    {
        var permissions = transform.FindChild("UI_Permissions").gameObject.AddComponent<UI_Permissions>();
        permissions.gameObject.SetActive(false);

        // A stored 0, which is also the default when the key was never written, means confirmation
        // has not been recorded yet.
        if (0 >= PlayerPrefs.GetInt("IsConfirmPermission", 0))
        {
            if (DRARIRANativeUtil.Instance.IsConfirmPermission() == false)
            {
                permissions.Show(() =>
                {
                    PlayerPrefs.SetInt("IsConfirmPermission", 1);
                    SceneManager.LoadScene("Logo");
                });
            }
            else
            {
                PlayerPrefs.SetInt("IsConfirmPermission", 1);
                SceneManager.LoadScene("Logo");
            }
        }
        else
        {
            SceneManager.LoadScene("Logo");
        }
    }
}
