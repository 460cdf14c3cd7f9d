/*
 * Hides every child renderer until a delay has passed since Start or the last re-enable, then
 * shows them all and runs a sprite-sheet animation on the main texture of each of their materials.
 * LateUpdate first turns the object to match the assigned camera's rotation, then checks the
 * delay, then works out the current frame from the real time elapsed. Start caches the renderers.
 * OnEnable resets the start time and the hidden state, so a deactivated object can be enabled
 * again and play from the start.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour
{
    /// <summary>
    /// 이펙트가 카메라를 바라보게 함.
    /// </summary>
    public bool bBillboard = true;
    /// <summary>
    /// 상하만 부여잡기
    /// </summary>
    public bool verticalOnly;
    /// <summary>
    /// UV 애니메이션 여부
    /// </summary>
    public bool uvAniPlay = true; //uv animate 
    public bool uvInitAniPlay = true; //재활용시 초기화 상태값
    /// <summary>
    /// 반복 여부
    /// </summary>
    public bool looping = true;
    public int Utiling = 1;
    public int Vtiling = 1;

    public float startDelayTime; //delay
    public bool selfDestroy;
    public float framePerSecond;

    private float fStartTime;
    private float fProcTime;
    
    private bool bShow;

    private Renderer[] arRenderer;

    [SerializeField]
    private Camera m_kCamera;

    void Start()
    {
        // Real time is used, so the delay and the frame rate ignore Time.timeScale.
        fStartTime = Time.realtimeSinceStartup + startDelayTime;
        arRenderer = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer kRenderer in arRenderer)
        {
            kRenderer.enabled = false;
        }
        // Remembers whether animation was on at start, so OnEnable can turn it back on after a
        // non-looping run has switched it off.
        uvInitAniPlay = uvAniPlay;
    }
    void OnEnable()
    {
        fStartTime = Time.realtimeSinceStartup + startDelayTime;
        // OnEnable runs before Start on the first activation, so the renderers are not cached yet
        // at that point.
        if (arRenderer != null)
        {
            foreach (Renderer kRenderer in arRenderer)
            {
                kRenderer.enabled = false;
            }
        }
        bShow = false;

        if (uvInitAniPlay) uvAniPlay = uvInitAniPlay;
    }

    void LateUpdate()
    {
        if (bBillboard) {	// Select whether or not to use the camera	
            var kCamera = m_kCamera;
            if(kCamera != null) {
	            Vector3 euler = kCamera.transform.eulerAngles;
	            // Keeping only the Y angle turns the object around the vertical axis only, so it
	            // stays upright.
	            if (verticalOnly) {
	                euler.x = 0;
	                euler.z = 0;
	            }
	            transform.eulerAngles = euler;
            }
        }

        if (Time.realtimeSinceStartup < fStartTime) return;
        if (!bShow)
        {
            if (arRenderer != null)
            {
                foreach (Renderer kRenderer in arRenderer)
                {
                    kRenderer.enabled = true;
                }
            }
            bShow = true;
        }

        if (uvAniPlay)
        {
            // For example, 0.5 s after the delay at 24 fps gives frame 12.
            int nFrame = (int)((Time.realtimeSinceStartup - fStartTime) * framePerSecond);
            
            if (looping==false && nFrame >= Utiling*Vtiling)
            {
                uvAniPlay = false;
                if (selfDestroy) gameObject.SetActive(false);
                return;
            }
            // The frame count wraps modulo the number of cells, so a looping sheet repeats. Cells
            // are read left to right along a row, then row by row.
            nFrame = nFrame % (Utiling*Vtiling);
            Vector2 uLength = new Vector2(1f / Utiling, 1f / Vtiling);
            int iU = nFrame % Utiling;
            int iV = nFrame / Utiling;

            // Rows are counted from the top, because V runs upward from the bottom of the texture.
            // With Utiling 4 and Vtiling 2, frame 5 gives iU 1 and iV 1, a scale of (0.25, 0.5)
            // and an offset of (0.25, 0).
            Vector2 pos = new Vector2(iU * uLength.x, 1.0f - uLength.y - (iV) * uLength.y);

            foreach (Renderer kRenderer in arRenderer)
            {
                // Renderer.materials gives this renderer its own material instances, so the shared
                // materials are not changed.
                Material[] materials = kRenderer.materials;
                for (int i = 0; i < materials.Length; i++)
                {
                    Material m = materials[i];
                    if (m != null)
                    {
                        m.SetTextureOffset("_MainTex", pos);
                        m.SetTextureScale("_MainTex", uLength);
                    }
                }
            }
        }
    }
}
