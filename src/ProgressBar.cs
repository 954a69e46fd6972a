/*
 * Scales a bar sprite along x to show current between min and max, sized against the background
 * sprite, and can also write a text label. A change either snaps at once or tweens with
 * TweenScale. ExecuteInEditMode makes Start size the bar in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProgressBar : MonoBehaviour
{
    public UISprite barFrame;
    public UISprite barSprite;
    public UISprite barBg;

    public UILabel valueText;

    public float max = 1.0f;
    public float min;
    public float current;
    public float bgBorder;
    public float frameOffset;
    public float minScale = 0.001f;
    
    Vector3 barscale;
    void Start()
    {
        updateBarScale(0f);
    }

    public void init(int max , int current)
    {
        this.max = max;
        this.current = current;

        updateBarScale(0f);
    }

    void updateBarScale(float tweenTime)
    {
        
        barscale = barBg.transform.localScale;
        float current_scale = (current - min) / (max - min);

        // The width is the filled fraction times the background width less frameOffset: min 0, max
        // 100, current 25, background 400 and offset 20 give 95. A max of 0 forces a width of 10,
        // and minScale keeps the width positive.
        barscale.x = max == 0f ? 10f : current_scale * (barscale.x - frameOffset);
        barscale.x = Mathf.Max(minScale, barscale.x);
        barscale.y = barSprite.transform.localScale.y;

        if (tweenTime == 0f){
            barSprite.transform.localScale = barscale; 
        }
        else {
            TweenScale.Begin(barSprite.gameObject,tweenTime,barscale);
        }
        
        if (barFrame != null)
        {
            Vector3 s = barFrame.transform.localScale; ;
            if (tweenTime == 0f) { barFrame.transform.localScale = s;}
            else {
                TweenScale.Begin(barFrame.gameObject, tweenTime, s);
            }
                
        }
    }

    public void updateBar(float currentValue, string text, float tweenTime)
    {
        // Values above max are cut to max; lower values are kept as given.
        if (currentValue > max) { current = max; }
        else { current = currentValue; }
        
        if (valueText != null) valueText.text = text;

        updateBarScale(tweenTime);
    }

    public void updateBar(float currentValue, string text)
    {
        updateBar(currentValue,text,0.0f);
    }

    public void updateBar(int currentValue, int minValue, int maxValue, string text)
    {
        // This overload also replaces min and max before drawing.
        min = minValue;
        max = maxValue;
        updateBar(currentValue, text, 0f);
    }

}
