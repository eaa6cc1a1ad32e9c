/*
 * Flashes an overheat overlay whenever the small or big barrel's heat passes its limit, polling
 * ClientDataManager every frame. bOverHeat makes it edge-triggered. PlayEffect runs once on
 * entering overheat: it shows all four graphics and fades the main image out over one second with
 * DOTween. StopEffect hides them once both heats are back within limits.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class OverHeatMask : MonoBehaviour {
    public Image imgOverHeatMask;
    public Image imageTest;
    public Text textTop;
    public Text textDown;

    ClientDataManager dataMgr;
    bool bOverHeat = false;

    // Use this for initialization
    void Start () {
        // All four graphics start fully transparent and stay hidden until the first overheat.
        imgOverHeatMask.color = new Color(1, 1, 1, 0);
        imageTest.color = new Color(1, 1, 1, 0);
        textTop.color = new Color(1, 1, 1, 0);
        textDown.color = new Color(1, 1, 1, 0);
        dataMgr = ClientDataManager.Instance;
    }
	
	// Update is called once per frame
	void Update () {
        // While bOverHeat stays true, ongoing overheat does nothing, so the fade is not restarted
        // each frame.
        if (dataMgr.rdata.smallCurHeat > dataMgr.rdata.smallFixHeat && !bOverHeat)
        {
            bOverHeat = true;
            PlayEffect();
            return;
        }
        if (dataMgr.rdata.bigCurHeat > dataMgr.rdata.bigFixHeat && !bOverHeat)
        {
            bOverHeat = true;
            PlayEffect();
            return;
        }
        if (dataMgr.rdata.smallCurHeat <= dataMgr.rdata.smallFixHeat 
            && dataMgr.rdata.bigCurHeat <= dataMgr.rdata.bigFixHeat 
            && bOverHeat)
        {
            bOverHeat = false;
            StopEffect();
        }
    }

    /// <summary>
    /// 显示mask
    /// </summary>
    public void PlayEffect()
    {
        imgOverHeatMask.color = new Color(1, 1, 1, 1);
        imageTest.color = new Color(1, 1, 1, 1);
        textTop.color = new Color(1, 1, 1, 1);
        textDown.color = new Color(1, 1, 1, 1);

        imgOverHeatMask.DOFade(0, 1);
    }

    /// <summary>
    /// 停止mask
    /// </summary>
    public void StopEffect()
    {
        imgOverHeatMask.color = new Color(1, 1, 1, 0);
        imageTest.color = new Color(1, 1, 1, 0);
        textTop.color = new Color(1, 1, 1, 0);
        textDown.color = new Color(1, 1, 1, 0);
    }
}
