using UnityEngine;

/// <summary>
/// Scrolls a UITexture by moving its uvRect offset every frame while bStart is set.
/// </summary>
public class UITextureMoving : MonoBehaviour
{
    /*
     * 간단 설명
     *  텍스쳐의 UV 값을 조절
     *  Unity에서 보면 텍스쳐가 미끄러지는듯 보임
     *  
     *  Caution
     *      minus speedX, speedY => move direction is reverse
     */
    public UITexture uiTexture;
    public float speedX = 0.1f;
    public float speedY = 0.1f;

    private float offset_x;
    private float offset_y;
    private float uv_w;
    private float uv_h;

    public bool bStart;

    public int dir;

    // Use this for initialization
    void Start()
    {
        if (uiTexture == null)
        {
            uiTexture = gameObject.GetComponent<UITexture>();
        }

        // Start clears bStart, so scrolling must be turned on from outside after Start has run.
        bStart = false;

        uv_w = uiTexture.uvRect.width;
        uv_h = uiTexture.uvRect.height;
    }

    // Update is called once per frame
    void Update()
    {
        if (bStart)
        {
            offset_x += Time.deltaTime * speedX;
            // dir 0 moves Y with speedY, dir 1 reverses it, and any other value freezes Y while X
            // still moves.
            if (dir == 0)
            {
                offset_y += Time.deltaTime * speedY;
            }
            else if (dir == 1)
            {
                offset_y += Time.deltaTime * speedY * (-1);
            }

            // Width and height stay at their initial values; only the offset grows, e.g. 0.1 per
            // second at speed 0.1, so the texture needs repeat wrapping to tile.
            uiTexture.uvRect = new Rect(offset_x, offset_y, uv_w, uv_h);
        }
    }
}
