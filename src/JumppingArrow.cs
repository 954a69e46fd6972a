/*
 * Makes the arrow object bob: from Start, iTween moves it 0.1 units down over 0.7 seconds with
 * quadratic easing, ping-ponging back and forth without end.
 */
using UnityEngine;

public class JumppingArrow : MonoBehaviour
{
    public GameObject arrow;

    public JumppingArrow()
    {
    }

    private void Start()
    {
        this.StartLoop();
    }

    private void StartLoop()
    {
        iTween.MoveBy(this.arrow, iTween.Hash(new object[] { "x", 0, "y", -0.1, "time", 0.7f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.pingPong }));
    }

    private void Update()
    {
    }
}
