using UnityEngine;

/* 이팩트 MultiPass 덮어쓰는 현상
 * 파티클에서의 Queue는 파티클이 몇부분으로 나누어진 것. 렌더해야할 Particle에 순차 번호를 부여한다.
 * m_nValue 는 조건에 따라 안바뀜. 3000으로 지정해서 사용
 */
public class RendererRenderQueue : MonoBehaviour {

    [SerializeField] private int         m_nValue        = 3000;

    void Start() {

        // Same as ParticleRenderQueue for MeshRenderers in active children; each renderer gets its
        // own material copy.
        var childs = GetComponentsInChildren<MeshRenderer>();
        foreach (var child in childs) {

            child.GetComponent<Renderer>().material.renderQueue = m_nValue;
        }
    }
}
