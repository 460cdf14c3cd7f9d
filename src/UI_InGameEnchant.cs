/*
 * Shows a wave banner and the enchant-stone reward for that wave; the banner is a sprite and a
 * number label centred together as one unit. Awake caches the tweens, widgets and reward object
 * and hides the banner. SetWaveInfo then takes a stage index and ignores even indices. For odd
 * ones it writes the wave number, re-centres the pair, replays the fade and scale tweens and hands
 * off to SetRewordEnchantStone. That step reads a reward table and the local player's enchant
 * level, and stores the row it used in the public m_WaveClearCount.
 */
using UnityEngine;

public class UI_InGameEnchant : BaseUIComponent {
    UISprite m_spWaveInfo;
    UILabel m_lbWaveCount;

    Vector3 m_WaveCountPostion;

    Transform m_spWaveInfoTransform;
    Transform m_lbWaveCountTransform;

    Vector3 m_WaveInfoPosition;
    Vector3 m_WaveCountPosition;

    GameObject m_GoRewardEnchantStone;
    UILabel m_lbRewardEnchantStone;

    TweenAlpha m_TAlphaWaveInfo;
    /// <summary>
    /// SetWaveInfo walks this array by index and uses the same index on m_TScaleaWaveCount, so the
    /// label needs at least as many TweenScale components as the sprite.
    /// </summary>
    TweenScale[] m_TScaleaWaveInfos;

    TweenAlpha m_TAlphaWaveCount;
    TweenScale[] m_TScaleaWaveCount;

    public int m_WaveClearCount;

    public void Awake() {
        Init();
    }

    private void Init() {
        Transform lTransform = transform.Find("WaveInfo").transform;

        m_TAlphaWaveInfo = lTransform.Find("SpWaveInfo").GetComponent<TweenAlpha>();
        m_TScaleaWaveInfos = lTransform.Find("SpWaveInfo").GetComponents<TweenScale>();
        m_TAlphaWaveCount = lTransform.Find("LbWaveCount").GetComponent<TweenAlpha>();
        m_TScaleaWaveCount = lTransform.Find("LbWaveCount").GetComponents<TweenScale>();

        m_spWaveInfo = lTransform.Find("SpWaveInfo").GetComponent<UISprite>();
        m_lbWaveCount = lTransform.Find("LbWaveCount").GetComponent<UILabel>();

        lTransform = transform.Find("RewardInfo").transform;

        m_GoRewardEnchantStone = lTransform.gameObject;
        m_lbRewardEnchantStone = lTransform.Find("LbRewardEnchantStone").GetComponent<UILabel>();

        m_spWaveInfoTransform = m_spWaveInfo.transform;
        m_lbWaveCountTransform = m_lbWaveCount.transform;

        // The authored positions are kept so that each later re-centring changes only x and keeps
        // the original y and z.
        m_WaveInfoPosition = m_spWaveInfoTransform.localPosition;
        m_WaveCountPosition = m_lbWaveCountTransform.localPosition;

        m_spWaveInfoTransform.localPosition = m_WaveInfoPosition;
        m_lbWaveCountTransform.localPosition = m_WaveCountPosition;

        // Centres sprite plus label around x = 0. With a sprite 100 wide and a label 40 wide the
        // total is 140, the sprite goes to x = -70 and the label to 70 - 40 = 30, so the two x
        // values always lie one sprite width apart.
        float lfWaveInfoWidth = m_spWaveInfo.width + m_lbWaveCount.width;

        Vector3 lTempWaveInfoTransformVector3 = m_WaveInfoPosition;
        Vector3 lTempWaveCountTransformVector3 = m_WaveCountPosition;

        lTempWaveInfoTransformVector3.x = 0.0f - lfWaveInfoWidth / 2.0f;
        lTempWaveCountTransformVector3.x = 0.0f + lfWaveInfoWidth / 2.0f - m_lbWaveCount.width;

        m_spWaveInfoTransform.localPosition = lTempWaveInfoTransformVector3;
        m_lbWaveCountTransform.localPosition = lTempWaveCountTransformVector3;

        SetWaveInfoGameObjectActive(false);
    }

    public void SetWaveInfoGameObjectActive(bool kActive) {
        
        SetGameObjcetActive(m_spWaveInfo.gameObject, kActive);
        SetGameObjcetActive(m_lbWaveCount.gameObject, kActive);
    }

    public void SetRewordInfoActive(bool kActive) {
        SetGameObjcetActive(m_GoRewardEnchantStone, kActive);
    }

    public void SetWaveInfo(int kInGameNextStageIndex) {

        // Only odd indices pass, so an even index leaves the banner, tweens and reward untouched.
        if (!CheckNextWave(kInGameNextStageIndex)) {
            return;
        }

        // Integer division maps odd indices to wave numbers: index 1 gives 1, 3 gives 2, 5 gives
        // 3.
        int lIndex = 1 + kInGameNextStageIndex / 2;
        
        m_lbWaveCount.text = string.Format("{0}", lIndex);
        
        // Centring is redone after the text is set, since the label width feeds the same formula
        // used in Init.
        float lfWaveInfoWidth = m_spWaveInfo.width + m_lbWaveCount.width;

        Vector3 lTempWaveInfoTransformVector3 = m_WaveInfoPosition;
        Vector3 lTempWaveCountTransformVector3 = m_WaveCountPosition;

        lTempWaveInfoTransformVector3.x = 0.0f - lfWaveInfoWidth / 2.0f;
        lTempWaveCountTransformVector3.x = 0.0f + lfWaveInfoWidth / 2.0f - m_lbWaveCount.width;

        m_spWaveInfoTransform.localPosition = lTempWaveInfoTransformVector3;
        m_lbWaveCountTransform.localPosition = lTempWaveCountTransformVector3;

        m_TAlphaWaveInfo.ResetToBeginning();
        m_TAlphaWaveInfo.PlayForward();

        m_TAlphaWaveCount.ResetToBeginning();
        m_TAlphaWaveCount.PlayForward();

        for (int i = 0; i < m_TScaleaWaveInfos.Length; i++) {
            m_TScaleaWaveInfos[i].ResetToBeginning();
            m_TScaleaWaveInfos[i].PlayForward();
            m_TScaleaWaveCount[i].ResetToBeginning();
            m_TScaleaWaveCount[i].PlayForward();
        }

        SetRewordEnchantStone(kInGameNextStageIndex, lIndex);
    }

    private void SetRewordEnchantStone(int kInGameNextStageIndex, int kWaveClearCount) {
        int lRewardIndex = 40001;
        int lRewardValue = 0;


        // Indices above 100 return before the reward object is touched, so it keeps its previous
        // visibility.
        if (kInGameNextStageIndex > 100) {
            return;
        }

        // Wave 1 has no reward and hides the object. From wave 2 on, the table row is the wave
        // minus 2, so index 5 (wave 3) reads row 1.
        if (kWaveClearCount < 2) {
            SetGameObjcetActive(m_GoRewardEnchantStone, false);
            return;
        }

        m_WaveClearCount = kWaveClearCount - 2;

        SetGameObjcetActive(m_GoRewardEnchantStone, true);

        lRewardValue = CDataManager.dyStageIndexMapRewardInfoData[lRewardIndex][m_WaveClearCount].m_RewardValue[0];

        int lDGEnchantLevel = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_EnchantDGLevel + 1;

        // Adds 10 percent per level, where the level is the stored enchant level plus one. A base
        // of 10 with stored level 0 gives 10 * 1.1 = 11; the int cast truncates, and the result is
        // then raised to at least 1.
        lRewardValue = (int)(lRewardValue * (1.0f + (lDGEnchantLevel * 0.1f)));

        if (lRewardValue < 1) {
            lRewardValue = 1;
        }

        m_lbRewardEnchantStone.text = string.Format("X {0}{1}", lRewardValue, CDataManager.m_LocalText["NumberAcquire"]);
    }

    

    /// <summary>
    /// A negative odd index yields -1 from %, which is not 0, so it also counts as odd.
    /// </summary>
    private bool CheckNextWave(int kInGameNextWaveIndex) {
        int lWaveParity = kInGameNextWaveIndex %2;

        if (lWaveParity == 0) {
            return false;
        }


        return true;
    }

    /// <summary>
    /// Calls SetActive only when the state actually differs.
    /// </summary>
    void SetGameObjcetActive(GameObject kGameObject, bool kActive) {
        if (kGameObject.activeSelf != kActive) {
            kGameObject.SetActive(kActive);
        }
    }
}
