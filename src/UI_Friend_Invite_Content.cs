/*
 * Loads an image from a URL into the row's Tx_Image texture as a coroutine, and waits for the WWW
 * download before assigning it. A null or empty URL does nothing.
 */
using UnityEngine;
using System.Collections;
using blame_messages;
using System.Collections.Generic;

public class UI_Friend_Invite_Content : MonoBehaviour
{
    IEnumerator InitImage(string strUrl)
    {
        if(!string.IsNullOrEmpty(strUrl))
        {
            UITexture   tx = transform.Find("Tx_Image").GetComponent<UITexture>();
            WWW www = new WWW(strUrl);
            yield return www;
            tx.mainTexture = www.texture;
        }
    }
}
